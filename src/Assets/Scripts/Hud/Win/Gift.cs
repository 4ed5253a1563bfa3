/*
 * Shows a gift offer by filling this window's direct children from a GiftData record, matched by
 * child name, and wiring the Ok button to either a real-money purchase or a gem payment. Show is
 * the entry point. It clears the old callbacks, looks up BuyData when BuyID is positive, then
 * walks the children once. Purchase results come back through CallbackBuyGiftSuccess,
 * CallbackBuyGoldGemSuccess or CallbackBuyFailed. On success the window closes, GetGiftSuccess
 * grants the items, and then the success callback runs. When dialogFlag is true, Show pauses
 * battle time and lifts the panel above an open dialog.
 */
using UnityEngine;
using System;

public class Gift : BaseWin
{

	public GiftData _giftData;
	public BuyData buydata;
	/// <summary>
	/// When false, Show skips InitUI and the open sound, and CloseOwn does not call the base close.
	/// GiftUIControler sets it to false after each Show it makes for an embedded tab.
	/// </summary>
	public bool dialogFlag = true;
	 protected Action closeCallback ;
	protected Action sucessCallback;
    //买完buy后点击按钮回调
    protected Action buyCallback;

    /// <summary>
    /// Time scale captured by InitUI just before it sets the scale to 0, so that CloseOwn can put
    /// it back.
    /// </summary>
    float beforeTime = 0 ;

    /// <summary>
    /// Pauses only while a battle scene exists. The depth step runs only when a dialog panel is
    /// open, so that the gift draws above it.
    /// </summary>
    void InitUI() {
        if(BattleScene.Instance != null)
        {
            beforeTime = TimeManager.GetTimeScale();
            TimeManager.SetTimeScale(0);
        }
        

        if (HudManager.Instance.GetOpenHud(HudType.PanelDialog) != null)
        {
            if (DialogUIControl.currMaxDepth < 600)
            {
                DialogUIControl.currMaxDepth = 600;
            }
            // currMaxDepth is first raised to at least 600 and then incremented, so the gift panel
            // always takes a fresh top depth. For example, 450 becomes 601 and 700 becomes 701.
            // Level, depth and sortingOrder all share that value.
            DialogUIControl.currMaxDepth += 1;
            HudBase.Level = DialogUIControl.currMaxDepth;
            HudBase.GetComponent<UIPanel>().depth = DialogUIControl.currMaxDepth;
            HudBase.GetComponent<UIPanel>().sortingOrder = DialogUIControl.currMaxDepth;
            HudBase.GetComponent<UIPanel>().sortingLayerName = "DialogUI";
        }
    }

