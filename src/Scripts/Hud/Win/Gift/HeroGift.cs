/*
 * Hero gift variant. It copies the hero's name into Gift1Text before the base Show, so the shared
 * Gift1Text label shows it. It then fills the hero-specific children: a pooled icon under
 * Hero/Root, the name and star children, and the gem price. GiftBuyEvent starts a real-money
 * purchase without showing the window.
 */
using UnityEngine;
using System;

public class HeroGift : Gift
{

	public override Transform Show (GiftData _giftData, System.Action _sucessCallback = null, System.Action _closeCallback = null)
	{

		HeroData heroData = DataManager.GetBaseHeroData (_giftData.Gift1ExtraData);
		// This writes to the GiftData object that was passed in, so later readers of that record
		// also see the hero name.
		_giftData.Gift1Text = heroData.Name;
		Transform gift = base.Show (_giftData, _sucessCallback, _closeCallback);
		for (int i = 0; i < gift.childCount; i++) {
			var o = gift.GetChild (i).gameObject;
			if (o.name.Equals ("Hero")) {
				Transform giftRoot = o.transform.FindChild ("Root");
				// Old icons are cleared before the new one is attached, so repeated Show calls do
				// not stack icons.
				giftRoot.DestroyAllChild ();
				Transform giftShow = PoolManager.Instance.BorrowResource (   heroData.PrefabGiftIconPath).transform;
				giftRoot.AttachChild (giftShow);
			} else if (o.name.Equals ("HeroName")) {
				o.transform.SetChildActive (heroData.PrefabName);
			} else if (o.name.Equals ("Star")) {
				o.transform.SetChildActiveForStar (heroData.DefaultStar);
			}else if (o.name.Equals ("Price")) {
				// A price of 0 or less hides the label, but its text is still set.
				o.SetActive (_giftData.PriceGem > 0);
				o.GetComponent<UILabel>().text = _giftData.PriceGem.ToString();
			}
		}

		return gift;
	}

    public void GiftBuyEvent(GiftData giftData, Action _sucessCallback = null, Action _closeCallback = null)
    {
        sucessCallback = _sucessCallback;
        closeCallback = _closeCallback;
        // Only Type 2 starts a purchase. For other types, the callbacks are stored and nothing
        // else happens.
        if (giftData.Type == 2)
        {
            CollectInfoManager.Click_GiftIAP(new string[1] { giftData.TalkingDataID });
            PGIAPManager.sharedInstance.BuyItemTrigger(giftData.BuyID, this.CallbackBuyGiftSuccess, this.CallbackBuyFailed);
        }
        
    }
}
