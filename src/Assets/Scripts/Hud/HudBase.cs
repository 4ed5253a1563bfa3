/*
 * Sets up a UI window from the CSV row named by its hud type, then shows and hides it. Init reads
 * the row, sets the NGUI panel's depth and sorting, attaches an optional pooled mask and links the
 * child BaseWin back to this object. Close plays close tweens and starts a one-second countdown,
 * which Update runs down in real time before HideWin destroys or hides the object according to
 * HudDestroyType. Init sets the countdown to -1; without it, the field's default of 0 would make
 * the first Update hide the window.
 */
using UnityEngine;

public class HudBase : MonoBehaviour
{
    public HudType HudType;
    public HudLevelType hudLevelType;
    public bool AddLink = false;
    public HudType LastHud;
    public int Level;
    public HudDestroyType HudDestroyType;
    public GameObject Root;
    public GameObject Mask;
    public HudCsvData hcd;
    private bool _init;
    private float closeTweenTime;
    private BaseWin _baseWin;

    void Awake()
    {
        _init = false;
    }

    public virtual void Init(HudType _hudType, bool editorRefresh = false)
    {
        // Runs only once unless editorRefresh forces the CSV row to be read again. An editor
        // refresh also skips the mask setup below.
        if (_init && !editorRefresh)
            return;
        var panelLevel = GetComponent<UIPanel>();
        _baseWin = Root.GetComponentInChildren<BaseWin>();
        hcd = DataManager.HudCsvDatas.GetObject(_hudType.ToString());
        HudType = _hudType;
        Level = hcd.Level;
        // Enum.Parse throws if the CSV string is not the name of a HudLevelType member.
        hudLevelType = (HudLevelType) System.Enum.Parse(typeof (HudLevelType), hcd.HudLevelType);
        // The CSV level is used as both the depth and the sorting order, and the level type string
        // is used as the sorting layer name.
        panelLevel.depth = hcd.Level;
        panelLevel.sortingOrder = hcd.Level;
        panelLevel.sortingLayerName = hcd.HudLevelType;

        if (!editorRefresh && hcd.HasMask)
        {
            if (Mask == null)
                Mask = PoolManager.Instance.BorrowResource(PoolManager.HudMaskFilePath);
            Root.transform.AttachChild(Mask.transform, false);
            Mask.GetComponent<UI2DSprite>().alpha = hcd.MaskAlpha;
            var windowMask = Mask.GetComponent<UIEventTrigger>();
            // Clearing the list first stops repeated Init calls from adding duplicate CloseOwn
            // handlers.
            windowMask.onPress.Clear();
            if (hcd.MaskClose)
                EventDelegate.Add(windowMask.onPress, new EventDelegate(_baseWin, "CloseOwn"));
        }

        if (_baseWin != null)
        {
            _baseWin.HudBase = this;
            _baseWin.Init();
        }

        _init = true;
        // A negative value means no close countdown is pending.
        closeTweenTime = -1;
    }

    public virtual void Open(bool playAnim)
    {
        // If a close is pending, setting the timer to 0 and calling Update makes 0 - deltaTime
        // fall below 0, so HideWin finishes the old close before the object is activated again.
        if (closeTweenTime >= 0)
        {
            closeTweenTime = 0;
            Update();
        }
        gameObject.SetActive(true);
        if (GetComponent<PlayAllTweenerWhenEnable>() != null && playAnim)
        {
            GetComponent<PlayAllTweenerWhenEnable>().PlayOpenTweens();
        }
    }

    void Update()
    {
        if (closeTweenTime >= 0)
        {
            // When the timer drops below zero, HideWin runs once and the negative value stops
            // further countdown.
            closeTweenTime -= RealTime.deltaTime;
            if (closeTweenTime < 0)
                HideWin();
        }
    }

    public virtual void Close(bool forceStopAnim = false)
    {
        var playAll = GetComponent<PlayAllTweenerWhenEnable>();
        if (playAll != null && playAll.HasCloseTweens())
        {
            var alls = GetComponentsInChildren<PlayAllTweenerWhenEnable>();
            if (alls != null && alls.Length > 0)
            {
                // The wait is a fixed one second, however long the tweens of this object and its
                // children are.
                closeTweenTime = 1;
                foreach (var playAllTweenerWhenEnable in alls)
                {
                    playAllTweenerWhenEnable.PlayCloseTweens();
                }
            }
        }
        else
        {
            HideWin();
        }
    }

    private void HideWin()
    {
        if (GetComponent<PlayAllTweenerWhenEnable>() != null)
        {
            GetComponent<PlayAllTweenerWhenEnable>().StopAllTween();
        }
        // Any other HudDestroyType leaves the object active.
        if (HudDestroyType == HudDestroyType.Destroy)
        {
            Destroy(gameObject);
        }
        else if (HudDestroyType == HudDestroyType.Hide)
        {
            gameObject.SetActive(false);
        }
    }

    public BaseWin BaseWin
    {
        get { return _baseWin; }
    }

    public override bool Equals(object o)
    {
        // Two huds are equal when their HudType matches; no other field is compared.
        if (o is HudBase)
            return (o as HudBase).HudType == HudType;
        return false;
    }

    public override int GetHashCode()
    {
        return base.GetHashCode();
    }
}
