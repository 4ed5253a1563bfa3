/*
 * Drives the star-upgrade panel for one weapon. InitUpGradeStar_Weapon stores the weapon and picks
 * the next star upgrade record, or null at maximum stars. It then calls RefreshParameter with the
 * weapon's fragment id. RefreshParameter also runs on WEAPON_FRAGMENT_GET broadcasts while the
 * panel is enabled and ignores fragments of other weapons. It draws the stars and overall values,
 * plus either the fragment cost and next values or the maxed layout. OnUpgradeClick spends the
 * fragments, stores the new star id, broadcasts, and then re-initialises the panel.
 */
using UnityEngine;

public class PanelWeaponStarControler : MonoBehaviour
{
    public UILabel upStar_fragmentCount;
    public Transform upStar_currStar;
    public Transform upStar_StarBg;
    public Transform upStar_nextStar;
    public Transform upStar_nextStarBg;
    public GameObject upStar_UpButton;
    public UILabel upStar_Overall;
    public UILabel upStar_nextOverall;

    WeaponData mWeaponData = null;
    /// <summary>
    /// Null means the weapon is at maximum stars; both RefreshParameter and OnUpgradeClick branch
    /// on this.
    /// </summary>
    WeaponStarUpgrades mWeaponStarUpgradesData = null;

	public void OnEnable()
    {
        Broadcast.BroadcastMsg.Instance.AddListener<int>(MSG_HUD.WEAPON_FRAGMENT_GET.ToString(), RefreshParameter);
    }

    public void OnDisable()
    {
        Broadcast.BroadcastMsg.Instance.ReleaseListener<int>(MSG_HUD.WEAPON_FRAGMENT_GET.ToString(), RefreshParameter);
    }

    /// <summary>
    /// 升星.
    /// </summary>
    public void InitUpGradeStar_Weapon(WeaponData weaponData)
    {
        mWeaponData = weaponData;

        int currID = Util.GetCurMaxStarID(true, mWeaponData.Id);

        // The level of the current star id is compared with the maximum star count; at or above
        // it, no next record is looked up.
        if (Util.GetLevel(currID) >= Util.GetMaxStar(true, mWeaponData.Id))
        {
            // 已经满级.
            mWeaponStarUpgradesData = null;
        }
        else
        {
            mWeaponStarUpgradesData = WeaponControler.Instance.GetWeaponStarUpgradesData(currID);
        }

        // Passes a fragment id rather than the weapon id because RefreshParameter receives
        // fragment ids from the broadcast as well.
        RefreshParameter(FragmentUtils.GetFragmentIDByHeroMechID(mWeaponData.Id));
    }

