/*
 * Drives the weapon inheritance panel, where a second owned weapon is consumed to raise a base
 * weapon's upgrade. InitInherit_Weapon stores the base weapon and draws an empty donor slot. While
 * the panel is enabled, a WEAPON_INHERIT_CHANGE broadcast carries the chosen donor id into
 * RefreshInheritWeapon. That method fills in the current level and overall and, when a donor
 * exists, the target upgrade and gold price. The fields it sets are read later by OnInheritClick
 * and InheritSuccess, so a refresh must run before the button is used. OnChangeInheritWeapon opens
 * the list panel for picking a donor.
 */
using UnityEngine;

public class PanelWeaponInfoInheritControler : MonoBehaviour
{
    public UILabel inherit_currOverallText;
    public UILabel inherit_currOverallText1;
    public UILabel inherit_nextOverallText;

    public UILabel inherit_currLevel;
    public UILabel inherit_currLevel1;
    public UILabel inherit_nextLevel;

    public Transform levelTrans;
    public Transform ButtonRoot;

    public Transform inheritWeaponTrans;
    public PriceIconNew inherit_price;
    public GameObject inherit_UpButton;
    public UILabel inherit_warn;
    public Transform weaponIcon;
    public Transform currStar;
    public Transform starBg;
    public UILabel weaponName;
    public UILabel weaponLevel;
    public Transform attributeRestraint;

    /// <summary>
    /// Set only by InitInherit_Weapon; RefreshInheritWeapon and the click handlers dereference it,
    /// so it must be set before either runs.
    /// </summary>
    WeaponData mBaseWeaponData = null;
    /// <summary>
    /// The base weapon's highest owned upgrade record, fetched again on every refresh; its FromId
    /// gives the current level shown and its ToId is checked against the player level.
    /// </summary>
    WeaponUpgrades mWeaponUpgradeData = null;
    /// <summary>
    /// Upgrade the base weapon reaches by consuming the current donor; null when the donor's value
    /// does not lead to an upgrade.
    /// </summary>
    WeaponUpgrades mToWeaponUpgrades = null;
    int mInheritWeaponId = 0; // 要被吞噬的人.
    /// <summary>
    /// Gold cost of the inheritance, assigned only in the refresh branch where an upgrade target
    /// exists.
    /// </summary>
    int mInheritPirce = 0;

	public void OnEnable()
    {
        // The int payload is the donor weapon id; the listener is released in OnDisable, so only
        // an enabled panel reacts.
        Broadcast.BroadcastMsg.Instance.AddListener<int>(MSG_HUD.WEAPON_INHERIT_CHANGE.ToString(), RefreshInheritWeapon);
    }

    public void OnDisable()
    {
        Broadcast.BroadcastMsg.Instance.ReleaseListener<int>(MSG_HUD.WEAPON_INHERIT_CHANGE.ToString(), RefreshInheritWeapon);
    }

    /// <summary>
    /// 进化.
    /// </summary>
    public void InitInherit_Weapon(WeaponData weaponData)
    {
        mBaseWeaponData = weaponData;
        // -1 is the default donor id used by the refresh when no donor has been picked yet.
        RefreshInheritWeapon(-1);
    }

