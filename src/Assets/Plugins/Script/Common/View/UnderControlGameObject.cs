/*
 * Shows or hides Root based on two optional conditions: a required mobile type and a required
 * specific-function flag. Refresh runs on every enable and again when the function-connection
 * message arrives. The listener lives from Awake until OnDestroy.
 */
using UnityEngine;

public class UnderControlGameObject : MonoBehaviour
{
    public GameObject Root;
    public bool Show = true;
    public PGIAPManager.Mobile_Type onlyThisMobileTypeShow = PGIAPManager.Mobile_Type.NONE;
    public QYSpecificFunction onlyThisFuncTrueShow;
    void Awake()
    {
        Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.SPECIFICFUNTION_CONN_SUCCESS.ToString(), Refresh);
    }

    void OnEnable()
    {
        if (Root == null)
            Root = this.gameObject;
        Refresh();
    }

    void OnDestroy()
    {
        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.SPECIFICFUNTION_CONN_SUCCESS.ToString(), Refresh);
    }

    void Refresh()
    {
        // Starts from Show, and any failed condition sets the result to !Show. Two failures give
        // the same single flip, not a double inversion.
        bool root = Show;
        if (onlyThisMobileTypeShow == PGIAPManager.Mobile_Type.NONE)
        {
        }
        else if (onlyThisMobileTypeShow != PGIAPManager.sharedInstance.MobileType)
            root = !Show;
        if (onlyThisFuncTrueShow == QYSpecificFunction.NONE)
        {
        }
        else if(!SpecificFunction.Instance.getSpecificFunction(onlyThisFuncTrueShow))
            root = !Show;
        Root.SetActive(root);
    }
}
