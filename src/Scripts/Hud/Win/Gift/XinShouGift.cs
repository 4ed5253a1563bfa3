/*
 * Ignores the GiftData it is given and always shows gift 1 from DataManager.GiftDatas. It then
 * swaps the base Ok handler for a direct real-money purchase of gift 1's BuyData and sets Text5 to
 * its price text.
 */
using UnityEngine;

public class XinShouGift : Gift
{

	public override Transform Show (GiftData _giftData = null, System.Action _sucessCallback = null, System.Action _closeCallback = null)
	{
		_giftData = DataManager.GiftDatas.GetObject(1);
		BuyData _xinshoubuyData = DataManager.GetBuyDataByID (_giftData.BuyID);
		Transform gift = base.Show (_giftData, _sucessCallback, _closeCallback);
		for(int i=0;i< gift.childCount;i++){
			var o = gift.GetChild (i).gameObject;
			if (o.name.Equals ("Ok")) {
				// Clearing removes the handler added by the base Show, so a click triggers exactly
				// one purchase.
				o.GetComponent<UIButton> ().onClick.Clear ();
				EventDelegate.Add (o.GetComponent<UIButton> ().onClick, delegate(){
					CollectInfoManager.Click_GiftIAP (new string[1]{_giftData.TalkingDataID});
					PGIAPManager.sharedInstance.BuyItemTrigger (_xinshoubuyData.Id, this.CallbackBuyGiftSuccess, this.CallbackBuyFailed);
				
				});

			}else if(o.name.Equals("Text5")){
				o.GetComponent<UILabel>().text = string.Format(GlobalText.ZhouMoText, _xinshoubuyData.Price.ToString());
			}
		}
		return gift;
	}

	protected override void RefreshUI( GiftData _giftData = null) {
		// Only GetGiftSuccess passes gift data, so the flag is set only after a granted purchase.
		if(_giftData != null){
			GameRunningData.Instance.LuckyGiftIsBuy = true;
		}
		base.RefreshUI (_giftData);
	}
}
