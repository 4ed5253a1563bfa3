/*
 * Fills the endless shop grid with rows chosen by login day. It keeps the endless gold label
 * current through the gold refresh broadcast, which is registered in OnEnable and released in
 * OnDisable.
 */
using System;
using System.Collections.Generic;
using Broadcast;
using LitJson;
using UnityEngine;

public class EndlessShopControler : BaseWin
{
    public Transform boxTrans;
    public UILabel mEndlessGold;

    public int startShopType;//起始类型

    private int mcol = 2;//列数

    private Vector2 mItemDeltaPos_Fragment = new Vector2(278, -160);

    private string ItemPrefab = "Prefab/UI/BuyBox_Weapon";

    public override void OnEnable()
    {
        base.OnEnable();
        BroadcastMsg.Instance.AddListener(MSG_HUD.REFRESH_GOLD_AND_GEM.ToString(), RefreshGoldAndGem);
        RefreshUIGrid();
        // RefreshUIGrid has already started a spring toward y -15; this later call retargets the
        // same panel to y -57.
        SpringPanel.Begin(boxTrans.parent.gameObject, new Vector3(0, -57, 0), 8f);
    }

    public override void OnDisable()
    {
        base.OnDisable();
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.REFRESH_GOLD_AND_GEM.ToString(), RefreshGoldAndGem);
    }

    private void RefreshGoldAndGem()
    {
        mEndlessGold.text = GameRunningData.LoadData(Pref_Key.EndlessGold.ToString(), 0).ToString();
    }

    public void RefreshUIGrid()
    {
        RefreshGoldAndGem();

        int loginDay = GameRunningData.LoadData(Pref_Key.LoginDay.ToString(), 1);
        // Folds the login day into 1..7: day 9 gives (8 % 7) + 1 = 2, and day 7 stays 7.
        loginDay = (loginDay - 1) % 7 + 1;

        List<ShopData> shopDatas = new List<ShopData>();
        foreach (ShopData sd in DataManager.ShopDatas.Objects)
        {
            // Rows match when Type equals startShopType plus that day, e.g. 100 + 2 = 102.
            if (sd.Type == loginDay + startShopType)
            {
                shopDatas.Add(sd);
            }
        }
        // When no row exists for the day, rows whose Type equals startShopType itself are used
        // instead.
        if (shopDatas.Count == 0)
        {
            int afterType = startShopType;
            foreach (ShopData sd in DataManager.ShopDatas.Objects)
            {
                if (sd.Type == afterType)
                {
                    shopDatas.Add(sd);
                }
            }
        }
        SpringPanel.Begin(boxTrans.parent.gameObject, new Vector3(0, -15, 0), 8f);
        // Old items are cleared first so that repeated refreshes do not stack entries.
        boxTrans.DestroyAllChild();
        int index = 0;
        foreach (ShopData sd in shopDatas)
        {
            Transform go = PoolManager.Instance.BorrowResource(ItemPrefab).transform;
            boxTrans.AttachChild(go);
            // Two-column layout: index 3 lands at (278 * 1, -160 * 1) = (278, -160).
            go.localPosition = new Vector3(mItemDeltaPos_Fragment.x * (index % mcol), mItemDeltaPos_Fragment.y * (index / mcol), 0);
            index++;
            go.GetComponent<ShopBoxItem>().InitData(sd, null);
        }
    }
}
