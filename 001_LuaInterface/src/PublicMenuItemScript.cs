/*
 * Base for menu items: Start calls init, and subclasses override the selection hooks.
 */
using UnityEngine;

public class PublicMenuItemScript : LGClass
{
    public int index;
	
    // Use this for initialization
    void Start()
    {
        init();
    }

    public virtual void init()
    { }

    public virtual void Sed()
    { }

    public virtual void UnSed()
    { }
}
