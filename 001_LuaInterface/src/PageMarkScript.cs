/*
 * Lays out a centred row of page marks and highlights one of them. init reuses the template sprite
 * as the first mark, clones the others beside it, spaces them m_spriteWidth apart around x = 0 and
 * highlights mark 0. ChangePageIndex then moves the highlight. init must run first, because
 * m_markSprites stays null until then.
 */
using System.Collections.Generic;
using UnityEngine;

public class PageMarkScript : LGClass
{
    private UISprite MarkSprite;

    /// <summary>
    /// Horizontal distance between the centres of neighbouring marks, in local units.
    /// </summary>
    private int m_spriteWidth = 25;

    private int m_eachNum;

    private List<UISprite> m_markSprites;

    public int CurrentIndex;

    public GameObject goMarkSprite;

    public int TotalNum;

    public override void LGAwake()
    {
        MarkSprite = goMarkSprite.GetComponent<UISprite>();
    }

    private void Start()
    {
    }

    public void ChangePageIndex(int index)
    {
        // An index outside the list leaves every mark with the unselected sprite.
        for (int i = 0; i < m_markSprites.Count; ++i)
        {
            if (i == index)
            {
                m_markSprites[i].spriteName = GameBaseConfig.Page_MarkBG[0] as string;
            }
            else
            {
                m_markSprites[i].spriteName = GameBaseConfig.Page_MarkBG[1] as string;
            }
        }
    }

    public void init(int totalNum)
    {
        TotalNum = totalNum;
        m_eachNum = TotalNum / 2;
        // Clones from an earlier init are destroyed, while the template is kept because it becomes
        // mark 0 again.
        if (m_markSprites != null)
        {
            foreach (var item in m_markSprites)
            {
                if (item != MarkSprite)
                {
                    Destroy(item.gameObject);
                }
            }
        }

        m_markSprites = new List<UISprite>();

        for (int i = 0; i < TotalNum; ++i)
        {
            GameObject _go = null;
            if (i == 0)
            {
                _go = MarkSprite.gameObject;
            }
            else
            {
                _go = NGUITools.AddChild(gameObject, MarkSprite.gameObject);
            }
            // Even counts shift by half a slot so the row stays centred: 4 marks give x = -37.5,
            // -12.5, 12.5, 37.5, and 3 marks give -25, 0, 25. With a count of 0 the loop does not
            // run.
            if (TotalNum % 2 == 0 || TotalNum == 0)
            {
                _go.transform.localPosition = new Vector3((i - m_eachNum + 0.5f) * m_spriteWidth, 0f, 0f);
            }
            else
            {
                _go.transform.localPosition = new Vector3((i - m_eachNum) * m_spriteWidth, 0f, 0f);
            }
            _go.transform.localScale = MarkSprite.transform.localScale;

            m_markSprites.Add(_go.GetComponent<UISprite>());
        }

        ChangePageIndex(0);
    }
}
