/*
 * Swaps sprites inside EasyMotion2D skeletal sprite animations, part by part, to change a
 * character's look. Parts are SpriteAnimationComponent nodes reached by recursive walks over
 * childs from a clip's root; the root itself is never matched or read. Where a new sprite is found
 * by name, it is searched in the SpriteGroup (sprite.parent) of a sprite already in use, so a new
 * look must live in that same group. One path swaps one named part in the current clip and every
 * clip. The config path maps a name prefix of each keyframe sprite to a new sprite name in every
 * clip.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EasyMotion2D;

/// <summary>
/// 序列帧对象
/// </summary>
public class SpriteUnity
{
    public SpriteUnity()
    {

    }

    //得到一个部件 ，通过名字查找节点
    public static SpriteAnimationComponent GetCommentByName(string name, SpriteAnimationComponent rootcomment)
    {
        // Depth-first and pre-order: each child is compared before its subtree is searched, so the
        // first match in that order wins; the result is null when nothing matches.
        SpriteAnimationComponent curcom = null;
        foreach (SpriteAnimationComponent com in rootcomment.childs)
        {
            if (com.name == name)
            {
                return com;
            }
            curcom = GetCommentByName(name, com);
            if (curcom != null)
            {
                return curcom;
            }
        }

        return curcom;
    }

    //指定精灵到某个动画Clip
    public static void SetPartBySpriteName(SpriteAnimationClip clip, string name, Sprite sprite)
    {
        //名字
        SpriteAnimationComponent comment = GetCommentByName(name, clip.root);

        if (comment == null)
        {
            return;
        }

        //把指定的精灵图材给序列帧的所有帧
        int c = comment.keyFrames.Length;
        // Every keyframe of the part receives the same sprite, which fixes the part to one image
        // for the whole clip.
        for (int i = 0; i < c; i++)
        {
            comment.keyFrames[i].sprite = sprite;
        }
    }

    //改换一部分，换脸
    public static void SetPartBySpriteName(SpriteAnimation animation, string name, string spriteName)
    {
        //快照字典(原始形态)
        Dictionary<string, Sprite> animationparts = new Dictionary<string, Sprite>();

        //剪辑集合（骨骼动画剪辑集合）
        SpriteAnimationClip[] clips = SpriteAnimationUtility.GetAnimationClips(animation);
        // Only clips[0] supplies the part snapshot; parts of the other clips are not collected.
        if (clips.Length <= 0)
        {
            return;
        }

        //把骨骼动画的部件快照给批量化 
        GetParts(clips[0].root, animationparts);

        if (animationparts.Count <= 0)
        {
            return;
        }


        Sprite sprite = null;
        Sprite newsprite = null;

        //从快照里抽出第一张， 原始图形
        foreach (KeyValuePair<string, Sprite> kv in animationparts)
        {
            // Only the sprite of the first inserted part is used, so its group is the one searched
            // for spriteName. A part whose sprites live in another group cannot be changed this
            // way.
            sprite = kv.Value;
            break;
        }

        //通过 SpriteGroup sprite.parent 找原始序列帧动画图集
        //从动画图集里查找到新图
        newsprite = GetSpriteBySpriteName(sprite.parent, spriteName);


        if (newsprite == null)
        {
            return;
        }
       

        //动画当前的剪辑对象    
        SpriteAnimationClip clip0 = animation.clip;

        //把新图指定到动画里。
        SetPartBySpriteName(clip0, name, newsprite);

        //把新图指定到剪辑集合里
        foreach (SpriteAnimationClip clip in clips)
        {
            // The playing clip was set above and is set again here if it is also in clips; this
            // covers it even when GetAnimationClips does not return it.
            SetPartBySpriteName(clip, name, newsprite);
        }
    }

    private static Sprite GetSpriteBySpriteName( SpriteGroup group, string spriteName)
    {
        Sprite findsprite = null;
        // Linear scan for the first frame whose spriteName matches exactly; returns null when none
        // does.
        foreach (Sprite sprite in group.frames)
        {
            if (sprite.spriteName == spriteName)
            {
                findsprite = sprite;
                break;
            }
        }
        return findsprite;
    }

    //查询摸个节点下所有的节点
    //rootcomment = clips[0].root，序列帧骨骼动画所有内容的根节点
    //parts 查到的结果， 以字典形态反馈
    public static void GetParts(SpriteAnimationComponent rootcomment, Dictionary<string, Sprite> parts)
    {
        foreach (SpriteAnimationComponent comment in rootcomment.childs)
        {
            // Reads keyFrames[0], so every child needs at least one keyframe. Nodes with a null
            // first sprite are not recorded, but their children still are, and the first node seen
            // under a name keeps its sprite.
            if (comment.keyFrames[0].sprite!=null)
            {
                if (!parts.ContainsKey(comment.name))
                {
                    parts[comment.name] = comment.keyFrames[0].sprite;
                }
            }

            GetParts(comment, parts);
        }
    }


    public static void GetPartName(SpriteAnimationComponent rootcomment, string spriteNameFindCondition, List<string> partnames)
    {
        string name = string.Empty;
        foreach (SpriteAnimationComponent comment in rootcomment.childs)
        {
            // Prefix match on the first keyframe's sprite name; a name that appears under several
            // nodes is added once per node.
            if ((comment.keyFrames[0].sprite!=null) && comment.keyFrames[0].sprite.spriteName.StartsWith(spriteNameFindCondition))
            {
                partnames.Add(comment.name);
            }

            GetPartName(comment, spriteNameFindCondition, partnames);
        }
    }

    public static void ResetAnimationWithCondition(SpriteAnimation animation, int condition)
    {
        //当前形态下， 获得该节点下所有子节点
        Dictionary<string, Sprite> animationparts = new Dictionary<string, Sprite>();
        GetParts(animation.clip.root, animationparts);
        foreach (KeyValuePair<string, Sprite> kv in animationparts)
        {
            // Keeps the first condition characters and appends 01: for sprite face03 with
            // condition 4 the target becomes face01. Sprite names shorter than condition are left
            // unchanged.
            if (kv.Value.spriteName.Length >= condition)
            {
                string spriteNameFindCondition = kv.Value.spriteName.Substring(0, condition);
                spriteNameFindCondition += "01";
                SetPartBySpriteName(animation, kv.Key, spriteNameFindCondition);
            }
        }
    }

    public static void ResetAnimationWithCondition(SpriteAnimation animation, int condition, Dictionary<string, string> config)
    {
        SpriteAnimationClip[] clips = SpriteAnimationUtility.GetAnimationClips(animation);
        if (clips.Length <= 0)
        {
            return;
        }
        foreach (SpriteAnimationClip clip in clips)
        {
            // Only the roots of the returned clips are rewritten; animation.clip is not handled
            // separately here.
            SetParts(clip.root, config, condition);
        }
        
    }

    /// <summary>
    /// 遍历Part对象，为其查找图材达到换脸
    /// </summary>
    /// <param name="rootcomment"></param>
    /// <param name="config"></param>
    /// <param name="condition"></param>
    public static void SetParts(SpriteAnimationComponent rootcomment,Dictionary<string,string> config, int condition)
    {
        //遍历Part
        foreach (SpriteAnimationComponent comment in rootcomment.childs)
        {
            Sprite curfind = null;
            // Within one part, the first keyframe whose mapped sprite is found sets curfind. Later
            // non-null keyframes get that same sprite without another lookup, while null keyframes
            // stay null.
            foreach (SpriteAnimationKeyFrame kv in comment.keyFrames)
            {
                if (kv.sprite!=null)
                {
                    if (curfind==null)
                    {
                        // The lookup key comes from sprite.name, while GetSpriteBySpriteName
                        // compares against spriteName.
                        string name = getRealPartName(kv.sprite.name, config, condition);
                        if (name != string.Empty)
                        {
                            Sprite newsprite = GetSpriteBySpriteName(kv.sprite.parent, name);
                            if (newsprite!=null)
                            {
                                kv.sprite = newsprite;
                                curfind = newsprite;
                            }
                        }
                    }
                    else
                    {
                        kv.sprite = curfind;
                    } 
                }
            }
            SetParts(comment, config, condition);
        }
    }

    /// <summary>
    /// 这是靠条件判断来加载不同脸型。
    /// </summary>
    /// <param name="part"></param>
    /// <param name="config"></param>
    /// <param name="condition"></param>
    /// <returns></returns>
    private static string getRealPartName(string part, Dictionary<string, string> config, int condition)
    {
        string key = string.Empty;
        try
        {
            // Substring throws when condition is negative or longer than the name; that case
            // returns empty, so the keyframe is left as it was.
            key = part.Substring(0, condition);
        }
        catch (Exception)
        {
            return string.Empty;
        }
        
        string headname = string.Empty;
        // Example: part head_02 with condition 4 gives key head, and with config {head: head_07}
        // the result is head_07.
        config.TryGetValue(key,out headname);
        return headname;
    }
}
