/*
 * Static helpers that pause and resume through Time.timeScale, set layers across a hierarchy, and
 * parent a GameObject with given local transform values.
 */
using UnityEngine;

public class Tools
{
    public static float ScreenWidth = 1280f;
    public static float ScreenHeight = 720f;

    /// <summary>
    /// 暂停游戏
    /// </summary>
    public static void PauseGame()
    {
        // 游戏时间停止
        Time.timeScale = 0;
    }

    /// <summary>
    /// 继续游戏
    /// </summary>
    public static void ResumeGame()
    {
        Time.timeScale = 1;
    }

    public static void ChangeObjectToLayer(ref GameObject obj, string layername)
    {
        // Passing true includes inactive children and obj's own Transform, so the whole hierarchy
        // gets the new layer.
        Transform[] transArray = obj.GetComponentsInChildren<Transform>(true);
        foreach (var trans in transArray)
        {
            trans.gameObject.layer = LayerMask.NameToLayer(layername);
        }
    }

    public static void ChangeChildLayer(Transform trans, int _layer)
    {
        trans.gameObject.layer = _layer;
        // Sets the root first, then each child depth-first; the childCount check only skips an
        // empty loop.
        if (trans.childCount != 0)
        {
            foreach (Transform child in trans)
            {
                ChangeChildLayer(child, _layer);
            }
        }
    }

    //父子关系  位置 旋转 缩放

    public static void addToParent(ref GameObject _target, ref GameObject _parent, Vector3 position, Vector3 scale, Quaternion rotation)
    {
        // Assigning parent keeps the world pose, so the local values are set afterwards to place
        // _target relative to _parent.
        _target.transform.parent = _parent.transform;

        _target.transform.localPosition = position;
        _target.transform.localScale = scale;
        _target.transform.localRotation = rotation;
    }


}