    public void RefreshInheritWeapon(int inheritWeaponId = -1)
    {
        mWeaponUpgradeData = WeaponControler.Instance.GetOwnMaxWeaponOtherData(mBaseWeaponData.Id, true);
        mInheritWeaponId = inheritWeaponId; // 要被吞噬的人.

        // A donor id with no catalogue entry takes the empty-slot layout below; any other id shows
        // the donor and the predicted result.
        WeaponData inheritWeaponData = DataManager.Weapons.GetObject(inheritWeaponId);
        if (inheritWeaponData == null)
        {
            inheritWeaponTrans.SetChildActive("Empty");
            levelTrans.SetChildActive("CurLevel");
            inherit_currOverallText.text = WeaponControler.Instance.GetCurDisplayFinalOveall(mBaseWeaponData.Id, true).ToString();
            inherit_currLevel.text = string.Format(GlobalText.LevelText, Util.GetLevel(mWeaponUpgradeData.FromId), 60);
            ButtonRoot.SetChildActive(string.Empty);
        }
        else
        {
            inheritWeaponTrans.SetChildActive("WeaponRoot");
            levelTrans.SetChildActive("NextLevel");
            inherit_currOverallText1.text = WeaponControler.Instance.GetCurDisplayFinalOveall(mBaseWeaponData.Id, true).ToString();
            inherit_currLevel1.text = string.Format(GlobalText.LevelText, Util.GetLevel(mWeaponUpgradeData.FromId), 60);

            // Clears the previous donor icon before borrowing a new one, so icons do not pile up
            // when the donor changes.
            weaponIcon.DestroyAllChild();
            if (!string.IsNullOrEmpty(inheritWeaponData.IconPrefab))
            {
                GameObject go = PoolManager.Instance.BorrowResource(inheritWeaponData.IconPrefab);
                Transform trans = go.transform;
                weaponIcon.AttachChild(trans);
                trans.localPosition = Vector3.zero;
                trans.localRotation = Quaternion.identity;
                trans.localEulerAngles = Vector3.zero;
                trans.localScale = Vector3.one;
                trans.GetComponent<Weapon>().updateUI(inheritWeaponData, null);
                go.SetActive(true);
            }

            // The donor's highest star id is turned into a hero level id for the filled stars,
            // while the background shows its maximum star count.
            int changeID = Util.GetCurMaxStarID(true, inheritWeaponData.Id);
            changeID = Util.GetWeaponHeroLevelID(changeID);
            currStar.SetChildActiveForStar(changeID);
            starBg.SetChildActiveForStar(Util.GetMaxStar(true, inheritWeaponData.Id));
            weaponLevel.text = Util.GetLevel(Util.GetCurrMaxID(true, inheritWeaponData.Id)).ToString();
            attributeRestraint.SetChildActive(inheritWeaponData.AttackType.ToString());

            // 获取下一级英雄信息.
            float inheritOverall = WeaponControler.Instance.getInheritGold(inheritWeaponData.Id);
            // The donor's inherit value decides which upgrade the base weapon can reach; a null
            // result means this donor gives no upgrade.
            mToWeaponUpgrades = WeaponControler.Instance.GetInheritFinalWeaponUpgrade(mBaseWeaponData.Id, inheritOverall);

            // No upgrade: the button area switches to its "Cant" child and the next-level labels
            // repeat the base weapon's current values in white.
            if (mToWeaponUpgrades == null)
            {
                ButtonRoot.SetChildActive("Cant");
                inherit_nextOverallText.color = Color.white;
                inherit_nextLevel.color = Color.white;
                inherit_nextOverallText.text = WeaponControler.Instance.GetCurDisplayFinalOveall(mWeaponUpgradeData.FromId, false).ToString();
                inherit_nextLevel.text = string.Format(GlobalText.LevelText, Util.GetLevel(mWeaponUpgradeData.FromId), 60);
            }
            else
            {
                ButtonRoot.SetChildActive("Can");
                inherit_nextOverallText.color = Color.green;
                inherit_nextLevel.color = Color.green;
                inherit_nextOverallText.text = WeaponControler.Instance.GetCurDisplayFinalOveall(mToWeaponUpgrades.ToId, false).ToString();
                inherit_nextLevel.text = string.Format(GlobalText.LevelText, Util.GetLevel(mToWeaponUpgrades.ToId), 60);

                // The price is 10% of the donor's inherit value, truncated toward zero: 2345 gives
                // 234.5, stored as 234.
                mInheritPirce = (int)(inheritOverall * 0.10f);
                inherit_price.gameObject.SetActive(true);
                inherit_price.UpdatePrice(new PriceItem(mInheritPirce, 0, 0));

                // Looks up the tip and button labels by child path under the up button and hides
                // its Prompt child.
                UILabel tips = inherit_UpButton.transform.FindChild("Tips").GetComponent<UILabel>();
                UILabel text = inherit_UpButton.transform.FindChild("Button/Text").GetComponent<UILabel>();
                inherit_UpButton.transform.FindChild("Button/Prompt").gameObject.SetActive(false);

                tips.color = GlobalText.UpgradeColor;

                // When the gold can be paid the tip is cleared; otherwise the button gets the
                // GouMaiJiCheng text, and the not-enough-gold tip is shown only for a positive
                // price.
                if (Util.CanBuy(mInheritPirce, 0))
	            {
		            tips.text = string.Empty;
                    text.text = GlobalText.JiCheng;
	            }
                else
                {
                    if (mInheritPirce > 0)
                        tips.text = GlobalText.Not_Enough_Golds;
                    text.text = GlobalText.GouMaiJiCheng;
                }
            }
        }
    }

