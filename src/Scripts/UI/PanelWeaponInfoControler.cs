/*
 * Shows a weapon's details and switches the right-hand view among the level upgrade, star upgrade,
 * inherit and skin tabs. InitUI fills the left info and selects the upgrade tab. While enabled,
 * the panel listens for group button clicks and for upgrade, weapon-change and currency
 * broadcasts, and reloads the weapon by ID when one names it. The left and right arrows step
 * through the owned weapons held by the PanelWeapon selection panel and wrap at both ends.
 */
using Broadcast;
using UnityEngine;

public class PanelWeaponInfoControler : BaseWin
{
    public PanelweaponInfoUI panelWeaponInfoUI;
    public MainButton mainButton_upgradeLevel;

    public WeaponData _weaponData;

    /// <summary>
    /// Last tab index shown, used to skip repeat clicks; -1 means none, so the next selection
    /// always rebuilds.
    /// </summary>
    private int _lastWith = -1;


    public override void OnEnable()
    {
        base.OnEnable();

        // Each subscription here has a matching removal in OnDisable; without it a disabled panel
        // would keep reacting to clicks and broadcasts.
        MainButton.OnGroupButtonClick += OnButtonClick;
        BroadcastMsg.Instance.AddListener<int>(MSG_HUD.WEAPON_UPGRADE.ToString(), RefreshUI);
        BroadcastMsg.Instance.AddListener(MSG_HUD.REFRESH_GOLD_AND_GEM.ToString(), RefreshMainButtonPrompt);
        BroadcastMsg.Instance.AddListener<int>(MSG_HUD.WEAPON_CHANGE_SUCCESS.ToString(), RefreshUI);

        RefreshLeftRight();
    }

    public override void OnDisable()
    {
        base.OnDisable();

        MainButton.OnGroupButtonClick -= OnButtonClick;
        BroadcastMsg.Instance.ReleaseListener<int>(MSG_HUD.WEAPON_UPGRADE.ToString(), RefreshUI);
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.REFRESH_GOLD_AND_GEM.ToString(), RefreshMainButtonPrompt);
        BroadcastMsg.Instance.ReleaseListener<int>(MSG_HUD.WEAPON_CHANGE_SUCCESS.ToString(), RefreshUI);
    }

    public void InitUI(WeaponData _weaponData)
    {
        this._weaponData = _weaponData;

        panelWeaponInfoUI.InitLeft_Info(_weaponData);
        RefreshMainButtonPrompt();

        mainButton_upgradeLevel.OnClick();
        // Reset after the button click so that OnButtonClick(3, 1) below passes the repeat guard
        // and rebuilds the upgrade view for the new weapon.
        _lastWith = -1;
        GameUIControler.SetTitle(GlobalText.Weapon + GlobalText.UpgradeLevel);

        // Weapons of type 0 get the skin button and all others the inherit button.
        panelWeaponInfoUI.inheritButton.SetActive(_weaponData.WeaponType != 0);
        panelWeaponInfoUI.skinButton.SetActive(_weaponData.WeaponType == 0);
        OnButtonClick(3, 1);
    }

    public void RefreshUI(int weaponID)
    {
        // Reloads base data by ID, so the stored weapon follows the one the broadcast names; the
        // right-hand tab isn't rebuilt here.
        _weaponData = DataManager.GetBaseWeaponData(weaponID);
        panelWeaponInfoUI.InitLeft_Info(_weaponData);
        RefreshMainButtonPrompt();
    }

    public void OnButtonClick(int Group, int which)
    {
        // Only group 3 belongs to this panel; a tab index outside 1 to 4 still records _lastWith
        // and sets the title to the weapon text alone.
        if (Group != 3)
        {
            return;
        }

        if (_lastWith == which)
        {
            return;
        }

        string s1 = GlobalText.Weapon;
        string s2 = string.Empty;
        switch (which)
        {
            case 1:
                s2 = GlobalText.UpgradeLevel;
                panelWeaponInfoUI.InitRight_UpgradeLevel(_weaponData);
                break;
            case 2:
                s2 = GlobalText.UpgradeStar;
                panelWeaponInfoUI.InitRight_UpgradeStar(_weaponData);
                break;
            case 3:
                s2 = GlobalText.Inherit;
                panelWeaponInfoUI.InitRight_Inherit(_weaponData);
                break;
            case 4:
                s2 = GlobalText.Skin;
                panelWeaponInfoUI.InitRight_Skin(_weaponData);
                break;
        }

        _lastWith = which;
        GameUIControler.SetTitle(s1 + s2);
    }

    public void RefreshMainButtonPrompt()
    {
        bool levelUpPrompt = WeaponControler.Instance.WeaponLevelPrompt(_weaponData.Id);
        bool starUpPrompt = WeaponControler.Instance.WeaponStarPrompt(_weaponData.Id);
        
        panelWeaponInfoUI.RefreshMainButtonPrompt(levelUpPrompt, starUpPrompt);
    }

    public void Invoke_Right()
    {
        PanelWeaponSelControler jsonData = (HudManager.Instance.GetHud(HudType.PanelWeapon).BaseWin as PanelWeaponSelControler);
        jsonData.currId ++;
        // Wraps past the end: with three owned weapons, index 2 becomes 3, which exceeds 2, so it
        // goes back to 0.
        if (jsonData.currId > jsonData.weaponDatas_own.Count - 1)
        {
            jsonData.currId = 0;
        }
        // Selects the weapon through the icon's own click handler rather than through InitUI.
        jsonData.weaponIconList[jsonData.currId].OnClick();
    }

    public void Invoke_Left()
    {
        PanelWeaponSelControler jsonData = (HudManager.Instance.GetHud(HudType.PanelWeapon).BaseWin as PanelWeaponSelControler);
        jsonData.currId --;
        // Wraps below zero: index 0 becomes -1 and then the last index.
        if (jsonData.currId < 0)
        {
            jsonData.currId = jsonData.weaponDatas_own.Count - 1;
        }
        jsonData.weaponIconList[jsonData.currId].OnClick();
    }

    public void RefreshLeftRight()
    {
        // The arrows show only while the selection panel is open and holds more than one owned
        // weapon.
        if(HudManager.Instance.GetOpenHud(HudType.PanelWeapon) != null)
        {
            PanelWeaponSelControler jsonData = (HudManager.Instance.GetHud(HudType.PanelWeapon).BaseWin as PanelWeaponSelControler);
            panelWeaponInfoUI.leftButton.SetActive(jsonData.weaponDatas_own.Count > 1);
            panelWeaponInfoUI.rightButton.SetActive(jsonData.weaponDatas_own.Count > 1);
        }
        else
        {
            panelWeaponInfoUI.leftButton.SetActive(false);
            panelWeaponInfoUI.rightButton.SetActive(false);
        }
    }
}
