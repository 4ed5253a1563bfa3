/*
 * Shows a weapon's current and next upgrade step, with their overall values, the price and an
 * upgrade button, and performs the upgrade when the button is clicked. InitUpGradeLevel_Weapon
 * must run first: it stores the weapon, fetches its upgrade record and, if there is one, the next
 * step's record, then renders through RefreshParameter. While the panel is enabled, every
 * gold-and-gem refresh broadcast re-renders it, so the affordability text follows currency
 * changes. A successful click deducts the cost, records the new step, broadcasts refreshes and
 * re-runs initialization so the panel moves on to the following step.
 */
using UnityEngine;
using Broadcast;

public class PanelWeaponUpgradeControler : MonoBehaviour {
	public UILabel upLevel_currOverallText;
	public UILabel upLevel_nextOverallText;
	public UILabel upLevel_currLevel;
	public UILabel upLevel_nextLevel;
	public PriceIconNew upLevel_price;
	public GameObject upLevel_UpButton;
    public UILabel buyTips;
	private WeaponData _baseWeaponData;
	private WeaponUpgrades _weaponUpgradeData;
    private WeaponUpgrades toWeaponUpgrades;

	/// <summary>
	/// The listener is added on enable and released on disable, so only an active panel re-renders
	/// on currency broadcasts.
	/// </summary>
	public void OnEnable() {
		BroadcastMsg.Instance.AddListener(MSG_HUD.REFRESH_GOLD_AND_GEM.ToString(), RefreshParameter);
	}
	public void OnDisable() {
		BroadcastMsg.Instance.ReleaseListener(MSG_HUD.REFRESH_GOLD_AND_GEM.ToString(), RefreshParameter);
	}
	public void InitUpGradeLevel_Weapon(WeaponData _weaponData) {
        
		_baseWeaponData = _weaponData;
        _weaponUpgradeData = WeaponControler.Instance.GetOwnMaxWeaponOtherData(_weaponData.Id, true); //onwer等级数据 进化表
        
		// A ToId of 0 marks the last step; the null next record then sends RefreshParameter into
		// its max-level branch.
		if (_weaponUpgradeData.ToId == 0) {//满级自身武器 将下一等级数据删除
			toWeaponUpgrades = null;
		} else { // 升级后的数据武器数据
            toWeaponUpgrades = WeaponControler.Instance.GetOwnMaxWeaponOtherData(_weaponUpgradeData.ToId,false);
		}
		RefreshParameter();
	}
	private void RefreshParameter() {
        // The current value is looked up by the base weapon id with flag true, while the next
        // value below uses ToId with flag false.
        upLevel_currOverallText.text = WeaponControler.Instance.GetCurDisplayFinalOveall(_baseWeaponData.Id, true).ToString();
        upLevel_currLevel.text = string.Format(GlobalText.LevelText, Util.GetLevel(_weaponUpgradeData.FromId), 60);
        //data 的进化表  与使用中武器的战斗力
		if (toWeaponUpgrades != null) {                  //下一级武器属性
            upLevel_nextOverallText.text = WeaponControler.Instance.GetCurDisplayFinalOveall(_weaponUpgradeData.ToId, false).ToString();
            upLevel_nextLevel.text = string.Format(GlobalText.LevelText, Util.GetLevel(_weaponUpgradeData.ToId), 60);   //等级
			upLevel_UpButton.SetActive(true);
			upLevel_price.gameObject.SetActive(true);
            upLevel_price.UpdatePrice(new PriceItem(_weaponUpgradeData.Gold, _weaponUpgradeData.Gems, 0));   //升级按钮上价格
			UILabel btn_String = upLevel_UpButton.transform.FindChild("Text").GetComponent<UILabel>(); //升级按钮上字

            buyTips.color = GlobalText.UpgradeColor;
            upLevel_UpButton.transform.FindChild("Prompt").gameObject.SetActive(WeaponControler.Instance.WeaponLevelPrompt(_baseWeaponData.Id));
            // The gold message wins whenever the gold cost is above 0; only a gems-only price
            // shows the gem hint, filled with the price and gem amount of the BuyData matched to
            // that gem cost.
            if (Util.CanBuy(_weaponUpgradeData.Gold, _weaponUpgradeData.Gems))
            {
                buyTips.text = string.Empty;
                btn_String.text = GlobalText.UpgradeLevel;
            }
            else
            {
               if(_weaponUpgradeData.Gold > 0)
               {
                   buyTips.text = GlobalText.Not_Enough_Golds;
               }
               else
               {
                   BuyData data = Util.GetBuyDataByGem(_weaponUpgradeData.Gems);
                   buyTips.text = string.Format(GlobalText.Not_Enough_Gems,data.Price,data.Gem);
               }
               btn_String.text = GlobalText.GouMaiShengji;
                
            }
		} else {
            buyTips.text = string.Empty;
            // At the last step the "next" column repeats the current value and level, and the
            // button and price are hidden.
            upLevel_nextOverallText.text = WeaponControler.Instance.GetCurDisplayFinalOveall(_baseWeaponData.Id, true).ToString(); //满级大值飘值恒为自身武器值
            upLevel_nextLevel.text = string.Format(GlobalText.LevelText, Util.GetLevel(_weaponUpgradeData.FromId), 60);

			upLevel_UpButton.SetActive(false);
			upLevel_price.gameObject.SetActive(false);
		}
	}
    void openGiftDealy()
    {
        GiftControler.Instance.ShowExpGift();
    }
	public void OnUpgradeClick() {
		// Guards clicks that arrive before InitUpGradeLevel_Weapon has set the upgrade record.
		if ( _weaponUpgradeData == null ) {
			return;
		}
		// The level of the target step must not exceed the saved player level, which defaults to 1
		// when nothing is stored.
		if (Util.GetLevel(_weaponUpgradeData.ToId) > 
            GameRunningData.LoadData(Pref_Key.Player_Level.ToString(), 1))
        {
            ((SimpleDialog)HudManager.Instance.OpenHud(HudType.PanelSimpleDialog).BaseWin).ShowTips(GlobalText.SimpleText_PlayLevelLimit);
            // Invoke finds the method by its name string, so renaming openGiftDealy breaks this
            // call without a compile error.
            this.Invoke("openGiftDealy", 1f);
            return;
        }
		if (!Util.CanBuy(_weaponUpgradeData.Gold, _weaponUpgradeData.Gems)) {
            DialogUIControl.ShowBuyGemsDialog(false, _weaponUpgradeData.Gold, _weaponUpgradeData.Gems);
			return;
        }
        
        // Both currencies are deducted only after the level and CanBuy checks have passed.
        GameRunningData.Instance.GemSize -= _weaponUpgradeData.Gems;
        GameRunningData.Instance.GoldSize -= _weaponUpgradeData.Gold;
        CollectInfoManager.WeaponUpgradeSuccess(new string[]{ _baseWeaponData.Name, Util.GetLevel(_weaponUpgradeData.ToId).ToString() });
        AudioManager.PlaySound(AudioManager.EvoultionSuccessFilePath);

		// Stores the new step id under the weapon's id; the re-initialization below rebuilds the
		// panel after this change.
		GameRunningData.Instance.WeaponsUpgradesFlag[_baseWeaponData.Id] = _weaponUpgradeData.ToId;
		GameRunningData.Instance.AchievementWeaponUpgrades ++;
        // This broadcast also reaches this panel's own RefreshParameter while it is enabled, still
        // with the old records; the call at the end then renders the new step.
        BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_GOLD_AND_GEM.ToString());
		BroadcastMsg.Instance.Broadcast<int>(MSG_HUD.WEAPON_UPGRADE.ToString(), _baseWeaponData.Id);
		BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_FIGHTING.ToString());
		InitUpGradeLevel_Weapon(_baseWeaponData);
	}
}
