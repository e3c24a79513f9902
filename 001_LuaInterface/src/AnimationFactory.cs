/*
 * Finds the one scene instance on first request and hands out sprite animations from an
 * inspector-filled list, using a one-based type id.
 */
using UnityEngine;
using System.Collections.Generic;


class AnimationFactory : LGClass
{
    private static AnimationFactory instance;
    public List<EasyMotion2D.SpriteAnimation> SpriteList;

    void Awake()
    {
    }

    public static AnimationFactory GetInstance()
    {
        // The scene search result is cached; when nothing is found it logs, returns null and
        // searches again on the next call.
        if (instance == null)
        {
            instance = FindObjectOfType(typeof(AnimationFactory)) as AnimationFactory;
            if (instance == null)
            {
                MyDebug.LogError("can not find AnimationFactory");
            }
        }
        return instance;
    }

    public EasyMotion2D.SpriteAnimation CreateSoliderAnimation(int spriteTypeId, int soldierLevel)
    {
        // Type id 1 maps to SpriteList[0], 2 to SpriteList[1], and so on.
        return SpriteList[spriteTypeId - 1];
    }
}
