/*
 * Shop item behaviour: InitData stores a ShopData row and optional callbacks, RefreshUI draws
 * named child objects from it, and Click buys it by one of three routes chosen by the row's Type.
 * Type 1 goes through the in-app purchase trigger using the BuyData loaded in RefreshUI; type 2
 * and original IDs 4 and 5 are paid locally in gold and gems; original ID 6 is paid from the saved
 * EndlessGold balance. Each successful route ends in GetSuccess, which grants the two gifts and
 * redraws. ShopBoxItemGem formats its text and grants the BuyData gem count instead.
 */
using UnityEngine;
using System;

public class ShopBoxItem : MonoBehaviour
{
    protected ShopData mShopData;
    /// <summary>
    /// Run after a locally paid purchase, then set to null so it fires once.
    /// </summary>
    public Action mBuyCallback;
    /// <summary>
    /// Run when a gold or gem item can't be afforded, before the shop switches tab.
    /// </summary>
    public Action mCloseCallback;
    protected BuyData mBuyData;
    public PriceItem priceItem;

    /// <summary>
    /// 设置数据
    /// </summary>
    /// <param name="shopData"></param>
    public virtual void InitData(ShopData shopData, Action buyCallback = null, Action closeCallback = null)
    {

        mBuyCallback = buyCallback;
        mCloseCallback = closeCallback;
        mShopData = shopData;
        RefreshUI();
    }


    /// <summary>
    /// 刷新界面
    /// </summary>
    public virtual void RefreshUI()
    {
        //首次过期不显示限时
        if(mShopData.Name.Equals("golds5") && GameRunningData.Instance.First_BuyMaxGold)
        {
            mShopData.Gift2Type = -1;
            mShopData.Gift2Amount = 0;
            mShopData.Gift2Text = string.Empty;
        }

        // The price starts from the row's gold, gem and money values; when BuyID > 0 the money
        // part is replaced by the BuyData price.
        priceItem = new PriceItem(mShopData.PriceGold, mShopData.PriceGem, mShopData.Pricemoney);

        if (mShopData.BuyID > 0)
        {
            mBuyData = DataManager.GetBuyDataByID(mShopData.BuyID);
            priceItem.Money = mBuyData.Price;
        }

        // Children are matched by exact name; others are left untouched.
        for (int i = 0; i < transform.childCount; i++)
        {
            GameObject child = transform.GetChild(i).gameObject;

            if (child.name.Equals("Gift1Text"))
            {
                child.GetComponent<UILabel>().text = mShopData.Gift1Text;
            }
            else if (child.name.Equals("Gift2Text"))
            {
                if (mShopData.Gift2Type < 0)
                {
                    child.SetActive(false);
                }
                else
                {
                    child.SetActive(true);
                    child.GetComponent<UILabel>().text = mShopData.Gift2Text;
                }
            }
            else if (child.name.Equals("Root"))
            {
                // Root shows only its child named after the row's Name.
                child.transform.SetChildActive(mShopData.Name);
            }
            else if (child.name.Equals("Price"))
            {
                PriceIconNew priceIcon = child.GetComponent<PriceIconNew>();

                if (priceIcon == null)
                {
                    Debug.LogError("Find no PriceIconNew Script On the ShopBoxItem");

                }
                else
                {
                    child.SetActive(true);
                    priceIcon.UpdatePrice(priceItem);
                }

            }
        }
    }

