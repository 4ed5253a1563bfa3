/*
 * Drives the settings window. Sound and music count as on when their volume is above 0.5. A click
 * flips the volume to 0 or 1 and shows the matching ON or OFF child. Restore purchases acts only
 * on item 12: it grants the five items of gift row 1, once, guarded by the LuckyGiftIsBuy flag.
 * Other buttons open the about, redeem-code and instruction views, and each switches the window
 * title.
 */
using UnityEngine;

public class SetUIControler : BaseWin
{
	public Transform SoundCtrl;

	public Transform MusicCtrl;

	public GameObject instructionUI;

	public override void Init()
	{
		base.Init();
		// The same 0.5 threshold as in the click handlers decides which child is shown at start.
		SoundCtrl.SetChildActive((!(GameRunningData.Instance.soundVolume > 0.5f)) ? "OFF" : "ON");
		MusicCtrl.SetChildActive((!(GameRunningData.Instance.musicVolume > 0.5f)) ? "OFF" : "ON");
		instructionUI.SetActive(false);
	}

	public override void OnEnable()
	{
		base.OnEnable();
		instructionUI.SetActive(false);
		GameUIControler.SetTitle(GlobalText.Setting);
	}

	public void OnMusicClick()
	{
		if (GameRunningData.Instance.musicVolume > 0.5f)
		{
			AudioManager.Instance.UpdateMusicVolume(0f);
			MusicCtrl.SetChildActive("OFF");
		}
		else
		{
			AudioManager.Instance.UpdateMusicVolume(1f);
			MusicCtrl.SetChildActive("ON");
		}
	}

	public void OnSoundClick()
	{
		if (GameRunningData.Instance.soundVolume > 0.5f)
		{
			AudioManager.Instance.UpdateSoundVolum(0f);
			SoundCtrl.SetChildActive("OFF");
		}
		else
		{
			AudioManager.Instance.UpdateSoundVolum(1f);
			SoundCtrl.SetChildActive("ON");
		}
	}

	public void ResetBuy()
	{
		PGIAPManager.sharedInstance.Restore(CallbackBuySuccess, CallbackBuyFailed);
	}

	private void CallbackBuySuccess(BuyData _item)
	{
		GiftData giftData = null;
		// Any other restored id is ignored. If item 12 was already bought, the method returns with
		// no grant.
		switch (_item.Id)
		{
		case 12:
			giftData = DataManager.GiftDatas.GetObject(1);
			if (!GameRunningData.Instance.LuckyGiftIsBuy)
			{
				GameRunningData.Instance.LuckyGiftIsBuy = true;
				break;
			}
			return;
		default:
			return;
		}
		Util.GetItem((Item_Type)giftData.Gift1Type, giftData.Gift1ExtraData, giftData.Gift1Amount);
		Util.GetItem((Item_Type)giftData.Gift2Type, giftData.Gift2ExtraData, giftData.Gift2Amount);
		// Gifts 3 to 5 are granted with extra data 0; only the first two pass their own extra
		// data.
		Util.GetItem((Item_Type)giftData.Gift3Type, 0, giftData.Gift3Amount);
		Util.GetItem((Item_Type)giftData.Gift4Type, 0, giftData.Gift4Amount);
		Util.GetItem((Item_Type)giftData.Gift5Type, 0, giftData.Gift5Amount);
	}

	private void CallbackBuyFailed(BuyData _item)
	{
	}

	public void OpenAbout()
	{
		DialogUIControl dialogUIControl = HudManager.Instance.OpenHud(HudType.PanelDialog).BaseWin as DialogUIControl;
		dialogUIControl.ShowAbout();
	}

	public void OpenMore()
	{
		CallJavaManager.Instance.More();
	}

	public void OpenInstruction()
	{
		instructionUI.SetActive(true);
		GameUIControler.SetTitle(GlobalText.Instruction);
	}

	public void CloseInstruction()
	{
		instructionUI.SetActive(false);
		// The Setting title is put back, since opening the instructions replaced it.
		GameUIControler.SetTitle(GlobalText.Setting);
	}

	public void ShowRedeemCode()
	{
		DialogUIControl dialogUIControl = HudManager.Instance.OpenHud(HudType.PanelDialog).BaseWin as DialogUIControl;
		dialogUIControl.ShowRedeemCode();
	}
}
