/*
 * Flies a pooled arrow from its shooter toward a target soldier and applies the carried harm on
 * arrival. Setting Type picks the clip, and StartAttackSoldier stores the harm and aims and faces
 * the arrow. StartAttack then tweens it with a flight time proportional to the horizontal
 * distance. Harm lands when the tween ends or when the trigger touches the target, and each path
 * returns the arrow to the pool named by poolName.
 */
using EasyMotion2D;
using UnityEngine;

public enum GongType
{
    GongType_Nu,
    GongType_Normal,
    GongType_Hero
}

public class WeaponArrowGong : LGClass, PoolItemInterface
{
    public string poolName = string.Empty;
    private SoliderHarm m_harm;

    private TweenPosition m_tp;

    private string m_animationName = string.Empty;

    private GongType m_type;

    private EasyMotion2D.SpriteAnimation m_Animation;

    /// <summary>
    /// Setting this also picks the clip name that StartAttack plays, so Type must be set before
    /// firing.
    /// </summary>
    public GongType Type
    {
        set
        {
            m_type = value;
            switch (m_type)
            {
                case GongType.GongType_Nu:
                    {
                        m_animationName = "nuArrow";
                        break;
                    }
                case GongType.GongType_Normal:
                    {
                        m_animationName = "arrow";
                        break;
                    }
                case GongType.GongType_Hero:
                    {
                        m_animationName = "heroarrow";
                        break;
                    }
            }
        }
        get
        {
            return m_type;
        }
    }

    private void Awake()
    {
        m_Animation = gameObject.GetComponent<EasyMotion2D.SpriteAnimation>();
 
    }

    public void Despan()
    {
        MyPoolManager.GetInstance().Despawn(poolName, transform);
    }

    public void StartAttackSoldier(SoliderHarm harm)
    {
        m_harm = harm;
        Vector3 toTarget;

        bool bOwen = harm.bOwen;

        float distance;
        
        SoldierSprite soldier = harm.harmedSoldier;
        // Without a target, the arrow flies 500 units left for an owner shot and right otherwise,
        // and the distance is fixed at 500.
        if (soldier == null)
        {
            if (bOwen)
            {
                toTarget = gameObject.transform.localPosition + new Vector3(-500, 0, 0);               
            }
            else
            {
                toTarget = gameObject.transform.localPosition + new Vector3(500, 0, 0);
            }
            distance = 500; 
        }
        else
        {
            if (Type == GongType.GongType_Nu)
            {
                // Crossbow arrows are shifted 50 units before aiming: left for owner shots, right
                // otherwise.
                if (bOwen)
                {
                    gameObject.transform.localPosition = gameObject.transform.localPosition + new Vector3(-50, 0, 0);
                }
                else
                {
                    gameObject.transform.localPosition = gameObject.transform.localPosition + new Vector3(50, 0, 0);
                }
            }

            toTarget = soldier.gameObject.transform.localPosition;
            toTarget.y += soldier.atttackY;

            // The aim angle is the slope in degrees, so a rise of 50 over a run of 100 gives about
            // 26.6. A zero run with a nonzero rise yields a float infinity and thus ±90 rather
            // than an error.
            float tempDis = (toTarget.y - transform.localPosition.y) / (toTarget.x - transform.localPosition.x);
            float priAngle = Mathf.Atan(tempDis) * 180 / Mathf.PI;
            if (bOwen)
            {
                // Owner arrows are mirrored by the x scale of -1 below, so their angle is negated
                // to tilt the right way.
                priAngle = 0 - priAngle;
            }

            Vector3 angle = new Vector3(0, 0, priAngle % 360);
            Quaternion tempQua = new Quaternion();
            tempQua.eulerAngles = angle;
            gameObject.transform.localRotation = tempQua;

            // A target that is already dead gets no shot; the arrow goes back to the pool after
            // being aimed.
            if (soldier.BDead)
            {
                Despan();
                return;
            }

            // Only the signed x difference counts, and StartAttack takes its absolute value.
            distance = (gameObject.transform.localPosition - soldier.transform.localPosition).x;
        }

        //朝向
        if (bOwen)
        {
            gameObject.transform.localScale = new Vector3(-1, 1, 1);
        }
        else
        {
            gameObject.transform.localScale = new Vector3(1, 1, 1);
        }

        StartAttack(toTarget, distance);
    }

 

    void StartAttack(Vector3 v, float dis)
    {
        //箭速度
        float duration = Mathf.Abs(dis) * 0.003f;
        // The flight time is 0.003 seconds per unit, so 500 units takes 1.5 seconds. The clip
        // speed of 1/duration (about 0.67 here) slows the animation as the flight gets longer.
        m_tp = TweenPosition.Begin(gameObject, duration, v);
        m_tp.ignoreTimeScale = false;
        m_tp.onFinished = OnArrowFinished;
        m_Animation.StopAll();
        m_Animation[m_animationName].speed = 1 / duration;
        m_Animation.Play(m_animationName);
    }

    void OnArrowFinished(UITweener tween)
    {
        // The target may have died during the flight, so the harm goes only to a live one.
        if (m_harm.harmedSoldier != null && !m_harm.harmedSoldier.BDead)
        {
         
            m_harm.harmedSoldier.AddHarm(m_harm); 
        }
        Despan();
    }

    void OnTriggerEnter(Collider collision)
    {
        SoldierSprite soldier = collision.gameObject.GetComponent<SoldierSprite>();
        if (soldier == null)
        {
            return;
        }

        // Other soldiers the arrow passes are ignored; this relies on StartAttackSoldier having
        // set m_harm first.
        if (soldier == this.m_harm.harmedSoldier)
        {           
            soldier.AddHarm(m_harm);            
            Despan();
        }

    }



    public void InitAfterSpan()
    {
    }

    public void DoSomethingAfterDespawn()
    {
    }

    public void Destroy()
    {
        MyPoolManager.GetInstance().DestroyPoolItem(poolName, transform);
    }
}