    /// <summary>
    /// Invoked by name from OnInheritClick one second after the player-level tip opens.
    /// </summary>
    void openGiftDealy()
    {
        GiftControler.Instance.ShowExpGift();
    }

    public void OnInheritClick()
    {
        // Guards clicks made before InitInherit_Weapon has stored a base weapon.
        if (mBaseWeaponData == null)
            return;

        // Compares the level of the base weapon's current upgrade ToId with the saved player
        // level, which defaults to 1; when that level is higher, a tip is shown and the gift opens
        // a second later.
        if (Util.GetLevel(mWeaponUpgradeData.ToId) > GameRunningData.LoadData(Pref_Key.Player_Level.ToString(), 1))
        {
            ((SimpleDialog)HudManager.Instance.OpenHud(HudType.PanelSimpleDialog).BaseWin).ShowTips(GlobalText.SimpleText_PlayLevelLimit);
            
            Invoke("openGiftDealy", 1);
            return;
        }

        // Not enough gold opens the buy-gems dialog for the price instead of inheriting.
        if (!Util.CanBuy(mInheritPirce, 0))
        {
            DialogUIControl.ShowBuyGemsDialog(true, mInheritPirce, 0);
            return;
        }

        // When the donor's star-based hero level tier is above the base weapon's, a warning dialog
        // opens with InheritSuccess as its confirm callback; otherwise InheritSuccess runs at
        // once.
        if (Util.GetWeaponHeroLevelID(Util.GetCurMaxStarID(true, mInheritWeaponId)) > Util.GetWeaponHeroLevelID(Util.GetCurMaxStarID(true, mBaseWeaponData.Id)))
        {
            // 进化档次比当前的高.
            ((DialogUIControl)HudManager.Instance.OpenHud(HudType.PanelDialog).BaseWin).ShowInheritWarn(mBaseWeaponData.Id, mInheritWeaponId, InheritSuccess);
        }
        else
        {
            // 直接进化.
            InheritSuccess();
        }
    }

    /// <summary>
    /// Applies the inheritance: deducts the price, writes the new upgrade, drops the donor, tells
    /// listeners, and then redraws.
    /// </summary>
    public void InheritSuccess()
    {
        // 扣金币
        GameRunningData.Instance.GoldSize -= mInheritPirce;
        AudioManager.PlaySound(AudioManager.EvoultionSuccessFilePath, 0.1f, 1);
        // WeaponsUpgradesFlag maps weapon ids to upgrade ids; the base weapon moves to the target
        // ToId and the donor's entry is removed, which consumes it.
        GameRunningData.Instance.WeaponsUpgradesFlag[mBaseWeaponData.Id] = mToWeaponUpgrades.ToId;
        // 清除
        GameRunningData.Instance.WeaponsUpgradesFlag.Remove(mInheritWeaponId);

        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_GOLD_AND_GEM.ToString());
        // Sends WEAPON_UPGRADE once for each of the two ids, so views tied to either weapon
        // refresh.
        Broadcast.BroadcastMsg.Instance.Broadcast<int>(MSG_HUD.WEAPON_UPGRADE.ToString(), mInheritWeaponId);
        Broadcast.BroadcastMsg.Instance.Broadcast<int>(MSG_HUD.WEAPON_UPGRADE.ToString(), mBaseWeaponData.Id);
        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_FIGHTING.ToString());
        // Uses the default -1 donor id, so the slot returns to the empty layout after the donor
        // has been consumed.
        RefreshInheritWeapon();
    }

    /// <summary>
    /// The list panel receives the base id and uses it to keep only weapons that qualify as donors.
    /// </summary>
    public void OnChangeInheritWeapon()
    {
        ((PanelWeaponInheritControler)HudManager.Instance.OpenHud(HudType.PanelWeaponInherit).BaseWin).InitWeapons(mBaseWeaponData.Id);
    }
}
