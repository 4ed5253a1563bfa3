/*
 * Fills the weapon info screen. The left side shows name, star rows, stats, icon, attack type and
 * equip marker. Each right-side method activates one named child of RightRoot and passes the
 * weapon to that child's controller. Callers toggle the prompt markers on the main buttons.
 */
using UnityEngine;

public class PanelweaponInfoUI : MonoBehaviour {
	public Transform RightRoot;
	public UILabel weaponName;
	public Transform stars;
    public Transform starsBg;
	public Transform weaponRoot;
	public UILabel attackText;
	public UILabel rangeText;
	public UILabel rateText;
	public UILabel features;
	public UILabel fightingText;
	public Transform attributeRestraint;
	public Transform zhuangbei;
	public GameObject leftButton;
	public GameObject rightButton;
	public GameObject inheritButton;
    public GameObject skinButton;
    public GameObject mainBut_UpgradeLevel_Prompt;
    public GameObject mainBut_UpgradeStar_Prompt;


	public void InitLeft_Info(WeaponData _weaponData) {
		weaponName.text = _weaponData.Name;
        // The filled star row comes from the current max-star id, converted to a hero-level id.
        // The background row shows the maximum star count, so together they show earned stars
        // against capacity.
        var weaponID = Util.GetCurMaxStarID(true, _weaponData.Id);
        weaponID = Util.GetWeaponHeroLevelID(weaponID);
        stars.SetChildActiveForStar(weaponID);
        starsBg.SetChildActiveForStar(Util.GetMaxStar(true, _weaponData.Id));

		int _ammoCapacity =  _weaponData.AmmoCapacity;
		attackText.text = WeaponControler.Instance.GetCurDisplayFinalDamage(_weaponData).ToString();
		// A negative capacity hides the ammo label. Zero shows a fixed text. For example, a
		// capacity of 30 shows the computed display ammo.
		rangeText.gameObject.SetActive(_ammoCapacity >=0 );
		if ( _ammoCapacity >=0 ) {
			rangeText.text = _ammoCapacity == 0 ? "无限" :
                WeaponControler.Instance.GetCurDisplayFinalAmmo(_weaponData).ToString();
		}
		rateText.text = WeaponControler.Instance.GetCurDisplayFinalRate(_weaponData).ToString();
		features.text = _weaponData.DisplayFeature;
		fightingText.text = WeaponControler.Instance.GetCurDisplayFinalOveall(_weaponData.Id,true).ToString();

		// 武器图标
		weaponRoot.DestroyAllChild();
		// The old icon is cleared first, so switching weapons leaves a single icon under
		// weaponRoot.
		Transform weapon = PoolManager.Instance.BorrowResource(_weaponData.IconPrefab).transform;
		weaponRoot.AttachChild(weapon, true);
		// Position and scale are reset after attaching, so the borrowed icon sits at the root's
		// origin at unit scale.
		weapon.localPosition = Vector3.zero;
		weapon.localScale = Vector3.one;
		weapon.GetComponent<Weapon>().updateUI(_weaponData,null);
		UI2DSprite[] mSprite = weapon.GetComponentsInChildren<UI2DSprite>();
		foreach (UI2DSprite _m in mSprite) {
			// Raising every sprite's depth by 3 draws the icon above panel widgets with lower
			// depth.
			_m.depth += 3;
		}
		// 武器属性
		attributeRestraint.SetChildActive(_weaponData.AttackType.ToString());
		zhuangbei.SetChildActive(WeaponControler.Instance.IsWeaponEquip(_weaponData.Id).ToString());

	}
	public void InitRight_UpgradeLevel(WeaponData _weaponData) {

		// The child named "UpgradeLevel" must carry a PanelWeaponUpgradeControler, or GetComponent
		// returns null and the call fails.
		Transform _go = RightRoot.SetChildActive("UpgradeLevel");
		_go.GetComponent<PanelWeaponUpgradeControler>().InitUpGradeLevel_Weapon(_weaponData);
	}
    public void InitRight_UpgradeStar(WeaponData _weaponData)
    {
        Transform _go = RightRoot.SetChildActive("UpgradeStar");
        _go.GetComponent<PanelWeaponStarControler>().InitUpGradeStar_Weapon(_weaponData);
    }
	public void InitRight_Inherit(WeaponData _weaponData) {
		Transform _go = RightRoot.SetChildActive("Inherit");
        _go.GetComponent<PanelWeaponInfoInheritControler>().InitInherit_Weapon(_weaponData);
	}
    public void InitRight_Skin(WeaponData _weaponData)
    {
        Transform _go = RightRoot.SetChildActive("Skin");
        _go.GetComponent<PanelWeaponInfoSkinControler>().InitSkin_Weapon(_weaponData);
    }
    /// <summary>
    /// 刷新主菜单Button上的提醒
    /// </summary>
    /// <param name="_upgradeLevel"></param>
    /// <param name="_upgradeStar"></param>
    public void RefreshMainButtonPrompt(bool _upgradeLevel,bool _upgradeStar)
    {
        mainBut_UpgradeLevel_Prompt.SetActive(_upgradeLevel);
        mainBut_UpgradeStar_Prompt.SetActive(_upgradeStar);
    }
}
