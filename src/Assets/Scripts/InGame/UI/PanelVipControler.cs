/*
 * VIP package panel: on enable it gathers every gift row whose original ID is 8 into a map keyed
 * by Type % 100. A group button click sets currVIPID and redraws the panel from that row and its
 * BuyData. Buying uses gems on iOS and the in-app purchase trigger elsewhere; both success paths
 * extend the saved VIP days, grant the first two gifts and broadcast REFRESH_TOP_VIP, which this
 * panel also listens for to redraw itself. When a battle scene exists, time is frozen while the
 * panel is enabled and restored on disable.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class PanelVipControler : BaseWin
{
    public UILabel vipWeaponText;
    public Transform weaponRoot;
    public Transform weaponStars;
    public UILabel weaponFighting;
    public Transform AttributeRestraint;
    public Transform aloneRoot;
    public List<SimpleItemUI> dailyget;
    public UILabel buttonText;
    public UILabel iosText;
    public MainButton[] buttons;
    /// <summary>
    /// Key into mAllVipData; set by OnButtonClick and also cast to VIPFLAG for the remaining-days
    /// lookup and the save key.
    /// </summary>
    public int currVIPID;

    /// <summary>
    /// Rebuilt on every enable; a later row with the same Type % 100 overwrites an earlier one.
    /// </summary>
    Dictionary<int, GiftData> mAllVipData;
    GiftData mCurVipData;
    BuyData mBuyData;

    /// <summary>
    /// Time scale saved before freezing, put back in OnDisable.
    /// </summary>
    private float beforeTime;
    public override void OnEnable()
    {
        base.OnEnable();
        MainButton.OnGroupButtonClick += OnButtonClick;
        Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.REFRESH_TOP_VIP.ToString(), UpdateData);
        mAllVipData = new Dictionary<int, GiftData>();
        List<GiftData> giftDatas = DataManager.GiftDatas.Objects;

        foreach (GiftData giftData in giftDatas)
        {
            if (Util.GetOriginalID(giftData.Type) == 8)
            {
                // The key is the last two decimal digits of Type, e.g. Type 803 gives 3.
                int index = giftData.Type % 100;
                mAllVipData[index] = giftData;
            }
        }

        if (BattleScene.Instance != null)
        {
            // Only in battle: saves the current scale, then sets it to 0; OnDisable restores it
            // under the same check, so BattleScene.Instance must still exist then.
            beforeTime = TimeManager.GetTimeScale();
            TimeManager.SetTimeScale(0);
        }
    }

    public override void OnDisable()
    {
        base.OnDisable();
        MainButton.OnGroupButtonClick -= OnButtonClick;
        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.REFRESH_TOP_VIP.ToString(), UpdateData);

        if (BattleScene.Instance != null)
        {
            TimeManager.SetTimeScale(beforeTime);
        }
    }

    /// <summary>
    /// Redraws everything from currVIPID: buy and gem prices, the aloneRoot child for this VIP key,
    /// a weapon preview when gift 1 is a weapon, the named labels and the daily reward slots.
    /// </summary>
    public void UpdateData()
    {

        if (!mAllVipData.TryGetValue(currVIPID, out mCurVipData))
        {
            Debug.Log("Can't find vip data in Gift.csv:vipId=" + currVIPID);
        }

        mBuyData = DataManager.GetBuyDataByID(mCurVipData.BuyID);
        // The buy button text is the BuyData price followed by a currency and buy suffix.
        buttonText.text = mBuyData.Price + "元购买";
        iosText.text = mCurVipData.PriceGem.ToString();
        // Shows only the aloneRoot child named by the two-digit key, e.g. "3".
        aloneRoot.SetChildActive((mCurVipData.Type % 100).ToString());

        // The preview is drawn only when gift 1 is of type Weapon or VipWeaponOwn.
        if (mCurVipData.Gift1Type == (int)Item_Type.Weapon || mCurVipData.Gift1Type == (int)Item_Type.VipWeaponOwn)
        {
            WeaponData vipWeaponData = DataManager.GetBaseWeaponData(mCurVipData.Gift1ExtraData);
            if (vipWeaponData != null && !string.IsNullOrEmpty(vipWeaponData.IconPrefab))
            {
                GameObject iconObj = PoolManager.Instance.BorrowResource(vipWeaponData.IconPrefab);
                Transform iconTrans = iconObj.transform;
                // The previous preview is cleared before the pooled icon is attached, and its
                // transform is reset so leftover pose and scale from the pool do not carry over.
                weaponRoot.DestroyAllChild();
                weaponRoot.AttachChild(iconTrans);
                iconTrans.localPosition = Vector3.zero;
                iconTrans.localRotation = Quaternion.identity;
                iconTrans.localEulerAngles = Vector3.zero;
                iconTrans.localScale = Vector3.one;
                iconTrans.GetComponent<Weapon>().updateUI(vipWeaponData);

                // 特殊处理，增大RGB深度，防止与流光特效冲突
                UI2DSprite[] spriteList = iconTrans.GetComponentsInChildren<UI2DSprite>();
                foreach (UI2DSprite sprite in spriteList)
                {
                    // Raising every sprite depth by 5 keeps the weapon art above the flowing-light
                    // effect.
                    sprite.depth += 5;
                }
                iconObj.SetActive(true);
                //显示武器星级
                weaponStars.SetChildActiveForStar(vipWeaponData.DefaultStar);

                //显示武器战力
                weaponFighting.text = WeaponControler.Instance.GetOwnMaxWeaponOtherData(vipWeaponData.Id).DisplayOverall.ToString();
                //显示克制武器属性
                AttributeRestraint.SetChildActive(vipWeaponData.AttackType.ToString());
            }
        }

        // Children are matched by exact GameObject name; children with other names are left as
        // they are.
        for (int i = 0; i < transform.childCount; i++)
        {
            GameObject child = transform.GetChild(i).gameObject;

            if (child.name.Equals("Text1"))
            {
                child.GetComponent<UILabel>().text = mCurVipData.Text1;
            }
            else if (child.name.Equals("Text2"))
            {
                child.GetComponent<UILabel>().text = mCurVipData.Text2;
            }
            else if (child.name.Equals("Text3"))
            {
                child.GetComponent<UILabel>().text = mCurVipData.Text3;
            }
            else if (child.name.Equals("Text4"))
            {
                child.GetComponent<UILabel>().text = mCurVipData.Text4;
            }
            else if (child.name.Equals("Price1"))
            {
                // Price1 is hidden on iOS, where the gem price is shown instead.
                child.SetActive(PGIAPManager.sharedInstance.MobileType != PGIAPManager.Mobile_Type.IOS);
                child.GetComponent<UILabel>().text = mBuyData.Price + "元";
            }
            else if (child.name.Equals("Price2"))
            {
                // Price2 shows twice the buy price, e.g. 30 becomes 60.
                child.GetComponent<UILabel>().text = mBuyData.Price * 2 + "元";
            }
            else if (child.name.Equals("XQ"))
            {
                // XQ is shown only while days of this VIP level remain.
                child.SetActive(VipControler.Instance.GetVIPLeft((VIPFLAG)currVIPID) > 0);
            }

            else if (child.name.Equals("Btn_Buy"))
            {
                if (PGIAPManager.sharedInstance.MobileType == PGIAPManager.Mobile_Type.IOS)
                {
                    // Shows only the Ios or Android child of the button's Price node, matching the
                    // payment route used by OnBuyClick.
                    child.transform.Find("Price").SetChildActive("Ios");
                }
                else
                {
                    child.transform.Find("Price").SetChildActive("Android");
                }
            }

            // Gift5Text holds three ';'-separated lists (types, amounts, extra data), each
            // ','-separated and read by index j; "1,2;100,5;0,7" gives slot 0 type 1, amount 100,
            // extra 0. Each list needs at least dailyget.Count entries.
            string[] array = Util.GetStringArrayFromString(mCurVipData.Gift5Text, ';');

            int[] type = Util.GetIntArrayFromString(array[0], ',');
            int[] amount = Util.GetIntArrayFromString(array[1], ',');
            int[] data = Util.GetIntArrayFromString(array[2], ',');

            for (int j = 0; j < dailyget.Count; j++)
            {
                SimpleItemUI itemUI = dailyget[j];
                SlotData slotData = new SlotData();
                slotData.Type = type[j];
                slotData.Amount = amount[j];
                slotData.ExtraData = data[j];
                itemUI.Init(slotData);
            }
        }
    }


    //vip商店界面右侧图标点击
    public void OnButtonClick(int Group, int which)
    {
        // Only its own group is handled; a repeat click on the same button redraws again.
        if (Group != (int)MainButton.MainButton_Type.PanelVipControler) return;

        currVIPID = which;
        UpdateData();
    }

    //IOS：宝石购买
    //android：应用内支付
    public void OnBuyClick()
    {
        if (PGIAPManager.sharedInstance.MobileType == PGIAPManager.Mobile_Type.IOS)
        {
            // When the player lacks the gem price, the buy-gems dialog opens and nothing is
            // charged.
            if (!Util.CanBuy(0, mCurVipData.PriceGem))
            {
                DialogUIControl.ShowBuyGemsDialog(true, 0, mCurVipData.PriceGem);
            }
            else
            {
                // Gems are deducted first, then the success callback runs directly with no
                // BuyData.
                GameRunningData.Instance.GemSize -= mCurVipData.PriceGem;
                CallbackBuyVIPSuccess(null);
                Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_GOLD_AND_GEM.ToString());
            }

        }
        else
        {
            // Elsewhere the purchase result arrives later through one of the two callbacks.
            PGIAPManager.sharedInstance.BuyItemTrigger(mCurVipData.BuyID,
                new EventResultWithPayItem(CallbackBuyVIPSuccess), new EventResultWithPayItem(CallbackBuyVIPFailed));
        }
    }

    private void CallbackBuyVIPSuccess(BuyData _item)
    {
        int leftVIPDays = VipControler.Instance.GetVIPLeft((VIPFLAG)currVIPID);
        // Bought days add to the remaining ones: 5 days left plus a Gift4Amount of 30 saves 35.
        int totalVIPDays = leftVIPDays + mCurVipData.Gift4Amount;
        GameRunningData.SaveData(VipControler.Instance.GetSaveKey((VIPFLAG)currVIPID), totalVIPDays);
        GameRunningData.SaveData(Pref_Key.HasVIP.ToString(), true);
        ((SimpleDialog)HudManager.Instance.OpenHud(HudType.PanelSimpleDialog).BaseWin).ShowTips(String.Format(GlobalText.BuyVIPSuccess, mCurVipData.Name));
        Util.GetItem((Item_Type)mCurVipData.Gift1Type, mCurVipData.Gift1ExtraData, mCurVipData.Gift1Amount);
        Util.GetItem((Item_Type)mCurVipData.Gift2Type, mCurVipData.Gift2ExtraData, mCurVipData.Gift2Amount);
        AudioManager.PlaySound(AudioManager.GainGoodFilePath, 0.1f, 1f);
        UpdateData();

        // This broadcast also reaches this panel's own listener, so UpdateData runs once more.
        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_TOP_VIP.ToString());

        //在战斗场景中购买时购买成功关闭当前界面
        if (BattleScene.Instance != null)
        {
            // In battle the panel closes after a purchase, and OnDisable then restores the time
            // scale.
            CloseOwn();
        }
    }

    private void CallbackBuyVIPFailed(BuyData _item)
    {
        ((DialogUIControl)HudManager.Instance.OpenHud(HudType.PanelDialog).BaseWin).ShowBuyFail(GlobalText.Purchase_Fail, GlobalText.Please_Try_Again);
    }
}
