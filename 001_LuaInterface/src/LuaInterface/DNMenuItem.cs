/*
 * Base for a clickable menu cell: LGAwake routes the object's click to onSelect, which passes the
 * cell's own index to onSelectedHander, or does nothing if none is set.
 */
using UnityEngine;

namespace LuaInterface
{
    public class DNMenuItem: LGClass
    {
        public delegate void SelectIndexDelegate(int itemIndex);
        public SelectIndexDelegate onSelectedHander;

        /// <summary>
        /// Item's Index
        /// </summary>
        public int index;


        public override void LGAwake()
        {
            UIEventListener.Get(gameObject).onClick = onSelect;
        }


        protected void onSelect(GameObject g)
        {
            if (onSelectedHander != null)
            {
                onSelectedHander(index);
            }
        }

        /// <summary>
        /// Empty hooks that DNMenuList calls to mark the chosen cell and all the others.
        /// </summary>
        public virtual void OnItemSelected() { }
        public virtual void OnItemUnSelected() { }
    }
}