    /// <summary>
    /// 点击按钮
    /// </summary>
    public void Click()
    {
        AudioManager.PlaySound(AudioManager.Switch1FilePath, 0.1f, 1f);
        // Type 1 is a real-money purchase keyed by mBuyData.Id, so the row needs BuyID > 0 for
        // RefreshUI to have loaded mBuyData.
        if (mShopData.Type == 1)
        {
            PGIAPManager.sharedInstance.BuyItemTrigger(mBuyData.Id,
                new EventResultWithPayItem(CallbackBuyGoldGemSuccess),
                new EventResultWithPayItem(CallbackBuyFailed));

        }
        else if (mShopData.Type == 2 || Util.GetOriginalID(mShopData.Type) == 4 || Util.GetOriginalID(mShopData.Type) == 5)
        {
            // Both currencies are deducted only when Util.CanBuy passes for both amounts.
            if (Util.CanBuy(priceItem.GoldSize, priceItem.GemSize))
            {
                GameRunningData.Instance.GoldSize -= priceItem.GoldSize;
                GameRunningData.Instance.GemSize -= priceItem.GemSize;
                GetSuccess();
                if (mBuyCallback != null)
                {
                    mBuyCallback();
                    mBuyCallback = null;                    
                }
                                
                Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_GOLD_AND_GEM.ToString());
            }
            else
            {
                if (mCloseCallback != null)
                {
                    mCloseCallback();
                }

                // When the player can't afford it, the open shop panel switches to the gold tab
                // (button 1) if the item costs gold, otherwise to the gem tab (button 0);
                // PanelShop must be open for this.
                if (priceItem.GoldSize > 0)
                {
                    ((PanelShopControler)HudManager.Instance.GetOpenHud(HudType.PanelShop).BaseWin).mainTabBtn[1].OnClick();
                }
                else
                {
                    ((PanelShopControler)HudManager.Instance.GetOpenHud(HudType.PanelShop).BaseWin).mainTabBtn[0].OnClick();
                }

            }
            
        }
        else if (Util.GetOriginalID(mShopData.Type) == 6)
        {
            // The balance is a saved pref with default 0; a price of 50 against 120 leaves 70.
            int goldEndless = GameRunningData.LoadData(Pref_Key.EndlessGold.ToString(), 0);
            
            if (priceItem.GoldSize <= goldEndless)
            {
                //这里只扣除试炼币不扣除金币，信息中心会统计扣除金币。所以此处是记录为购买
                GameRunningData.SaveData(Pref_Key.EndlessGold.ToString(), goldEndless - priceItem.GoldSize);
                GetSuccess();
                if (mBuyCallback != null)
                {
                    mBuyCallback();
                    mBuyCallback = null;
                }
                
                Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_GOLD_AND_GEM.ToString());
            }
            else
            {
                ((SimpleDialog)HudManager.Instance.OpenHud(HudType.PanelSimpleDialog).BaseWin).ShowTips("试炼币不足");
            }
            
        }

    }

    /// <summary>
    /// 宝石购买回调
    /// </summary>
    /// <param name="_buyData"></param>
    protected void CallbackBuyGoldGemSuccess(BuyData _buyData)
    {        
        // Gifts are granted only when a BuyData is passed; the currency refresh is broadcast
        // either way.
        if (_buyData != null)
        {
            GetSuccess();
        }

        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_GOLD_AND_GEM.ToString());
        Debug.Log("CallbackBuyGoldGemSuccess:" + _buyData);
    }

    /// <summary>
    /// 请求扣费成功
    /// </summary>
    protected void OnCanBuyItem()
    {
        // The same local-pay steps as Click, as one call: original ID 6 items skip the gold and
        // gem deduction.
        if (Util.GetOriginalID(mShopData.Type) == 6)
        {
            // 试炼币商品不扣除金币和宝石
        }
        else
        {
            GameRunningData.Instance.GoldSize -= priceItem.GoldSize;
            GameRunningData.Instance.GemSize -= priceItem.GemSize;
        }

        GetSuccess();

        if (mBuyCallback != null)
        {
            mBuyCallback();
            mBuyCallback = null;
        }
        
        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_GOLD_AND_GEM.ToString());
    }

    /// <summary>
    /// 获取购买成功
    /// </summary>
    protected virtual void GetSuccess()
    {
        //显示获得，同时增加房间内物品
        Util.GetItem((Item_Type)mShopData.Gift1Type, mShopData.Gift1ExtraData, mShopData.Gift1Amount);
        Util.GetItem((Item_Type)mShopData.Gift2Type, mShopData.Gift2ExtraData, mShopData.Gift2Amount);


        // 处理特殊礼包，限时礼包购买成功
        if (mShopData.Name.Equals("golds5") && !GameRunningData.Instance.First_BuyMaxGold)
        {
            GameRunningData.Instance.First_BuyMaxGold = true;
            GameRunningData.Save();
        }
        // 统一信息收集接口
        if (mShopData.Type == 2)
        {
            CollectInfoManager.Shop_BuyGoldSuccess(mShopData.Name);
        }

        RefreshUI();
    }

    /// <summary>
    /// 领取成功后回调
    /// </summary>
    void BuyCallback()
    {
        // Marks the player as a paying user once and saves; unlike Click, the callback is not
        // cleared here.
        if (!GameRunningData.Instance.UniquePayingUser)
        {
            GameRunningData.Instance.UniquePayingUser = true;
            GameRunningData.Save();
        }

        if (mBuyCallback != null)

        {
            mBuyCallback();
        }
    }

    protected void CallbackBuyFailed(BuyData _item)
    {
        Debug.Log("CallbackBuyFailed:" + _item.ToString());
        // A failed purchase opens the dialog panel with the purchase-failed and try-again texts.
        DialogUIControl dialog = ((DialogUIControl)HudManager.Instance.OpenHud(HudType.PanelDialog).BaseWin);
        dialog.ShowBuyFail(GlobalText.Purchase_Fail, GlobalText.Please_Try_Again);
    }
}



/// <summary>
/// 宝石box按钮
/// </summary>
public class ShopBoxItemGem : ShopBoxItem
{
    /// <summary>
    /// Base drawing runs first, then Gift1Text is replaced by formatting it with the BuyData gem
    /// count, so the row needs BuyID &gt; 0.
    /// </summary>
    public override void RefreshUI()
    {
        base.RefreshUI();

        for (int i = 0; i < transform.childCount; i++)
        {
            GameObject child = transform.GetChild(i).gameObject;

            if (child.name.Equals("Gift1Text"))
            {
                child.GetComponent<UILabel>().text = string.Format(mShopData.Gift1Text, mBuyData.Gem);
            }
        }
    }

    void OnClick()
    {
        // The click buys only when GiftBoxClilider is 1; other values ignore it.
        if (PGIAPManager.sharedInstance.GiftBoxClilider == 1)
        {
            Click();
        }
    }

    protected override void GetSuccess()
    {
        //获得宝石数量
        Util.GetItem((Item_Type)mShopData.Gift1Type, mShopData.Gift1ExtraData, mBuyData.Gem);
        Util.GetItem((Item_Type)mShopData.Gift2Type, mShopData.Gift2ExtraData, mShopData.Gift2Amount);


        // 处理特殊礼包，限时礼包购买成功
        if (mShopData.Name.Equals("golds5") && !GameRunningData.Instance.First_BuyMaxGold)
        {
            GameRunningData.Instance.First_BuyMaxGold = true;
            GameRunningData.Save();
        }
        // 统一信息收集接口
        if (mShopData.Type == 2)
        {
            CollectInfoManager.Shop_BuyGoldSuccess(mShopData.Name);
        }

        RefreshUI();
    }
}
