/*
 * Hosts the game's pop-up dialogs. Show finds or loads a named dialog item under OtherTransform
 * and lifts both it and this HUD above earlier dialogs through a static depth counter. It then
 * calls the item's DialogBean.Show. The other Show methods call Show with a fixed item name, then
 * fill labels by child name under DialogBean.root, rebind buttons or pass setup data to a specific
 * component. Each returns the item's Transform.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DialogUIControl : BaseWin
{
	
	public Transform OtherTransform;

	private EventDelegate onOkClickEventDelegate;
	private EventDelegate onCloseClickEventDelegate;

	/// <summary>
	/// Depth shared by every instance; dialogs are placed at 601 and above.
	/// </summary>
	public static int currMaxDepth;
	/// <summary>
	/// Number of Show calls on this instance; while it is zero, the next Show resets the shared
	/// counter.
	/// </summary>
	public int showSize = 0;

	void Awake()
	{
		gameObject.SetActive(true);
		transform.localPosition = Vector3.zero;
		OtherTransform.SetChildActive(string.Empty);
	}

	public virtual Transform Show(string other)
	{
		// A child of OtherTransform with this name is reused. Otherwise the item is borrowed from
		// the pool at "Hud/DialogItem/<name>" and attached, so later calls find it.
		Transform t = OtherTransform.Find(other);
		if (t == null)
		{
			t = PoolManager.Instance.BorrowResource("Hud/DialogItem/" + other).transform;
			OtherTransform.AttachChild(t, true);
		}

		// Example: the first Show on this instance sets the counter to 600 and then 601; a second
		// Show while it is 601 gives 602. A counter below 600 is also raised to 600 first.
		if(showSize == 0 || currMaxDepth < 600){
			currMaxDepth = 600;
		}
		currMaxDepth ++;
		HudBase.Level = currMaxDepth;
        // The HUD panel and the item panel get the same depth, sorting order and "DialogUI"
        // sorting layer, so they draw together above lower dialogs.
        HudBase.GetComponent<UIPanel>().depth = currMaxDepth;
		HudBase.GetComponent<UIPanel>().sortingOrder = currMaxDepth;
		HudBase.GetComponent<UIPanel>().sortingLayerName = "DialogUI";

		t.GetComponent<UIPanel>().depth = currMaxDepth;
		t.GetComponent<UIPanel>().sortingOrder = currMaxDepth;
		t.GetComponent<UIPanel>().sortingLayerName = "DialogUI";

		// The item's own Show runs after its depth is set; the helpers below fill the item in
		// after this returns.
		t.GetComponent<DialogBean>().Show();

		showSize ++;

		return t;
	}

	public Transform ShowGuide(string text)
	{
		Transform trans = this.Show("ShowGuide");
		Transform parent = trans.GetComponent<DialogBean>().root;
		// Only direct children of root are searched, so the "Text" label must sit directly under
		// it.
		for(int i = 0; i < parent.childCount; i++)
		{
			GameObject go = parent.GetChild(i).gameObject;

			if(go.name.Equals("Text"))
			{
				go.GetComponent<UILabel>().text = text;
			}
		}
		return trans;
	}

	public Transform ShowBuyFail(string titleText,string Tip1)
	{
		Transform trans = this.Show("Buy_Fail");
		Transform parent = trans.GetComponent<DialogBean>().root;
		for(int i = 0; i < parent.childCount; i++)
		{
			GameObject go = parent.GetChild(i).gameObject;

			if(go.name.Equals("tip1"))
			{
				go.GetComponent<UILabel>().text = Tip1;
			}
            else if (go.name.Equals("Title"))
			{
				go.GetComponent<UILabel>().text = titleText;
			}
		}
		return trans;
	}


	public Transform ShowConnectFail(string Tip1,Action _OnOkCallback = null)
	{
		Transform trans = this.Show("Connect_Fail");
		
		Transform parent = trans.GetComponent<DialogBean>().root;
		for(int i = 0; i < parent.childCount; i++)
		{
			GameObject go = parent.GetChild(i).gameObject;
			
			if(go.name.Equals("Ok"))
			{
				
				// Old handlers are cleared first because the item may be reused; without this,
				// each call would add another handler and the callback would run several times.
				// The dialog's own OkClick runs before the caller's callback.
				List<EventDelegate> onClick = go.GetComponent<UIButton>().onClick;
				onClick.Clear();
				EventDelegate.Add(onClick, () => {
					trans.GetComponent<DialogBean>().OnOkClick();
					if(_OnOkCallback != null)
						_OnOkCallback();
				});
			}
			else if(go.name.Equals ("Label"))
			{
				go.GetComponent<UILabel>().text = Tip1;
			}
		}
		return trans;
	}

	public Transform ShowTipDialog(string Title, string Tip1, string ok, string close,Action _OnOkCallback = null,Action _OnCloseCallback = null)
	{
		Transform TipDialog = this.Show("ShowTips");
		
		Transform parent = TipDialog.GetComponent<DialogBean>().root;
		for(int i = 0; i < parent.childCount; i++)
		{
			GameObject go = parent.GetChild(i).gameObject;

			// The Ok and Close buttons get the given captions through a child label. Each calls
			// the dialog's OkClick or CloseClick before the matching optional callback.
			if(go.name.Equals("Ok"))
			{
                go.GetComponentInChildren<UILabel>().text = ok;
				
				List<EventDelegate> onClick = go.GetComponent<UIButton>().onClick;
				onClick.Clear();
				EventDelegate.Add(onClick, () => {
					TipDialog.GetComponent<DialogBean>().OnOkClick();
					if(_OnOkCallback != null)
						_OnOkCallback();
				});
			}
			else if(go.name.Equals("Close"))
			{
                go.GetComponentInChildren<UILabel>().text = close;

				List<EventDelegate> onClick = go.GetComponent<UIButton>().onClick;
				onClick.Clear();
				EventDelegate.Add(onClick, () => {
					TipDialog.GetComponent<DialogBean>().OnCloseClick();

					if(_OnCloseCallback != null)
						_OnCloseCallback();
				});
			}
			else if(go.name.Equals ("Text"))
			{
				go.GetComponent<UILabel>().text = Tip1;
			}
			else if(go.name.Equals ("Title"))
			{
				go.GetComponent<UILabel>().text = Title;
			}
		}
		return TipDialog;
	}

	public Transform ShowRankTip(Action _OnOkCallback = null)
	{

        Transform RankTip = this.Show("RankTip");

        Transform parent = RankTip.GetComponent<DialogBean>().root;
        for (int i = 0; i < parent.childCount; i++)
        {
            GameObject go = parent.GetChild(i).gameObject;

            if (go.name.Equals("Ok"))
            {
                List<EventDelegate> onClick = go.GetComponent<UIButton>().onClick;
                onClick.Clear();
                EventDelegate.Add(onClick, () =>
                {
                    RankTip.GetComponent<DialogBean>().OnOkClick();
                    if (_OnOkCallback != null)
                        _OnOkCallback();
                });
            }
        }

		return RankTip;
	}

	public Transform ShowDailyAward(bool now = true)
	{
		Transform TipDialog = this.Show("DailyAward");
		DialogDailyAward comp = TipDialog.GetComponent<DialogDailyAward>();
		// now must be set before RefreshUI, which draws the dialog from it.
		comp.now = now;
		comp.RefreshUI();
		return TipDialog;
	}
	

	public Transform ShowSignatureVerify()
	{
		Transform TipDialog = this.Show("SignatureVerify");
		
		Transform parent = TipDialog.GetComponent<DialogBean>().root;
		for(int i = 0; i < parent.childCount; i++)
		{
			GameObject go = parent.GetChild(i).gameObject;
			
			if(go.name.Equals("Ok"))
			{
				List<EventDelegate> onClick = go.GetComponent<UIButton>().onClick;
				onClick.Clear();
				// This dialog's OK button quits the application instead of closing the dialog.
				EventDelegate.Add(onClick, () => {
					Application.Quit();
				});
			}
		}
		return TipDialog;
	}

	private static EventDelegate.Callback ed;


	public Transform ShowGuiZe(string showname)
	{
		Transform TipDialog = this.Show("ShowGuiZe");
		
		Transform parent = TipDialog.GetComponent<DialogBean>().root;
		for(int i = 0; i < parent.childCount; i++)
		{
			GameObject go = parent.GetChild(i).gameObject;
			
			if(go.name.Equals("Show"))
			{
                // Only the child of "Show" named by showname is made active.
                go.transform.SetChildActive(showname);
			}
		}
		return TipDialog;
	}
	/// <summary>
	/// A positive gold amount calls GiftControler.GetXinShouTeHui and ignores gem. Otherwise the
	/// buy data for the gem amount fills the "BuyGem" item, shown through the PanelDialog HUD.
	/// </summary>
	public static void ShowBuyGemsDialog(bool showDialog, int gold, int gem, Action _buyCallback = null)
	{
		if (gold > 0)
		{
			GiftControler.Instance.GetXinShouTeHui(true, null, null);
		}
		else
		{
			BuyData buyData = Util.GetBuyDataByGem(gem);
			Transform trans = (HudManager.Instance.OpenHud(HudType.PanelDialog).BaseWin as DialogUIControl).Show("BuyGem");
			trans.GetComponent<DialogUIBuyControl>().ShowBuyGemsDialogNoXINSHOU(showDialog, buyData, _buyCallback);
		}
	}


	/**
	 * 输入名字界面
	 */
	public Transform ShowEditName(string name = null)
	{
		Transform TipDialog = this.Show("EditName");
		// name is a raw server response in the form getRndNameSuccess expects, not a plain name;
		// null or empty leaves the name list to be fetched later.
		if (!string.IsNullOrEmpty(name))
		{
			TipDialog.GetComponent<EditNameDialogBean>().getRndNameSuccess(name);
		}
		return TipDialog;
	}


	public Transform ShowRedeemCode()
	{
		Transform TipDialog = this.Show("RedeemCode");
		return TipDialog;
	}

	public Transform ShowGetLottery()
	{
		Transform TipDialog = this.Show("GetLottery");
		return TipDialog;
	}

    public Transform ShowAbout()
    {
        Transform TipDialog = this.Show("About");
        return TipDialog;
    }

    public Transform ShowEndlessGiftShow(int which)
    {
        Transform TipDialog = this.Show("EndlessGiftShow");
        // which picks the child of "Root/Gift" by its number, so 2 shows the child named "2".
        Transform tran = TipDialog.Find("Root/Gift");
		tran.SetChildActive(which.ToString());
        return TipDialog;
    }

    public Transform ShowWheelGet(SlotData itemData)
    {
        Transform trans = this.Show("WheelGet");
        trans.GetComponent<DialogWheelGet>().Show(itemData);
        return trans;
    }

    public Transform ShowGetWeapon(int id,Action _CloseCallback = null)
    {
        Transform star = this.Show("WeaponStarSuccess");
        // The first flag is true for the weapon item and false for the character item. The ShowGet
        // methods pass true as the second flag along with a close callback; the StarSuccess
        // methods pass false and no callback.
        star.GetComponent<DialogStarSuccess>().Show(true, true,id,false, _CloseCallback);
        return star;
    }


    public Transform ShowGetHero(int id, Action _CloseCallback = null)
    {
        Transform star = this.Show("CharacterStarSuccess");
        star.GetComponent<DialogStarSuccess>().Show(false, true, id, false, _CloseCallback);

        return star;

    }

    public Transform ShowWeaponStarSuccess(int id)
    {
        Transform star = this.Show("WeaponStarSuccess");
		star.GetComponent<DialogStarSuccess>().Show(true, false, id, false, null);
        return star;

    }

    public Transform ShowHeroStarSuccess(int id)
    {
        Transform star = this.Show("CharacterStarSuccess");
		star.GetComponent<DialogStarSuccess>().Show(false, false, id, false, null);
        return star;
    }

    public Transform ShowInheritWarn(int baseWeaponId, int inheritWeaponId, Action _OnOkCallback = null)
    {
        Transform inherit = this.Show("ShowInherit");
        inherit.GetComponent<DialogInherit>().ShowInheritWarn(baseWeaponId, inheritWeaponId, _OnOkCallback);
        return inherit;
    }
}
