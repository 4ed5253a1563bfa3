/*
 * Builds the weapon selection grid. InitData stops any running build and starts the InitWeapons
 * coroutine. That coroutine lists owned weapons under a header, then unowned ones by fragment
 * count, adding one icon every 0.05 seconds. The grid is rebuilt on tab clicks and on
 * WEAPON_BUY_SUCCESS using the last attack type. CloseOwn stops the coroutine before clearing the
 * grid, and OnEnable may show an opening gift.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PanelWeaponSelControler : BaseWin
{
    public Transform weaponUIGrid;
    public static bool initWeaponFlag;
    public List<WeaponData> weaponDatas_own;
    public List<WeaponData> weaponDatas_notOwn;
    public List<WeaponIconScript> weaponIconList;
    public int currAttackType;
    public int currId;
    public MainButton allButton;
    public bool firstInit;

    /// <summary>
    /// Holds the running InitWeapons coroutine so that InitData and CloseOwn can stop it.
    /// </summary>
    IEnumerator curr;
    int _lastWitch = -2;
    public override void OnEnable()
    {
        base.OnEnable();
        GameUIControler.SetTitle(GlobalText.Weapon);
        MainButton.OnGroupButtonClick += OnButtonClick;
        Broadcast.BroadcastMsg.Instance.AddListener<int>(MSG_HUD.WEAPON_BUY_SUCCESS.ToString(), RefreshAllWeapon);
        _lastWitch = -2;
        ShowGift();
        // Makes the first build after enabling wait half a second before touching the grid.
        firstInit = true;
    }

    public override void OnDisable()
    {
        base.OnDisable();
        MainButton.OnGroupButtonClick -= OnButtonClick;
        Broadcast.BroadcastMsg.Instance.ReleaseListener<int>(MSG_HUD.WEAPON_BUY_SUCCESS.ToString(), RefreshAllWeapon);
    }

    public void InitData(int attackType = -1)
    {
        // Stopping the previous build keeps two coroutines from adding icons to the same grid at
        // once.
        if (curr != null)
        {
            StopCoroutine(curr);
        }

        curr = InitWeapons(attackType);
        StartCoroutine(curr);
    }

    IEnumerator InitWeapons(int attackType = -1)
    {
        if (firstInit)
        {
            yield return new WaitForSeconds(0.5f);
            firstInit = false;
        }
        weaponUIGrid.DestroyAllChild();

        // Remembered so RefreshAllWeapon can rebuild with the same filter.
        currAttackType = attackType;

        SpringPanel.Begin(weaponUIGrid.parent.gameObject, new Vector3(30, 3, 0), 13);
        weaponIconList = new List<WeaponIconScript>();
        weaponDatas_own = new List<WeaponData>();
        weaponDatas_notOwn = new List<WeaponData>();
        List<WeaponData> weaponDatas_notOwn_noFragment = new List<WeaponData>();
        List<WeaponData> weaponDatas_all = WeaponControler.Instance.GetAllWeaponDataShouldShow();

        for (int i = 0; i < weaponDatas_all.Count; i++)
        {
            WeaponData weaponData = weaponDatas_all[i];

            if (attackType != -1 && weaponData.AttackType != attackType)
                continue;
            // Each weapon lands in exactly one bucket: owned, not owned with fragments, or not
            // owned without fragments.
            if (Util.IsHaveWeapon(weaponData.Id))
                weaponDatas_own.Add(weaponData);
            else if (FragmentUtils.GetWeaponFragment(weaponData.Id) > 0)
                weaponDatas_notOwn.Add(weaponData);
            else
                weaponDatas_notOwn_noFragment.Add(weaponData);
        }

        weaponDatas_notOwn.Sort((WeaponData w1, WeaponData w2) =>
        {
            // Sorts by fragment count in descending order: w1 with 5 and w2 with 8 returns 3, so
            // w2 comes first.
            return FragmentUtils.GetWeaponFragment(w2.Id) - FragmentUtils.GetWeaponFragment(w1.Id);
        });
        // Weapons without fragments follow the sorted ones in catalogue order, forming one unowned
        // list.
        for (int i = 0; i < weaponDatas_notOwn_noFragment.Count; i++)
        {
            weaponDatas_notOwn.Add(weaponDatas_notOwn_noFragment[i]);
        }

        if (weaponDatas_own.Count != 0)
        {
            Transform ownIconSplit = PoolManager.Instance.BorrowResource(PoolManager.WeaponIconScrollViewSplitFilePath).transform;
            ownIconSplit.GetComponentInChildren<UILabel>().text = "已获得武器";

            weaponUIGrid.AttachChild(ownIconSplit);
            // The owned header sits at the fixed top slot of the grid.
            ownIconSplit.localPosition = new Vector3(150.5f, 64, 0);

            yield return new WaitForSeconds(0.05f);
        }

        int allCount = 0;
        for (int i = 0; i < weaponDatas_own.Count; i++)
        {
            WeaponData weaponData_own = weaponDatas_own[i];
            Transform weaponIconScrollView = PoolManager.Instance.BorrowResource(PoolManager.WeaponIconScrollViewFilePath).transform;
            weaponIconScrollView.name = weaponData_own.Id.ToString();
            weaponUIGrid.AttachChild(weaponIconScrollView);
            WeaponIconScript weaponIconScript = weaponIconScrollView.GetComponent<WeaponIconScript>();
            weaponIconList.Add(weaponIconScript);

            weaponIconScript.InitData(allCount, weaponData_own, false, false);
            allCount++;
            yield return new WaitForSeconds(0.05f);
        }

        if (weaponDatas_notOwn.Count > 0)
        {
            Transform iconSplit = PoolManager.Instance.BorrowResource(PoolManager.WeaponIconScrollViewSplitFilePath).transform;
            weaponUIGrid.AttachChild(iconSplit);
            if (allCount > 0)
            {
                // Places the unowned header below the owned rows, two icons per row: 5 owned gives
                // (5-1)/2 = 2 rows of 93.5, so y = -187 - 65 = -252; with 1 owned, y = -65.
                iconSplit.localPosition = new Vector3(150.5f, -93.5f * ((allCount - 1) / 2) - 65, 0);
            }
            else
            {
                // With no owned icons the unowned header takes the top slot that the owned header
                // would use.
                iconSplit.localPosition = new Vector3(150.5f, 64, 0);
            }
            iconSplit.GetComponentInChildren<UILabel>().text = "未解锁武器";

            for (int i = 0; i < weaponDatas_notOwn.Count; i++)
            {
                WeaponData weaponData_notOwn = weaponDatas_notOwn[i];
                Transform weaponIconScrollView = PoolManager.Instance.BorrowResource(PoolManager.WeaponIconScrollViewFilePath).transform;
                weaponIconScrollView.name = weaponData_notOwn.Id.ToString();
                weaponUIGrid.AttachChild(weaponIconScrollView);
                WeaponIconScript weaponIconScript = weaponIconScrollView.GetComponent<WeaponIconScript>();
                weaponIconList.Add(weaponIconScript);
                // The third argument is true when the owned count is odd and the fourth when none
                // are owned; 3 owned passes true and false.
                weaponIconScript.InitData(allCount, weaponData_notOwn, weaponDatas_own.Count % 2 != 0, weaponDatas_own.Count == 0);
                allCount++;

                yield return new WaitForSeconds(0.05f);
            }
        }
    }

    public void OnButtonClick(int Group, int which)
    {
        if (Group != (int)MainButton.MainButton_Type.PanelWeaponSelControler)
            return;

        if (_lastWitch == which)
            return;

        InitData(which);
        _lastWitch = which;
    }

    void RefreshAllWeapon(int weapinID)
    {
        // Ignores the bought weapon's id and rebuilds the whole grid with the current filter.
        InitData(currAttackType);
    }

    void ShowGift()
    {
        // Skips the gift while a guide step is active in the guide panel.
        if (HudManager.Instance.GetOpenHud(HudType.PanelGuide) != null
            && (HudManager.Instance.GetOpenHud(HudType.PanelGuide).BaseWin as GuideUIControler).currGuide != null)
        {
            return;
        }

        // Shows the gift only when the ShowOpenGift setting is 1 and the GameUIControler flag is
        // not yet set; the flag is set at once, so it does not show again on later enables.
        if (!GameUIControler.m_pIns.weaponGiftIsShow
            && PGIAPManager.sharedInstance.ShowOpenGift == 1)
        {
            GiftControler.Instance.ShowWeaponGiftWhenOpen();
            GameUIControler.m_pIns.weaponGiftIsShow = true;
        }
    }

    public override void CloseOwn()
    {
        // 比关闭界面更晚的地方（比如这个类的 DestroyAllChild）被执行后会报错，
        // 需要先停止正在执行的协程.
        if (curr != null)
        {
            StopCoroutine(curr);
        }
        weaponUIGrid.DestroyAllChild();
        base.CloseOwn();
    }
}
