/*
 * Shop window that switches between tab boxes under one root when one of its group buttons is
 * clicked. While enabled it listens on MainButton.OnGroupButtonClick and ignores clicks from other
 * groups. The gem and gold tabs rebuild their box here from ShopDatas rows filtered by type, the
 * VIP tab only shows its box, and the fragment and weapon tabs hand the rebuild to their own
 * controllers. On enable it may also pop up a totem gift dialog unless a guide step is running.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class PanelShopControler : BaseWin
{

    public Transform boxesRoot;

    public Transform gemBox;
    public Transform goldBox;
    public Transform vipBox;
    public Transform fragmentBox;
    public Transform weaponBox;

    public ShopFragmentControler _ShopFragmentControler;
    public ShopWeaponControler _ShopWeaponControler;


    public MainButton[] mainTabBtn;
    /// <summary>
    /// Per-item offsets for the auto grid: x is the step per column and y the step per row,
    /// combined with mcol in RefreshUIGrid.
    /// </summary>
    private Vector2 mItemDeltaPos_Gem = new Vector2(195, 0);
    private Vector2 mItemDeltaPos_Gold = new Vector2(182, -159);
    /// <summary>
    /// Column count of the grid; OnButtonClick sets it before each RefreshUIGrid call, 5 for gems
    /// and 2 for gold.
    /// </summary>
    private int mcol = 1;

    /// <summary>
    /// A click whose index equals this value returns early; -1 matches none of the tab indices
    /// handled in the switch.
    /// </summary>
    private int mLashWitch = -1;

    public override void OnEnable()
    {
        GameUIControler.SetTitle(GlobalText.Shop);
        // Subscribed here and removed in OnDisable, so a hidden panel reacts to no tab clicks.
        MainButton.OnGroupButtonClick += OnButtonClick;

        ShowGift();
    }

    public override void OnDisable()
    {
        MainButton.OnGroupButtonClick -= OnButtonClick;
    }

    /// <summary>
    /// Shows only boxTrans under boxesRoot, then fills it with one pooled prefab for each ShopData
    /// whose Type equals shopType, in table order.
    /// </summary>
    public void RefreshUIGrid(int shopType, Transform boxTrans, Vector2 itemDeltaPos)
    {
        boxesRoot.SetChildActive((boxTrans).name);
        if (shopType == 1)
        {
            // Gem tab only: springs the gem box's parent panel to local position (-4, 0, 0) with
            // strength 8.
            SpringPanel.Begin(gemBox.parent.gameObject, new Vector3(-4, 0, 0), 8);
        }
        List<ShopData> itemsData = new List<ShopData>();
        foreach (ShopData item in DataManager.ShopDatas.Objects)
        {
            if (item.Type == shopType)
            {
                itemsData.Add(item);
            }
        }

        // Existing items are destroyed before new ones are borrowed, so items do not pile up
        // across tab switches.
        boxTrans.DestroyAllChild();
        int i = 0;
        foreach (ShopData item in itemsData)
        {
            Transform itemTrans = PoolManager.Instance.BorrowResource(item.ItemPrefab).transform;
            boxTrans.AttachChild(itemTrans);
            // A row with ItemFixedPos "x,y" is placed at that point and takes no grid slot; i only
            // advances for auto-placed rows.
            if (!String.IsNullOrEmpty(item.ItemFixedPos))
            {
                float[] floatArray = Util.GetFloatArrayFromString(item.ItemFixedPos, ',');
                itemTrans.localPosition = new Vector3(floatArray[0], floatArray[1], 0);
            }
            else
            {
                // Slot i goes to column i % mcol and row i / mcol; for gold, mcol 2 and delta
                // (182, -159) put i = 3 at (182, -159).
                itemTrans.localPosition = new Vector3(itemDeltaPos.x * (i % mcol), itemDeltaPos.y * (i / mcol), 0);
                i++;
            }
            if (item.Type == 2 || Util.GetOriginalID(item.Type) == 4)
            {
                itemTrans.GetComponent<ShopBoxItem>().InitData(item);
            }
            else
            {
                itemTrans.GetComponent<ShopBoxItem>().InitData(item);
            }
        }
    }

	public void OnButtonClick (int Group,int which)
	{
        // The gem, gold, VIP, fragment and weapon tabs are indices 1 to 5; any other index does
        // nothing.
        if (Group != (int)MainButton.MainButton_Type.PanelShopControler) return;
        if (mLashWitch == which) return;


        switch (which)
        {
            case 1:
                mcol = 5;
                RefreshUIGrid(1, gemBox, mItemDeltaPos_Gem);
                break;
            case 2:
                mcol = 2;
                RefreshUIGrid(2, goldBox, mItemDeltaPos_Gold);
                break;
            case 3:
                boxesRoot.SetChildActive(vipBox.name);
                break;
            case 4:
                boxesRoot.SetChildActive(fragmentBox.name);                
                _ShopFragmentControler.RefreshUIGrid();
                break;
            case 5:
                boxesRoot.SetChildActive(weaponBox.name);
                _ShopWeaponControler.RefreshUIGrid();
                break;
        }
    }

    /// <summary>
    /// 打开商店界面显示图腾礼包
    /// </summary>
    private void ShowGift()
    {
        // While a guide step is active, the gift popup is skipped so it does not cover the guide.
        if (HudManager.Instance.GetOpenHud(HudType.PanelGuide) != null && ((GuideUIControler)HudManager.Instance.GetOpenHud(HudType.PanelGuide).BaseWin).currGuide != null)
        {
            return;
        }

        if (PGIAPManager.sharedInstance.ShowOpenGift == 1)
        {
            GiftData totemGift = DataManager.GiftDatas.GetObject((int)GiftType.tuteng_gift);
            // The hero variant of the totem gift replaces the plain one when Util.IsHaveHero is
            // true for its Gift1ExtraData.
            if(Util.IsHaveHero(totemGift.Gift1ExtraData))
            {
                totemGift = DataManager.GiftDatas.GetObject((int)GiftType.tutengHero_gift);                
            }
            GiftControler.Instance.ShowGiftDialog(totemGift);
            CollectInfoManager.PopupGift(totemGift.TalkingDataID);
        }
    }
}
