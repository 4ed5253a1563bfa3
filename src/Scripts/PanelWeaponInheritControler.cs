/*
 * Lists the owned weapons that can be consumed to raise a given base weapon. InitWeapons collects
 * candidates once per call. RefreshUI filters those candidates by attack type and rebuilds the
 * icon grid. Group button clicks in this panel's MainButton group pick the attack type. A click on
 * the tab that is already active is ignored.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 武器吞噬.
/// ！！！克隆自 PanelWeaponSel
/// </summary>
public class PanelWeaponInheritControler : BaseWin
{
    public Transform weaponUIGrid;
    public List<WeaponData> weaponDatas_own;
    public List<WeaponIconScript> weaponIconList;
    private int mweaponIndex;
    /// <summary>
    /// -2 differs from every tab value, including -1, which RefreshUI treats as no filter, so the
    /// first click after enabling always refreshes.
    /// </summary>
    int _lastWitch = -2;
    public override void OnEnable()
    {
        base.OnEnable();

        MainButton.OnGroupButtonClick += OnButtonClick;
        _lastWitch = -2;
    }

    public override void OnDisable()
    {
        base.OnDisable();

        MainButton.OnGroupButtonClick -= OnButtonClick;
    }

    public void InitWeapons(int weaponId)
    {
        weaponDatas_own = new List<WeaponData>();
        List<WeaponData> weaponDatas_all = WeaponControler.Instance.GetAllWeaponDataShouldShow();
        for (int i = 0; i < weaponDatas_all.Count; i++)
        {
            WeaponData weaponData = weaponDatas_all[i];
            // A candidate is kept only if it is owned, has a nonzero WeaponType, has a hero level
            // tier strictly above the base weapon's, and has a different original id from the base
            // weapon.
            if (!Util.IsHaveWeapon(weaponData.Id))
                continue;

            if (weaponData.WeaponType == 0)
                continue;

            // Equal tiers are skipped: a candidate at tier 3 against a base at tier 3 does not
            // appear.
            if (Util.GetWeaponHeroLevelID(Util.GetCurrMaxID(true, weaponData.Id)) <= Util.GetWeaponHeroLevelID(Util.GetCurrMaxID(true, weaponId)))
                continue;

            if (!Util.GetOriginalIDEqual(weaponData.Id, weaponId))
                weaponDatas_own.Add(weaponData);
        }
        RefreshUI();
    }

    public void RefreshUI(int attackType = -1)
    {
        // Springs the scroll view back to a fixed offset so the rebuilt grid starts in view.
        SpringPanel.Begin(weaponUIGrid.parent.gameObject, new Vector3(0, 22, 0), 13);

        List<WeaponData> ownWeapons = new List<WeaponData>();
        for (int i = 0; i < weaponDatas_own.Count; i++)
        {
            WeaponData weaponData = weaponDatas_own[i];
            // attackType -1 keeps every candidate; any other value keeps only matching AttackType.
            if (attackType != -1 && weaponData.AttackType != attackType)
                continue;
            ownWeapons.Add(weaponData);
        }

        weaponUIGrid.DestroyAllChild();

        for (int i = 0; i < ownWeapons.Count; i++)
        {
            var item = ownWeapons[i];
            Transform weaponIconScrollView = PoolManager.Instance.BorrowResource(PoolManager.WeaponIconScrollViewFilePath).transform;
            weaponUIGrid.AttachChild(weaponIconScrollView);
            WeaponIconScript weaponIconScript = weaponIconScrollView.GetComponent<WeaponIconScript>();
            weaponIconList.Add(weaponIconScript);
            weaponIconScript.InitData(i, item, false, false);
        }
    }

    public void OnButtonClick(int Group, int which)
    {
        if (Group != (int)MainButton.MainButton_Type.PanelWeaponInheritControler)
            return;

        // Repeated clicks on the active tab are ignored, so the grid is not rebuilt needlessly.
        if (_lastWitch == which)
            return;

        RefreshUI(which);
        _lastWitch = which;
    }
}
