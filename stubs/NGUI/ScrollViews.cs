// Replacement of NGUI's scroll view helpers (written for this project, not NGUI's code). A scroll view's panel is
// moved by SpringPanel; its visible centre is the origin of the panel's parent (a panel rests at 0, as the game's
// own centring code assumes). UITable lays out its children, UICenterOnChild centres the nearest child.
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("NGUI/Interaction/Scroll View")]
public class UIScrollView : MonoBehaviour
{
    public enum Movement { Horizontal, Vertical }

    public Movement movement = Movement.Horizontal;

    public bool canMoveHorizontally => movement != Movement.Vertical;
    public bool canMoveVertically => movement != Movement.Horizontal;

    /// <summary>NGUI moves its scroll bars here; the stand-in has none, so nothing follows the content.</summary>
    public void UpdatePosition() { }
}

/// <summary>Moves the object's local position towards a target over the frames (unscaled time), then stops.</summary>
[AddComponentMenu("NGUI/Internal/Spring Panel")]
public class SpringPanel : MonoBehaviour
{
    public Vector3 target;
    public float strength = 10f;

    public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
    {
        SpringPanel sp = go.AddMissingComponent<SpringPanel>();
        sp.target = pos;
        sp.strength = strength;
        sp.enabled = true;
        return sp;
    }

    private void Update()
    {
        Vector3 p = Vector3.Lerp(transform.localPosition, target, 1f - (float)System.Math.Exp(-strength * RealTime.deltaTime));
        if ((p - target).sqrMagnitude < 0.01f)
        {
            p = target;
            enabled = false;
        }
        transform.localPosition = p;
    }
}

/// <summary>Lays out the active children in rows of `columns` (0: one row), each cell as large as the widgets
/// under its child, `padding` apart, from the table's origin rightwards and down. Setting repositionNow lays
/// them out at the next Update.</summary>
[AddComponentMenu("NGUI/Interaction/Table")]
public class UITable : MonoBehaviour
{
    public int columns;
    public Vector2 padding;
    public bool repositionNow;

    private void Update()
    {
        if (!repositionNow) return;
        repositionNow = false;
        List<Transform> items = new List<Transform>();
        foreach (Transform t in transform)
            if (t.gameObject.activeSelf) items.Add(t);
        int n = items.Count, cols = columns > 0 ? columns : Mathf.Max(1, n);
        Vector2[] min = new Vector2[n], max = new Vector2[n];
        float[] colWidth = new float[cols], rowHeight = new float[(n + cols - 1) / cols];
        for (int i = 0; i < n; i++)
        {
            Measure(items[i], out min[i], out max[i]);
            colWidth[i % cols] = Mathf.Max(colWidth[i % cols], max[i].x - min[i].x);
            rowHeight[i / cols] = Mathf.Max(rowHeight[i / cols], max[i].y - min[i].y);
        }
        for (int i = 0; i < n; i++)
        {
            float x = 0f, y = 0f;
            for (int c = 0; c < i % cols; c++) x += colWidth[c] + padding.x;
            for (int r = 0; r < i / cols; r++) y -= rowHeight[r] + padding.y;
            items[i].localPosition = new Vector3(x - min[i].x, y - max[i].y, items[i].localPosition.z);
        }
    }

    /// <summary>The rectangle the active widgets under t cover, in t's space.</summary>
    private static void Measure(Transform t, out Vector2 min, out Vector2 max)
    {
        min = max = Vector2.zero;
        bool any = false;
        foreach (UIWidget w in t.GetComponentsInChildren<UIWidget>())
        {
            Vector3 c = t.InverseTransformPoint(w.transform.position);
            Vector2 lo = new Vector2(c.x - w.width / 2f, c.y - w.height / 2f), hi = new Vector2(c.x + w.width / 2f, c.y + w.height / 2f);
            min = any ? new Vector2(Mathf.Min(min.x, lo.x), Mathf.Min(min.y, lo.y)) : lo;
            max = any ? new Vector2(Mathf.Max(max.x, hi.x), Mathf.Max(max.y, hi.y)) : hi;
            any = true;
        }
    }
}

/// <summary>Centres the scroll view on the child nearest to its visible centre, when enabled (at the next Update,
/// once the caller has set onCenter), springing the panel there and telling onCenter which child it is.</summary>
[AddComponentMenu("NGUI/Interaction/Center Scroll View on Child")]
public class UICenterOnChild : MonoBehaviour
{
    public delegate void OnCenterCallback(GameObject centeredObject);

    public OnCenterCallback onCenter;
    public float springStrength = 8f;
    private bool mRecenter;

    private void OnEnable() { mRecenter = true; }

    private void Update()
    {
        if (!mRecenter) return;
        mRecenter = false;
        UIPanel panel = GetComponentInParent<UIPanel>();
        if (panel == null) return;
        Transform pt = panel.cachedTransform, space = pt.parent;
        Vector3 centre = space != null ? space.position : Vector3.zero;
        Transform nearest = null;
        foreach (Transform t in transform)
        {
            if (t.gameObject.activeSelf && (nearest == null || (t.position - centre).sqrMagnitude < (nearest.position - centre).sqrMagnitude))
                nearest = t;
        }
        if (nearest == null) return;
        Vector3 offset = space != null ? space.InverseTransformPoint(nearest.position) : nearest.position;
        Vector3 target = pt.localPosition - offset;
        target.z = pt.localPosition.z;
        UIScrollView scrollView = panel.GetComponent<UIScrollView>();
        if (scrollView != null && !scrollView.canMoveHorizontally) target.x = pt.localPosition.x;
        if (scrollView != null && !scrollView.canMoveVertically) target.y = pt.localPosition.y;
        SpringPanel.Begin(panel.cachedGameObject, target, springStrength);
        if (onCenter != null) onCenter(nearest.gameObject);
    }
}