    public virtual Transform Show(GiftData _giftData = null, Action _sucessCallback = null, Action _closeCallback = null) {

		if (dialogFlag)
		{
            InitUI();
            AudioManager.PlaySound(AudioManager.Switch1FilePath, 0.1f, 1f);
		}
		// Every field is reset before the new values are stored, so a callback from a previous
		// Show can never fire for this gift. buyCallback is only set later, by a click.
		buydata = null;
		sucessCallback  = null;
		closeCallback = null ;
        buyCallback = null;


        sucessCallback  = _sucessCallback;
		closeCallback = _closeCallback ;
		this._giftData = _giftData;

        

        // A BuyID of 0 or less leaves buydata null, which sends the Ok button down the gem-payment
        // path.
        if (_giftData.BuyID > 0) {
			buydata = DataManager.GetBuyDataByID (_giftData.BuyID);
		}


		// Only direct children are checked, and each child matches at most one name. Children with
		// other names keep their prefab state.
		for (int i = 0; i < transform.childCount; i++) {
			GameObject o = transform.GetChild (i).gameObject;
			if (o.name.Equals ("Title")) {
				o.transform.SetChildActive (_giftData.Id.ToString ());
			} else 
			if (o.name.Equals ("Gift1Text")) {
				o.GetComponent<UILabel> ().text = _giftData.Gift1Text;
			} else 
			if (o.name.Equals ("Gift2Text")) {
				o.GetComponent<UILabel> ().text = _giftData.Gift2Text;
			} else 
			if (o.name.Equals ("Gift3Text")) {
				o.GetComponent<UILabel> ().text = _giftData.Gift3Text;
			} else  
			if (o.name.Equals ("Gift4Text")) {
				o.GetComponent<UILabel> ().text = _giftData.Gift4Text;
			} else  
			if (o.name.Equals ("Gift5Text")) {
				o.GetComponent<UILabel> ().text =  _giftData.Gift5Text;
			} else if (o.name.Equals ("Text1")) {
				// An empty Text1 turns the label 90 degrees about X so it is seen edge-on, hiding
				// it without deactivating the object.
				if(string.IsNullOrEmpty(_giftData.Text1.ToString())){
					o.transform.localEulerAngles = new Vector3 (90, 0, 0);
				}else {
					o.transform.localEulerAngles = Vector3.zero;
					o.GetComponent<UILabel> (). text = _giftData.Text1.ToString();
				}
			} else 
			if (o.name.Equals ("Text2")) {
				o.GetComponent<UILabel> ().text = _giftData.Text2.ToString ();
			} else 
			if (o.name.Equals ("Text3")) {
				o.GetComponent<UILabel> ().text = _giftData.Text3.ToString ();
			} else 
			if (o.name.Equals ("Text4")) {
				o.GetComponent<UILabel> ().text = _giftData.Text4.ToString ();
			} else 
			if (o.name.Equals ("Text5")) { 
				// Without buydata, Text5 keeps whatever text the prefab had.
				if (buydata != null) {
					o.GetComponent<UILabel> ().text = string.Format (GlobalText.GiftRealPrice, buydata.Price); ;
				}
			} else     
			if (o.name.Equals ("TextGiftBuyTips")) {
                if (buydata != null) {
					o.GetComponent<UILabel> ().text = string.Format (GlobalText.GiftBuyTips, buydata.Name, buydata.Price);
				} else {
					o.GetComponent<UILabel> ().text = string.Empty;
				}
               
			}else 

			if (o.name.Equals ("Fighting")) {
				// Only gift slots 1 and 2 count, and only when they are weapons or characters;
				// other types add 0. For example, a weapon at 1200 plus a character at 800 shows
				// "2000".
				int Overall = 0;
				if (_giftData.Gift1Type == (int)Item_Type.Weapon) {
					Overall += WeaponControler.Instance.GetCurDisplayFinalOveall (_giftData.Gift1ExtraData, true);
				} else if (_giftData.Gift1Type == (int)Item_Type.Character) {
					Overall += HeroControler.Instance.GetCurFinalOverall (DataManager.GetBaseHeroData (_giftData.Gift1ExtraData));
				}

				if (_giftData.Gift2Type == (int)Item_Type.Weapon) {
					Overall += WeaponControler.Instance.GetCurDisplayFinalOveall (_giftData.Gift2ExtraData, true);
				} else if (_giftData.Gift2Type ==(int)Item_Type.Character) {
					Overall += HeroControler.Instance.GetCurFinalOverall (DataManager.GetBaseHeroData (_giftData.Gift2ExtraData));
				}
				o.GetComponent<UILabel> ().text = Overall .ToString ();

			} else 
			if (o.name.Equals ("GemPrice")) {
				o.GetComponent<UILabel> ().text = _giftData.PriceGem.ToString ();
			} else 
			if (o.name.Equals ("Tips")) {
				if (GameRunningData.Instance.GemSize >= _giftData.PriceGem) {
					o.GetComponent<UILabel> ().text = string.Empty;


				} else {
					// When gems are short, the label shows the gem pack that Util.GetBuyDataByGem
					// picks for this price.
					BuyData _tempData = Util.GetBuyDataByGem (_giftData.PriceGem);
					o.GetComponent<UILabel> ().text = string.Format(GlobalText.Not_Enough_Gems,_tempData.Price ,_tempData.Gem);//钻石不足
					o.GetComponent<UILabel> ().color = GlobalText.TipColor;
					
				}
			} else 
			if (o.name.Equals ("CloseButton")) { 
				//ios 特殊要求改为文本
				IOSBuyButton btn = o.GetComponent<IOSBuyButton> ();
				if (btn != null) {
					btn.Show (string.Empty, string.Empty);
				}

			} else 
			if (o.name.Equals ("Ok")) {
				// Show can run many times on the same window, so old handlers are cleared first.
				// Without this, one click would trigger several purchases.
				o.GetComponent<UIButton> ().onClick.Clear ();
				
				string btnText = GlobalText.LijiGouMai; //立即购买
				string textTip = null;
				//for ios buy button  用于ios新商店特殊处理按钮
				if (buydata != null) {
					// Real-money gifts get a price tip. On the gem path, textTip stays null.
					textTip = string.Format(GlobalText.BuyPrice,  buydata.Price);
					EventDelegate.Add (o.GetComponent<UIButton> ().onClick, delegate(){
						CollectInfoManager.Click_GiftIAP (new string[1]{_giftData.TalkingDataID});
						PGIAPManager.sharedInstance.BuyItemTrigger (_giftData.BuyID, CallbackBuyGiftSuccess, CallbackBuyFailed);
					
						
					});
				}else{
					// The label reflects the gem count at show time only. The click handler checks
					// again with Util.CanBuy when clicked.
					if (GameRunningData.Instance.GemSize >= _giftData.PriceGem) { //钻石足,点击直接领取
						btnText = GlobalText.LijiLingqu; //立即领取
					}
					EventDelegate.Add (o.GetComponent<UIButton> ().onClick, delegate() {
						CollectInfoManager.Click_GiftIAP (new string[1]{_giftData.TalkingDataID});
						// If the player can pay in gems, the gift is paid at once. On iOS the gem
						// shop opens. Otherwise a gem pack is bought and buyCallback is stored, so
						// CallbackBuyGoldGemSuccess finishes the gift after crediting the gems.
						if(Util.CanBuy((int)Item_Type.Gem, _giftData.PriceGem))//满足条件
						{
							OnCanBuyGift(_giftData);
						}
						else if(PGIAPManager.sharedInstance.MobileType == PGIAPManager.Mobile_Type.IOS )
						{
							if(GameUIControler.m_pIns != null){
								GameUIControler.m_pIns.InvokeOpenShopGem();
							}

						}

						else{
							buyCallback = delegate(){
								OnCanBuyGift(_giftData);
							};
							BuyData giftBuydata = Util.GetBuyDataByGem(_giftData.PriceGem);
							PGIAPManager.sharedInstance.BuyItemTrigger(giftBuydata.Id, CallbackBuyGoldGemSuccess, CallbackBuyFailed);
						}
							
					}); 
				}

				// for .ios btn
				if(o.GetComponent<IOSBuyButton>() != null)
				{
					o.GetComponent<IOSBuyButton>().Show(textTip,btnText);
				}
				
			}


		}



		return transform;
	}

