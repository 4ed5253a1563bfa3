/*
 * Extension helpers that show, hide, reparent, relayer and destroy the children of a Transform,
 * plus two conversions between a DateTime and a millisecond count from 1970-01-01. The show, hide
 * and destroy helpers act only on direct children. ChangeLayer recurses through the whole subtree,
 * and AttachChild calls it when asked. The methods hold no state, so they can be called in any
 * order.
 */
using System;
using UnityEngine;

public static class TransformExtension
{
    /// <summary>
    /// 显示某个下标的孩子
    /// </summary>
    /// <param name="t"></param>
    /// <param name="index"></param>
    public static Transform SetChildActive(this Transform t, int index)
    {
        // Stays null when index is negative or not less than childCount, and in that case every
        // child is hidden.
        Transform childTransform = null;
        for (int i = 0; i < t.childCount; i++) {
            GameObject obj = t.GetChild(i).gameObject;
            if (i == index) {
                obj.SetActive(true);
                childTransform = obj.transform;
            }
            else {
                obj.SetActive(false);
            }
        }
        return childTransform;
    }
    /// <summary>
    /// 显示〈= index的孩子
    /// </summary>
    /// <param name="t"></param>
    /// <param name="index"></param>
    public static void SetChildActiveForStar(this Transform t, int index)
    {
        for (int i = 0; i < t.childCount; i++) {
            GameObject obj = t.GetChild(i).gameObject;
            int out_index = 0;
            // Children whose names don't parse as integers are left untouched. A numbered child
            // shows when its number is at most index, so with children "1", "2", "3" and index 2,
            // "1" and "2" show and "3" hides.
            if (int.TryParse(obj.name, out out_index)) {
                obj.SetActive(out_index <= index);
            }
        }
    }
    /// <summary>
    /// 随机显示一个孩子
    /// </summary>
    /// <param name="t"></param>
    public static Transform RandomOneChildActive(this Transform t)
    {
        if (t == null) {
            return null;
        }
        // Random.Range with int bounds excludes the maximum, so the index falls in
        // 0..childCount-1. With no children it is 0, and SetChildActive then returns null.
        return SetChildActive(t, UnityEngine.Random.Range(0, t.childCount));
    }
    /// <summary>
    /// 指定名字显示孩子
    /// </summary>
    /// <param name="t"></param>
    /// <param name="index"></param>
    public static Transform SetChildActive(this Transform t, string childName = "")
    {
        // Every child whose name matches exactly (case-sensitive) is shown and the rest are
        // hidden. With duplicate names, the last match in sibling order is returned.
        Transform childTransform = null;
        for (int i = 0; i < t.childCount; i++) {
            GameObject obj = t.GetChild(i).gameObject;
            if (obj.name.Equals(childName)) {
                obj.SetActive(true);
                childTransform = obj.transform;
            }
            else {
                obj.SetActive(false);
            }
        }
        return childTransform;
    }

    /// <summary>
    /// 显示所有的孩子
    /// </summary>
    /// <param name="t"></param>
    public static void SetAllChildActive(this Transform t)
    {
        for (int index = 0; index < t.childCount; index++) {
            GameObject obj = t.GetChild(index).gameObject;
            obj.SetActive(true);
        }
    }

    public static void SetX(this Transform t, float x)
    {
        t.position = new Vector3(x, t.position.y, t.position.z);
    }

    public static void SetY(this Transform t, float y)
    {
        t.position = new Vector3(t.position.x, y, t.position.z);
    }

    /// <summary>
    /// 添加一个child，TransformExtension重载方法
    /// </summary>
    /// <param name="t"></param>
    /// <param name="child"></param>
    /// <param name="changeLayer"></param>
    public static void AttachChild(this Transform t, Transform child, bool changeLayer = false)
    {
        // Local values are captured first because assigning parent keeps the world pose, which
        // would rewrite them relative to the new parent. Restoring them keeps the child at the
        // same local offset under t.
        Vector3 p = child.localPosition;
        Quaternion q = child.localRotation;
        Vector3 s = child.localScale;

        child.parent = t;

        child.localPosition = p;
        child.localRotation = q;
        child.localScale = s;
        if (changeLayer) {
            child.ChangeLayer(t.gameObject.layer);
        }
    }
    /// <summary>
    /// 向下改变层级
    /// </summary>
    /// <param name="t"></param>
    /// <param name="layer"></param>
    public static void ChangeLayer(this Transform t, int layer)
    {
        // Depth-first: this node is set, then every descendant through recursion.
        t.gameObject.layer = layer;
        for (int index = 0; index < t.childCount; index++) {
            ChangeLayer(t.GetChild(index), layer);
        }
    }

    public static void DestroyAllChild(this Transform t)
    {
        // Destroy is deferred to the end of the frame, so childCount and the indexes stay stable
        // while looping, and the children still exist until then.
        for (int index = 0; index < t.childCount; index++) {
            UnityEngine.Object.Destroy(t.GetChild(index).gameObject);
        }
    }

    public static void DestroyChild(this Transform t, string childName)
    {
        for (int index = 0; index < t.childCount; index++) {
            GameObject child = t.GetChild(index).gameObject;
            if (child.name.Equals(childName)) {
                // Only the first child with a matching name is destroyed.
                UnityEngine.Object.Destroy(child);
                return;
            }
        }
    }
}

public static class DateTimeExtension
{
    public static long currenttimemillis(this DateTime dt)
    {
        // The epoch carries no time zone and the subtraction ignores DateTime.Kind, so the
        // caller's DateTime decides which clock is counted. The cast truncates fractional
        // milliseconds.
        return (long)(dt - new DateTime(1970, 1, 1)).TotalMilliseconds;
    }

    public static DateTime ConvertLongDateTime(long d)
    {
        DateTime startTime = new DateTime(1970, 1, 1);
        // d / 1000 is integer division, so sub-second milliseconds are dropped: 1500 gives 1
        // second after the epoch.
        DateTime outTime = startTime.AddSeconds(d / 1000);
        return outTime;
    }
}
