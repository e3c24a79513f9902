/*
 * A button that marks itself selected when clicked. The IsSed setter repaints the background only
 * when the value changes, with Task_BtnBg entry 1 for selected and entry 0 for cleared. Clicks can
 * only set the value, so clearing it is up to other code.
 */
using UnityEngine;

public class PublicButton2Script : LGClass
{
    public GameObject Bg;

    private UISlicedSprite _bg;

    private bool _isSed;

    private void Awake()
    {
        _bg = Bg.GetComponent(typeof(UISlicedSprite)) as UISlicedSprite;
        UIEventListener.Get(base.gameObject).onClick = OnClickHandler;
    }

    private void OnClickHandler(GameObject target)
    {
        IsSed = true;
    }

    public bool IsSed
    {
        get
        {
            return _isSed;
        }
        set
        {
            // The field starts false, so setting false before any true changes nothing, not even
            // the sprite.
            if (_isSed != value)
            {
                _isSed = value;
                if (_isSed)
                {
                    _bg.spriteName = GameBaseConfig.Task_BtnBg[1] as string;
                }
                else
                {
                    _bg.spriteName = GameBaseConfig.Task_BtnBg[0] as string;
                }
            }
        }
    }

    private void Update()
    {
    }
}
