/*
 * Drives a pooled ball that flies to the last target in its harm list and then hops forward three
 * times along a sine arc, harming listed soldiers it touches. ShowQiu starts a 0.2 second tween,
 * and its onFinished callback arms Update by setting attackNum to 1. Update then advances the hops
 * until it despawns the ball. DoSomethingAfterDespawn zeroes attackNum, so a pooled ball stays
 * idle until its next tween finishes.
 */
using UnityEngine;
using EasyMotion2D;

public class WeaponQiu : LGClass, PoolItemInterface
{

    /// <summary>
    /// 对象池对象
    /// </summary>
    public string poolQiuName;

    private TweenPosition m_tweenPosition;

    /// <summary>
    /// 攻击次数
    /// </summary>
    private int attackNum;

    private EasyMotion2D.SpriteRenderer m_spriteRender;

    private bool m_beAttackOwer;

    private float m_eachTime = 0.2f; //多久对附近的军队造成伤害 

    protected System.Collections.Generic.List<SoliderHarm> m_Eremyharms;

    private float m_gotime;

    private Vector3 m_vec;

    private Vector3 m_startVec;

    private float m_startTime;

    private int m_width;

    void Awake()
    {
        m_spriteRender = gameObject.GetComponent<EasyMotion2D.SpriteRenderer>();
    }

    public void ShowQiu(System.Collections.Generic.List<SoliderHarm> harms, bool bOwer, int depth)
    {
        if (m_spriteRender != null)
        {
            m_spriteRender.depth = depth;
        }
        m_Eremyharms = harms;
        m_beAttackOwer = bOwer;
        // Each hop covers a cell width plus 20, which is 80 units with the default 60-unit cells.
        m_width = WayPointManager.GetInstance().width + 20;
        Vector3 v = gameObject.transform.localPosition;
        v.z = 0;
        transform.localPosition = v;

        // With no harms, the ball is placed but never tweened, so Update never starts and nothing
        // here despawns it.
        if (harms.Count < 1)
        {
            return;
        }
            
        BattleGameController battleController = BattleGameController.GetInstance();
        if (battleController == null)
        {
            return;
        }

        //对最后一个 x加0.2秒的，位移

        int index = harms.Count - 1;

        SoldierSprite soldierSprite = harms[index].harmedSoldier;
        Vector3 endPos;
        if (soldierSprite != null)
        {
            endPos = soldierSprite.transform.localPosition;
           
        }
        else
        {
            endPos = gameObject.transform.localPosition;
            // With no soldier on the last harm, the ball heads to x = 500 for non-owner shots and
            // -500 for owner shots, the same direction Update hops in.
            if (!bOwer)
            {
                endPos.x =  500;
            }
            else
            {
                endPos.x = -500;
            }
        }
        endPos.z = -10;
        endPos.y = endPos.y;
        endPos.x += 5;
        m_tweenPosition = TweenPosition.Begin(gameObject, 0.2f, endPos);
        m_tweenPosition.onFinished = OnTweenFinished;
    }

    void Update()
    {
        if (attackNum > 0)
        {
            // m_gotime is the time into the current hop: the total elapsed time minus 0.2 seconds
            // per completed hop. Multiplying by 5 maps the 0.2 second hop onto 0 to 1, which Lerp
            // clamps.
            m_gotime = Time.time - m_startTime - m_eachTime * (attackNum - 1);
            float pian = m_gotime * 5;
            if (!m_beAttackOwer)
            {
                m_vec.x = m_startVec.x + m_width * (attackNum - 1) + Mathf.Lerp(0, m_width, pian);
            }
            else
            {
                m_vec.x = m_startVec.x - m_width * (attackNum - 1) - Mathf.Lerp(0, m_width, pian);
            }

            //y轴，sin正弦函数 0-360度，用带弧度的相位
            float angle = pian * Mathf.PI;
            // Sin of pian*PI rises from 0 to 1 and back within a hop, so the ball arcs up to half
            // a cell height above its start line, 30 units by default.
            m_vec.y = m_startVec.y + Mathf.Sin(angle) * WayPointManager.GetInstance().height * 0.5f;

            if (m_gotime >= m_eachTime)
            {
                m_gotime = 0;
                attackNum += 1;
            }
            this.transform.localPosition = m_vec;
            // attackNum reaches 4 after three hops, about 0.6 seconds after the tween ends, and
            // the ball then returns to the pool.
            if (attackNum > 3)
            {
                Despan();
            }
        }

    }

    private void OnTweenFinished(UITweener tween)
    {
        attackNum = 1;
        m_startTime = Time.time;
        m_vec = transform.localPosition;
        m_startVec = transform.localPosition;
    }

    public void Despan()
    {
        MyPoolManager.GetInstance().Despawn(poolQiuName, transform);
    }


    public void OnTriggerEnter(Collider collision)
    {
        SoldierSprite soldier = collision.gameObject.GetComponent<SoldierSprite>();
        if (soldier == null)
        {
            return;
        }
        if (m_Eremyharms == null)
        {
            return;
        }

        //遍历
        SoliderHarm harm = BaseSwfSkill.BeInHarms(m_Eremyharms, soldier);
        // Applies the harm that BaseSwfSkill.BeInHarms finds for this soldier, if it finds one.
        if (harm != null)
        {
            soldier.AddHarm(harm);
        } 
    }

    #region PoolItemInterface 接口
    public void InitAfterSpan()
    {
        //init nothing
    }

    public void DoSomethingAfterDespawn()
    {
        attackNum = 0;
        gameObject.transform.localPosition = new Vector3(0, 0, 0);
    }

    public void Destroy()
    {
        MyPoolManager.GetInstance().DestroyPoolItem(poolQiuName, transform);
    }
    #endregion
}
