/*
 * Radio-style buttons that share a parent transform. Activating one deactivates all MainButton
 * siblings found under that parent, swaps the alpha of its active and inactive widgets, and raises
 * the static OnGroupButtonClick event with Group and ButtonID.
 */
using UnityEngine;

public class MainButton : MonoBehaviour
{
    /// <summary>
    /// 已经开启的，按钮ID
    /// </summary>
    public int ButtonID;

    public UIWidget activeSprite;
    
    /// <summary>
    /// 没有开启时显示的图片
    /// </summary>
    public UIWidget UNactiveSprite;

    public bool startsActive = false;
    /// <summary>
    /// Current visual state, which Set changes only when it differs from the requested state.
    /// </summary>
    public bool mIsActive = false;
    public int Group;

    /// <summary>
    /// Set by Start or OnClick, so Start's setup runs at most once and is skipped after an earlier
    /// click.
    /// </summary>
    private bool initFlag = false;
    public enum MainButton_Type
    {
        PanelHeroInfoControler = 2,
        PanelWeaponInfoControler = 3,
        QuestTJLUIControler = 4,
        PanelShopControler = 5,
        PanelVipControler = 6,
        DailyAwardsUIControler = 7,
        MapUIControler = 8,
        PanelHeroWeaponChangeControler = 9,
        MapTJLUIControler = 10,
        GiftUIControler = 11,
        PanelWeaponInheritControler = 12,
        PanelWeaponSelControler = 13,
    }

    public delegate void EventGroupButton(int Group, int ID);
    public static event EventGroupButton OnGroupButtonClick;
    public virtual void Start()
    {
        if (!initFlag)
        {
            // Setting mIsActive to the opposite of startsActive makes the change check in Set
            // pass, so the widgets are always refreshed once.
            mIsActive = !startsActive;
            Set(startsActive);
            if(mIsActive)
            {
                // Only a button that starts active announces itself.
                OnGroupButtonClick(Group, ButtonID);
            }
            initFlag = true;            
        }
    }
    public virtual void OnClick()
    {      
        initFlag = true;
        Set(true);
        OnGroupButtonClick(Group, ButtonID);
    }

    void Set(bool state)
    {
        if (mIsActive != state)
        {
            if (state == true)
            {
                // The scan uses the parent transform, not the Group value. The recursive
                // Set(false) on siblings never recurses further because it does not take this
                // branch.
                MainButton[] btns = transform.parent.GetComponentsInChildren<MainButton>();
                foreach (MainButton go in btns)
                {
                    if (go != this)
                        go.Set(false);
                }
            }
            mIsActive = state;
            if(activeSprite!=null)
                activeSprite.alpha = mIsActive ? 1 : 0;
            if (UNactiveSprite != null)
                UNactiveSprite.alpha = mIsActive ? 0 : 1;
        }
    }
}
