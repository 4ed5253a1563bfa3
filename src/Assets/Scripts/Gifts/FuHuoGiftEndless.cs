/*
 * Endless-mode revive gift that turns the gem price into a buyable item through
 * Util.GetBuyDataByGem and buys it directly with PGIAPManager. On success it grants that item's
 * gems and gold, then calls OnCanBuyGift; on failure it closes the dialog.
 */
using UnityEngine;

public class FuHuoGiftEndless : FuHuoGift {
    public override Transform Show(GiftData _giftData, System.Action _sucessCallback, System.Action _closeCallback) {
        // Set before base.Show so the inherited text and caption already use the item's real-money
        // price.
        buydata = Util.GetBuyDataByGem(_giftData.PriceGem);

        Transform _giftObj = base.Show(_giftData, _sucessCallback, _closeCallback);
        buydata = Util.GetBuyDataByGem(_giftData.PriceGem);
        for (int i = 0; i < _giftObj.childCount; i++) {
            GameObject go = _giftObj.GetChild(i).gameObject;
            if (go.name.Equals("Text1") && _giftData.Text1.Contains("{0}")) {
                // Text1 is replaced by a template filled with the gem cost, the item price and the
                // item's gem count.
                string _content = string.Format("马上过关了，复活需{0}水晶，是否花费{1}元购买{2}水晶，复活后", _giftData.PriceGem, buydata.Price, buydata.Gem);
                go.GetComponent<UILabel>().text = _content;
            }
            else if (go.name.Equals("Ok")) {
                var click = go.GetComponent<UIButton>().onClick;
                // Clearing removes the base handlers, so a click only logs and starts this
                // purchase.
                click.Clear();

                string boxText = GlobalText.LijiGouMai;
                string priceText = null;

                priceText = string.Format(GlobalText.BuyPrice, buydata.Price);

                EventDelegate.Add(click, delegate {
                    CollectInfoManager.Click_GiftIAP(_giftData.TalkingDataID);
                    PGIAPManager.sharedInstance.BuyItemTrigger(buydata.Id, new EventResultWithPayItem(CallbackBuyGiftSuccess), new EventResultWithPayItem(CallbackBuyFailed));
                });

                if (go.GetComponent<IOSBuyButton>() != null) {
                    go.GetComponent<IOSBuyButton>().Show(priceText, boxText);
                }
            }
        }

        return _giftObj;
    }

    protected override void CallbackBuyGiftSuccess (BuyData _item) {
        BuyData buyData = DataManager.GetBuyDataByID(_item.Id);
        // OnCanBuyGift still runs when no buy row matches the item id; only the grant is skipped.
        if (buyData != null) {
            Util.GetItem(Item_Type.Gem, 0, buyData.Gem, true, HudType.None);
            Util.GetItem(Item_Type.Gold, 0, buyData.Gold, true, HudType.None);
        }

        OnCanBuyGift(_giftData);
    }
    protected override void CallbackBuyFailed (BuyData _item) {
        CloseOwn();
    }
}
