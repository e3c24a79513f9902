/*
 * Pool-backed base for skill effects: skillPoolName names the pool, Despawn returns the transform
 * to it, Destroy removes it from that pool, and InitAfterSpan reruns Init after a spawn.
 */
using UnityEngine;

public class LGSkill : LGClass, PoolItemInterface
{
    public string skillPoolName = string.Empty;
    public virtual void Init()
    {
    }
    public virtual void Despawn()
    {
        MyPoolManager.GetInstance().Despawn(skillPoolName, transform);
    }

    public void InitAfterSpan()
    {
        Init();
    }

    public void DoSomethingAfterDespawn()
    {
      
    }

    public void Destroy()
    {
        MyPoolManager.GetInstance().DestroyPoolItem(skillPoolName, transform);
    }
}
