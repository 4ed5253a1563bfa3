/*
 * Drives one weapon cell in a two-column weapon list. InitData stores the data, places the cell by
 * its index and draws it through RefreshUI. RefreshUI rebuilds the icon, name colour, stars,
 * level, fighting power, attack type, quality background, prompt, equip markers and fragment
 * progress. While enabled, the cell listens for gold/gem refreshes to update its prompt, and for
 * weapon upgrade and change messages to redraw. OnClick sends the weapon to a panel, choosing it
 * by which HUD panels are currently open.
 */
using System;
using UnityEngine;
using Broadcast;

public class WeaponIconScript : MonoBehaviour {
    /// <summary>
    /// Cell index in the list, used for placement and handed to the selection panel. It is separate
    /// from mWeaponId, the weapon's data ID.
    /// </summary>
    int mId;
    public Transform weaponIcon;
	public Transform currStar;
    public Transform starBg;
	public UILabel weaponName;
	public UILabel weaponLevel;
	public UILabel weaponFighting;
	public GameObject prompt;
	public GameObject equipedIcon;
	public GameObject equipedIcon_Partner;
    public GameObject fragmentRoot;
	public UILabel fragmentCount;
	public UISlider uislider;
	public Transform attributeRestraint;
	public UI2DSprite qualityBg;
	public Sprite[] m_bgSprites;  //Size of this array == max Quality

    public WeaponEquipeFlag equipeFlag;

    public UILabel VIPWeaponLeft;

    WeaponData mWeaponData;

    public int mWeaponId;

    /// <summary>
    /// Set at the end of InitData, so enabling a cell before it has data skips the prompt refresh.
    /// </summary>
    bool mInitFlag = false;