	/// <summary>
	/// Restores the saved time scale whenever a battle scene exists, whatever dialogFlag is.
	/// closeCallback is cleared before it is invoked, so a nested close cannot run it twice.
	/// </summary>
	public override void CloseOwn ()
	{


		if(BattleScene.Instance != null	){
			TimeManager.SetTimeScale(beforeTime);
		}

		if(closeCallback != null ){
			var temp = closeCallback;
			closeCallback = null;
			temp.Invoke();
		}
		if (dialogFlag)
		{
			base.CloseOwn ();
		}
	}

	/// <summary>
	/// Checks again that the player can pay, then deducts the gems. closeCallback is cleared so
	/// that closing after a purchase is not reported as a plain close. The order is close, grant,
	/// then the success callback, which runs once.
	/// </summary>
	protected void  OnCanBuyGift(GiftData _giftData){
		if(Util.CanBuy((int)Item_Type.Gem, _giftData.PriceGem))//满足条件
		{
			GameRunningData.Instance.GemSize -= _giftData.PriceGem;
			closeCallback = null; 
			CloseOwn ();
			GetGiftSuccess (_giftData);
			if (sucessCallback != null) {
				sucessCallback ();
				sucessCallback = null;
				
			}

		}


	}
	/// <summary>
	/// Slots 1 and 2 pass their extra data, and slots 3 to 5 pass 0. RefreshUI receives the gift,
	/// and XinShouGift uses that non-null argument.
	/// </summary>
	protected void GetGiftSuccess (GiftData _giftData) {
		CollectInfoManager.Finish_GiftIAP(new string[1]{_giftData.TalkingDataID});
		Util.GetItem ((Item_Type)_giftData.Gift1Type, _giftData.Gift1ExtraData, _giftData.Gift1Amount);
		Util.GetItem ((Item_Type)_giftData.Gift2Type, _giftData.Gift2ExtraData, _giftData.Gift2Amount);
		Util.GetItem ((Item_Type)_giftData.Gift3Type, 0, _giftData.Gift3Amount);
		Util.GetItem ((Item_Type)_giftData.Gift4Type, 0, _giftData.Gift4Amount);
		Util.GetItem ((Item_Type)_giftData.Gift5Type, 0, _giftData.Gift5Amount);
		RefreshUI (_giftData);
	}

