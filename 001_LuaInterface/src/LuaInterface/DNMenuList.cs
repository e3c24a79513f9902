/*
 * Keeps a set of DNMenuItem cells with one selected at a time. Start collects components from
 * m_goItems and points every cell's handler at item_onSelectedHander, which calls OnItemSelected
 * on the cell with the matching index and OnItemUnSelected on the rest, then forwards the index.
 */
using UnityEngine;
using System.Collections.Generic;

namespace LuaInterface
{
    public class DNMenuList : LGClass
    {
        //The All Buttons 
        public List<DNMenuItem> m_items = null;
        public List<GameObject> m_goItems;
        public DNMenuItem.SelectIndexDelegate onSelectedHander;

		public override void LGAwake()
		{
			// Created here so that Start and subclasses can add cells to it.
			m_items = new List<DNMenuItem>();
		}


		public virtual void Start()
		{
			foreach (GameObject g in m_goItems)
			{
				m_items.Add(g.GetComponent<DNMenuItem>());
			}

			foreach (DNMenuItem menuitem in m_items)
			{
				menuitem.onSelectedHander = new DNMenuItem.SelectIndexDelegate(item_onSelectedHander);
			}
		}
		


        private void item_onSelectedHander(int itemIndex)
        {
            foreach (DNMenuItem menuitem in m_items)
            {
            
                if (itemIndex == menuitem.index)
                {
                    menuitem.OnItemSelected();
                }
                else
                {
                    menuitem.OnItemUnSelected();
                }
            }
            if (onSelectedHander != null)
            {
                onSelectedHander(itemIndex);
            }
        }


        /// <summary>
        /// Selects from code with the same effects as a click, including the outward callback.
        /// </summary>
        public void SelectMenuIndex(int index)
        {
            item_onSelectedHander(index);
        }
    }
}
