// One page of the activity centre: shows the activity's picture; a click answers as the activity's page would, with
// its Url on WEBVIEW_CALLBACK. The last page, which is not the server's, answers nothing.
using UnityEngine;

public class ActiveCenterItem : MonoBehaviour
{
    ActiveCenterBean bean;

    public void InitData(ActiveCenterBean bean)
    {
        this.bean = bean;
        GetComponentInChildren<UI2DSprite>().sprite2D = Resources.Load<Sprite>(bean.SpriteName);
    }

    public void OnClick()
    {
        if (bean != null)
            Broadcast.BroadcastMsg.Instance.Broadcast<string>(MSG_HUD.WEBVIEW_CALLBACK.ToString(), bean.Url);
    }

    /// <summary>Springs the scroll view the pages are in until this page is in its centre.</summary>
    public void ScrallToThis()
    {
        UICenterOnChild center = transform.parent.GetComponent<UICenterOnChild>();
        UIPanel panel = center.GetComponentInParent<UIPanel>();
        Transform pt = panel.cachedTransform;
        Vector3 target = pt.localPosition - pt.parent.InverseTransformPoint(transform.position);
        target.y = pt.localPosition.y;
        target.z = pt.localPosition.z;
        SpringPanel.Begin(panel.cachedGameObject, target, center.springStrength);
    }
}