    void RefreshParameter(int heroID)
    {
        // Maps the fragment id back to its base id and compares original ids, so broadcasts for
        // other weapons' fragments leave the panel unchanged.
        if (!Util.GetOriginalIDEqual(FragmentUtils.GetFragmentBaseID(heroID), mWeaponData.Id))
            return;

        WeaponUpgrades newValue = WeaponControler.Instance.GetOwnMaxWeaponOtherData(mWeaponData.Id, true);
        
        int changeID = Util.GetCurMaxStarID(true, mWeaponData.Id);
        changeID = Util.GetWeaponHeroLevelID(changeID);
        upStar_currStar.SetChildActiveForStar(changeID);
        upStar_StarBg.SetChildActiveForStar(Util.GetMaxStar(true, mWeaponData.Id));
        upStar_nextStarBg.SetChildActiveForStar(Util.GetMaxStar(true, mWeaponData.Id));

        // 显示属性
        float currOverAll = WeaponControler.Instance.GetCurDisplayFinalOveall(mWeaponData.Id, true);
        upStar_Overall.text = currOverAll.ToString();

        if (mWeaponStarUpgradesData != null)
        {
            // 显示升级材料和其他.
            upStar_UpButton.SetActive(true);
            upStar_fragmentCount.transform.parent.gameObject.SetActive(true);

            // Owned fragments are green when they cover the requirement and red otherwise; the
            // label shows owned against required through the LevelText format.
            if (FragmentUtils.GetWeaponFragment(mWeaponData.Id) >= mWeaponStarUpgradesData.Fragment)
                upStar_fragmentCount.color = Color.green;
            else
                upStar_fragmentCount.color = Color.red;
            upStar_fragmentCount.text = string.Format(GlobalText.LevelText, FragmentUtils.GetWeaponFragment(mWeaponData.Id), mWeaponStarUpgradesData.Fragment);

            upStar_UpButton.transform.FindChild("Prompt").gameObject.SetActive(WeaponControler.Instance.WeaponStarPrompt(mWeaponData.Id));

            // 显示下一级属性.
            WeaponStarData weaponStarData = WeaponControler.Instance.GetWeaponStarData(mWeaponStarUpgradesData.ToId);
            int nextIndex = Util.GetLevel(Util.GetCurrMaxID(true, mWeaponData.Id));
            // The next overall comes from ParameterFormula using the current level index, the
            // current display overall and the next star's growth data; the int cast drops the
            // fraction, so 123.7 is shown as 123.
            float nextOverall = (int)Util.ParameterFormula(nextIndex, newValue.DisplayOverall, weaponStarData.DisplayOverall, weaponStarData.OverallFixedGrowth, false);
            upStar_nextOverall.text = nextOverall.ToString();
            // Shows one star more than the current hero level id as the result of upgrading.
            upStar_nextStar.SetChildActiveForStar(changeID + 1); // 之后的星星数目
        }
        else
        {
            // Max. 隐藏材料.
            upStar_UpButton.SetActive(false);
            upStar_fragmentCount.transform.parent.gameObject.SetActive(false);
            // 显示下一级属性.
            upStar_nextOverall.text = currOverAll.ToString();
            // At maximum the next-star row repeats the current stars, and the next overall repeats
            // the current one.
            upStar_nextStar.SetChildActiveForStar(changeID); // 之后的星星数目
        }
    }

    public void OnUpgradeClick()
    {
        if (mWeaponStarUpgradesData == null)
            return;

        // Too few fragments opens the panel for getting the weapon instead of upgrading.
        if (FragmentUtils.GetWeaponFragment(mWeaponData.Id) < mWeaponStarUpgradesData.Fragment)
        {
            // 显示捡碎片的提示
            ((PanelGetWeaponControler)HudManager.Instance.OpenHud(HudType.PanelGetWeapon).BaseWin).InitUI(mWeaponData);
            return;
        }

        // A negative amount removes the required fragments from the weapon's fragment stock.
        FragmentUtils.AddFragment(Fragment_Type.Weapon, FragmentUtils.GetFragmentIDByHeroMechID(mWeaponData.Id), -mWeaponStarUpgradesData.Fragment, false);
        AudioManager.PlaySound(AudioManager.StarUpFilePath, 0.1f, 1);
        CollectInfoManager.WeaponStarSuccess(new string[] 
                    {
                        mWeaponData.Name,
                        Util.GetLevel(mWeaponStarUpgradesData.ToId).ToString(),
                    });
        // Star progress is stored under the original id, so weapons sharing an original id share
        // the new star id.
        GameRunningData.Instance.WeaponsStarsFlag[Util.GetOriginalID(mWeaponData.Id)] = mWeaponStarUpgradesData.ToId;
        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_GOLD_AND_GEM.ToString());
        Broadcast.BroadcastMsg.Instance.Broadcast<int>(MSG_HUD.WEAPON_UPGRADE.ToString(), mWeaponData.Id);
        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_FIGHTING.ToString());
        // Re-initialising computes the next star record from the new star id before the success
        // dialog opens.
        InitUpGradeStar_Weapon(mWeaponData);
        ((DialogUIControl)HudManager.Instance.OpenHud(HudType.PanelDialog).BaseWin).ShowWeaponStarSuccess(mWeaponData.Id);
    }
}