	public void OnEnable() {
        BroadcastMsg.Instance.AddListener(MSG_HUD.REFRESH_GOLD_AND_GEM.ToString(), RefreshPrompt);
        BroadcastMsg.Instance.AddListener<int>(MSG_HUD.WEAPON_UPGRADE.ToString(), RefreshUI);
        BroadcastMsg.Instance.AddListener<int>(MSG_HUD.WEAPON_CHANGE_SUCCESS.ToString(), RefreshUI);

        if(mInitFlag)
        {
            RefreshPrompt();
        }
	}
    public void OnDisable()
    {
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.REFRESH_GOLD_AND_GEM.ToString(), RefreshPrompt);
        BroadcastMsg.Instance.ReleaseListener<int>(MSG_HUD.WEAPON_UPGRADE.ToString(), RefreshUI);
        BroadcastMsg.Instance.ReleaseListener<int>(MSG_HUD.WEAPON_CHANGE_SUCCESS.ToString(), RefreshUI);
    }

    /// <summary>
	/// Initialize weapon data for each item.
	/// </summary>
	/// <param name="weaponData">weapon data.</param>
    public void InitData( int id, WeaponData weaponData, bool isNextLine = false,
            bool haveNoOwn = false)
	{
        mWeaponData = weaponData;
        mWeaponId = mWeaponData.Id;
        mId = id;
        RefreshUI(weaponData.Id);
        bool owned = Util.IsHaveWeapon(weaponData.Id);
		float offset = (owned || haveNoOwn) ? 0f : -35f;
        int pos = mId;
        if(isNextLine)
        {
            pos = mId + 1;
        }

        // Two columns 315 units apart and rows 93.5 units apart. For example, index 3 gives x =
        // 315, y = -93.5. If unowned, -35 more gives -128.5. With isNextLine the cell moves one
        // slot on, so index 3 lands at x = 0, y = -187.
        transform.localPosition = new Vector3(315f * (pos % 2) , -93.5f * (pos / 2) + offset , 0f);
        mInitFlag = true;

        // The VIP remaining text is set only for weapons present in the VIP ownership table.
        if (GameRunningData.Instance.Vip_WeaponOwn.ContainsKey(mWeaponId))
        {
            VIPWeaponLeft.text =String.Format(GlobalText.VIPLeft, GameRunningData.Instance.Vip_WeaponOwn[mWeaponId]);
        }
	}

	
    /// <summary>
    /// For broadcasts, a cell that is not equipped redraws only when GetOriginalIDEqual matches the
    /// incoming ID to its own. Equipped cells redraw on every message. equipeFlag comes from the
    /// previous SetEquiped call, since SetEquiped runs at the end of this method.
    /// </summary>
    private void RefreshUI( int weaponId )
    {
        if(equipeFlag == WeaponEquipeFlag.None && !Util.GetOriginalIDEqual(weaponId, mWeaponId))
        {
            return;
        }
        WeaponData _weaponData = DataManager.GetBaseWeaponData(mWeaponId);
        weaponIcon.DestroyAllChild();
        // A weapon with no icon prefab keeps an empty icon root after the clear.
        if (!string.IsNullOrEmpty(_weaponData.IconPrefab))
        {
            GameObject _temp = PoolManager.Instance.BorrowResource(_weaponData.IconPrefab);
            Transform _childGo = _temp.transform;
            weaponIcon.AttachChild(_childGo, true);

            _childGo.localPosition = Vector3.zero;
            _childGo.localRotation = Quaternion.identity;
            _childGo.localEulerAngles = Vector3.zero;
            _childGo.localScale = Vector3.one;
            _childGo.GetComponent<Weapon>().updateUI(_weaponData, null);
        }
		bool isOwn = Util.IsHaveWeapon(_weaponData.Id);
        SetWeaponNameColor(_weaponData.Name, isOwn);
        int weaponStarId = Util.GetCurMaxStarID(true, _weaponData.Id);
        weaponStarId = Util.GetWeaponHeroLevelID(weaponStarId);
        currStar.SetChildActiveForStar(weaponStarId);
        starBg.SetChildActiveForStar(Util.GetMaxStar(true, _weaponData.Id));
		if(weaponLevel != null)
		{
			if(isOwn)
			{
				weaponLevel.gameObject.SetActive(true);
				weaponLevel.text = Util.GetLevel(Util.GetCurrMaxID(true, _weaponData.Id)).ToString();
			}
			else
			{
				weaponLevel.gameObject.SetActive(false);
			}
		}
		if (weaponFighting != null) {
            weaponFighting.text=WeaponControler.Instance.GetCurDisplayFinalOveall(_weaponData.Id,true).ToString();
		}
		if(attributeRestraint != null)
		{
			attributeRestraint.SetChildActive(_weaponData.AttackType.ToString());
		}
		if (qualityBg != null) {
			// Quality is 1-based, so quality 1 uses m_bgSprites[0]. A quality above the array
			// length logs an error instead.
			if(_weaponData.Quality > m_bgSprites.Length)
			{
				Debug.LogError("Data of weapon quality is wrong!!!");
			}
			else
			{
				qualityBg.sprite2D = m_bgSprites [_weaponData.Quality - 1];
			}
		}
        RefreshPrompt();
		SetEquiped();
		SetFragment(isOwn);
    }

    private void SetWeaponNameColor(string name, bool owned)
    {
         weaponName.text = name;
        if (owned)
        {
            // Owned names take the colour at Quality - 1. Unowned names are grey.
            weaponName.color = GlobalText.WeaponQualityColor[mWeaponData.Quality - 1];
        }
        else
        {
            weaponName.color = new Color(0.44f, 0.44f, 0.44f, 1f);
        }
    }

    /// <summary>
    /// At max stars the fragment bar is hidden. Otherwise it shows progress towards the next star,
    /// or towards unlocking an unowned weapon. For example, 6 fragments against a need of 20 sets
    /// the slider to 0.3.
    /// </summary>
    private void SetFragment(bool owned)
    {
        fragmentRoot.SetActive(true);
        int frag = FragmentUtils.GetWeaponFragment(mWeaponData.Id);
        if(owned)
        {
            int currStarId = Util.GetCurMaxStarID(true, mWeaponData.Id);
            WeaponStarUpgrades upgrades = null;
            
            if(Util.GetLevel(currStarId) >= Util.GetMaxStar(true, mWeaponData.Id))
            {
                fragmentRoot.SetActive(false);
                return;
            }
            else
            {
                upgrades = WeaponControler.Instance.GetWeaponStarUpgradesData(currStarId);
                fragmentCount.text = string.Format(GlobalText.LevelText, frag.ToString(), upgrades.Fragment);
                uislider.value = (float)frag / (float)upgrades.Fragment;
            }
        }
        else
        {
            fragmentCount.text = string.Format(GlobalText.LevelText, frag.ToString(), mWeaponData.FragmentTotal);
            uislider.value = (float)frag / (float)mWeaponData.FragmentTotal;
        }
    }

	/// <summary>
	/// Branch order decides the route. Unowned weapons open the get-weapon panel. An open inherit
	/// panel receives the ID and closes. The list with no change panel opens the info panel and
	/// stores the index. An open change panel equips the weapon if it is unequipped, or else
	/// closes.
	/// </summary>
	public void OnClick() {
        if(mWeaponData == null)
        {
            mWeaponData = DataManager.GetBaseWeaponData(mWeaponId);
        }
        if (!Util.IsHaveWeapon(mWeaponId)) //还未拥有
        {
			(HudManager.Instance.OpenHud(HudType.PanelGetWeapon).BaseWin as PanelGetWeaponControler).InitUI(mWeaponData);
		} else if ( HudManager.Instance.GetOpenHud(HudType.PanelWeaponInherit) != null ) {
            BroadcastMsg.Instance.Broadcast<int>(MSG_HUD.WEAPON_INHERIT_CHANGE.ToString(), mWeaponData.Id);
			HudManager.Instance.GetOpenHud(HudType.PanelWeaponInherit).BaseWin.CloseOwn();
		} else if (HudManager.Instance.GetHud(HudType.PanelWeapon) != null 
                    && HudManager.Instance.GetOpenHud(HudType.PanelChangeWeapon) == null ) {
            (HudManager.Instance.GetHud(HudType.PanelWeapon).BaseWin as PanelWeaponSelControler).currId = mId;

            (HudManager.Instance.OpenHud(HudType.PanelWeaponInfo).BaseWin as PanelWeaponInfoControler).InitUI(mWeaponData);
		} else if (HudManager.Instance.GetOpenHud(HudType.PanelChangeWeapon) != null) {
            if (WeaponControler.Instance.IsWeaponEquip(mWeaponId) == -1) {
                (HudManager.Instance.GetOpenHud(HudType.PanelChangeWeapon).BaseWin as PanelHeroWeaponChangeControler).RefreshEquipeWeapon(mWeaponData);
			} else {
				HudManager.Instance.GetOpenHud(HudType.PanelChangeWeapon).BaseWin.CloseOwn();
			}
		} 
	}
	/// <summary>
	/// An equip state of 1 means main equipped and 2 means partner equipped. Any other value leaves
	/// the flag at None.
	/// </summary>
	public void SetEquiped() {
        equipeFlag = WeaponEquipeFlag.None;
        if (WeaponControler.Instance.IsWeaponEquip(mWeaponId) == 1)
        {
			equipeFlag = WeaponEquipeFlag.Equipe;
        }
        else if(WeaponControler.Instance.IsWeaponEquip(mWeaponId) == 2)
        {
			equipeFlag = WeaponEquipeFlag.PartnerEquipe;
		}
		equipedIcon.SetActive(equipeFlag == WeaponEquipeFlag.Equipe);
		equipedIcon_Partner.SetActive(equipeFlag == WeaponEquipeFlag.PartnerEquipe);
				
	}
	public void SetPrompt(bool promptFlag) {
		// SetActive is called only when the prompt's state actually has to change.
		if ( promptFlag && !prompt.activeSelf) {

			prompt.SetActive(true);
		} else if (!promptFlag && prompt.activeSelf){
			prompt.SetActive(false);
		}
	}
    private void RefreshPrompt()
    {
        // The prompt shows if either a level upgrade or a star upgrade is flagged.
        bool levelPrompt = WeaponControler.Instance.WeaponLevelPrompt(mWeaponId);
        bool starPrompt = WeaponControler.Instance.WeaponStarPrompt(mWeaponId);
        SetPrompt(levelPrompt || starPrompt);
    }
}
