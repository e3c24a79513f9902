/*
 * Two-button view that forwards Cancel and Deter clicks to the CancelOnClick and DeterOnClick
 * events; unlike GeneralConfirmScript it never hides itself.
 */
using UnityEngine;

public class MsgViewScript : LGClass
{
	public GameObject Cancel;
	public GameObject Deter;
	
	public delegate void CancelClickDelegate();
	public delegate void DeterClickDelegate();
	
	public event CancelClickDelegate CancelOnClick;
	public event DeterClickDelegate DeterOnClick;

    void Awake()
	{
		UIEventListener.Get(Cancel).onClick = CancelOnClickHandler;
		UIEventListener.Get(Deter).onClick = DeterOnClickHandler;
	}

	private void CancelOnClickHandler(GameObject target)
	{
		// A click with no subscriber is ignored.
		if(CancelOnClick!=null)
		{
			CancelOnClick();
		}
	}

	private void DeterOnClickHandler(GameObject target)
	{
		if(DeterOnClick!=null)
		{
			DeterOnClick();
		}
	}
}
