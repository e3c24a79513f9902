/*
 * Shows the current manor's food, gold and population, reading the record for
 * CommonData.CurrentManorId when Start runs and again on each UpdateData call.
 */
using UnityEngine;

public class PublicResourScript : LGClass 
{
    public GameObject Food;
    public GameObject Money;
    public GameObject Pop;

    UILabel _food;
    UILabel _money;
    UILabel _pop;

	void Awake()
	{
	}
	
    void Start()
    {
        _food = Food.GetComponent<UILabel >();
        _money = Money.GetComponent<UILabel >();
        _pop = Pop.GetComponent<UILabel >();

        Manors m = CommonData.GetManorsByID(CommonData.CurrentManorId); 
	    _food.text = m.food.ToString();
		// Population is shown as current over maximum, e.g. 120/300.
		_pop.text = m.pop.ToString() + "/" + m.popmax.ToString();
		_money.text = m.gold.ToString();
    } 

    /// <summary>
    /// Needs Start to have cached the labels before it is called.
    /// </summary>
    public void UpdateData()
    {
        Manors m = CommonData.GetManorsByID(CommonData.CurrentManorId);
        _food.text = m.food.ToString();
        
        _pop.text = m.pop.ToString() + "/" + m.popmax.ToString();
        _money.text = m.gold.ToString();
    }
}