    /// <summary>
    /// Three fixed buy IDs map to fixed gift entries and set their purchase flags. Any other ID
    /// takes the first gift whose BuyID matches. With no match it returns, leaving the window open
    /// and the callbacks untouched.
    /// </summary>
    protected virtual void CallbackBuyGiftSuccess (BuyData _item) {
		GiftData giftData = null;
		if (_item.Id == 12) {
			giftData =  DataManager.GiftDatas.GetObject(1);
			GameRunningData.Instance.LuckyGiftIsBuy = true;
		}else if(_item.Id == 10){
			GameRunningData.Instance.FuHuoGiftIsBuy = true;
			giftData = DataManager.GiftDatas.GetObject(4);
		}else if(_item.Id == 14){
			GameRunningData.Instance.ShouChongGiftIsBuy = true;
			giftData =  DataManager.GiftDatas.GetObject(5);
		}else {
			//其他礼包购买
			foreach (GiftData gd in DataManager.GiftDatas.Objects) {
				if(_item.Id == gd.BuyID )
				{
					giftData = gd;
					break;
				}
			}
		}
		if(giftData == null)
			return;
		
		closeCallback = null ;
		CloseOwn ();
		GetGiftSuccess (giftData );    
		if (sucessCallback != null) {
			sucessCallback ();
			sucessCallback = null;

		}



	}


    /// <summary>
    /// 回调只限于充值钻石和金币的回调，其他回调处理不一样
    /// </summary>
    /// <param name="_buyData"></param>
    protected void CallbackBuyGoldGemSuccess(BuyData _buyData) {
        // Credits the pack's gems and gold, then either runs the pending buyCallback once or, when
        // none is pending, refreshes the display.
        if (_buyData != null)
        {
            Util.GetItem(Item_Type.Gem, 0, _buyData.Gem);
            Util.GetItem(Item_Type.Gold, 0, _buyData.Gold);
        }
        //如果回调不解决，需要刷新界面
        if (buyCallback != null) {
            buyCallback();
            buyCallback = null;
        } else {
            RefreshUI();
        }
        Debug.Log("CallbackBuyGoldGemSuccess:" + _buyData.ToString());

    }

	/// <summary>
	/// Opens the dialog panel with a failure message. The gift window and its callbacks stay as
	/// they were, so the player can retry.
	/// </summary>
	protected virtual void CallbackBuyFailed (BuyData _item) {
		Debug.Log ("CallbackBuyFailed:" + _item.ToString());
		(HudManager.Instance.OpenHud (HudType.PanelDialog).BaseWin as DialogUIControl).ShowBuyFail (GlobalText.Purchase_Fail, GlobalText.Please_Try_Again);

	}

	/// <summary>
	/// The base version ignores its argument and only broadcasts the gift refresh and the
	/// gold-and-gem refresh.
	/// </summary>
	protected virtual void RefreshUI(GiftData _giftData = null) {

		Broadcast.BroadcastMsg.Instance.Broadcast (MSG_HUD.REFRESH_GIFT.ToString ());
		Broadcast.BroadcastMsg.Instance.Broadcast (MSG_HUD.REFRESH_GOLD_AND_GEM.ToString ());
	}


}
