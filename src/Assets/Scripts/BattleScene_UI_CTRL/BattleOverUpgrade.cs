/*
 * Fills the end-of-battle panel: player level and experience, combat power, currency, the hero
 * with its weapons, and the partners with their first weapons. It then chooses which of the
 * next-level and retry buttons to show. InitAllData runs on every enable and again on
 * REFRESH_PLAY_EXPERIENCE, rebuilding all slots from pooled items each time. NextLevel and Again
 * both go through OpenLevel, which checks that the level exists, its zone is unlocked and attempts
 * remain before loading the battle scene. Closing the panel loads the level selection scene
 * instead.
 */
using UnityEngine;

public class BattleOverUpgrade : BaseWin
{
    public UILabel fighting;
    public PriceIcon m_Price;

    public UISlider experienceBar;
    public UILabel experienceText;
    public UILabel playerLevel;
    public UILabel playerLevel2;
     
    public Transform heroRoot;
    public Transform[] heroWeaponRoot;
    public Transform[] partnerRoot;
    public Transform[] partnerWeaponRoot;
     
    public GameObject btn_NextLevel;
    public GameObject btn_Again;
    public UILabel unLockTip;
    public GameObject unLockClose;
 

    public void InitAllData()
    { 
        // Missing saved values default to level 1 with 0 experience.
        int player_Level = GameRunningData.LoadData(Pref_Key.Player_Level.ToString(), 1);
        int player_Experience = GameRunningData.LoadData(Pref_Key.Player_Experience.ToString(), 0);

        RefreshGoldAndGem();
        RefreshFighting();

        PlayerUpgradesData pud = null ;
        // Levels of 60 and above use the upgrade row for level 59.
        if (player_Level >= 60)
        {//not change here
            pud = DataManager.PlayerUpgrades.GetObject(59);
        }
        else
        {
            pud = DataManager.PlayerUpgrades.GetObject(player_Level);
        }
        experienceText.text = string.Format(GlobalText.LevelText, player_Experience, pud.Experience);
        playerLevel.text = player_Level.ToString();
        playerLevel2.text = player_Level.ToString();
        // The bar shows the fraction of the level's required experience, so 300 of 1000 fills it
        // to 0.3.
        experienceBar.value = ((float)player_Experience) / pud.Experience;
         
        GameObject regionItem;
        //英雄
        regionItem = PoolManager.Instance.BorrowResource(PoolManager.BattleOverUpgradeItemFilePath);
        // Each root is cleared before a pooled item is attached, so a rebuild does not leave
        // duplicate entries.
        heroRoot.DestroyAllChild();
        heroRoot.AttachChild(regionItem.transform);
        regionItem.GetComponent<BattleOverUpgradeItem>().InitData(false, GameRunningData.Instance.BattleHero.HeroId);
        //英雄武器

        int t = 0;
        // Null weapons and weapons with ID 0 are skipped. The rest fill heroWeaponRoot from index
        // 0 upward with no gaps.
        for (int i = 0; i < GameRunningData.Instance.BattleHero.Weapons.Length; i++)
        {
            BattleWeapon bw = GameRunningData.Instance.BattleHero.Weapons[i];
            if (bw == null || bw.WeaponId == 0)
            {
                continue;
            }
            heroWeaponRoot[t].DestroyAllChild();
            regionItem = PoolManager.Instance.BorrowResource(PoolManager.BattleOverUpgradeItemFilePath);
            heroWeaponRoot[t].AttachChild(regionItem.transform);
            regionItem.GetComponent<BattleOverUpgradeItem>().InitData(true, bw.WeaponId);
            t++;
        }

        // Pads the hero's three weapon slots with empty items using ID -2. With one weapon, slots
        // 1 and 2 are padded.
        for (int i = t; i < 3; i++)
        {
            heroWeaponRoot[t].DestroyAllChild();
            regionItem = PoolManager.Instance.BorrowResource(PoolManager.BattleOverUpgradeItemEmptyFilePath);
            heroWeaponRoot[t].AttachChild(regionItem.transform);
            regionItem.GetComponent<BattleOverUpgradeItem>().InitData(true, -2);
            t++;
        }
        
        int k = 0;
        foreach (BattleHeroData bhd in GameRunningData.Instance.BattleAllPartners)
        {
            // Partners that are null or have EquipIndex -1 are skipped. At most three partners are
            // shown, each with its first weapon in the matching weapon slot.
            if (bhd == null || bhd.EquipIndex == -1)
            {
                continue;
            }
            if (k > 2)
            {
                break;
            } 
 
            regionItem = PoolManager.Instance.BorrowResource(PoolManager.BattleOverUpgradeItemFilePath);
            partnerRoot[k].DestroyAllChild();
            partnerRoot[k].AttachChild(regionItem.transform);
            regionItem.GetComponent<BattleOverUpgradeItem>().InitData(false, bhd.HeroId);

            partnerWeaponRoot[k].DestroyAllChild();
            BattleWeapon bw = bhd.Weapons[0];
            regionItem = PoolManager.Instance.BorrowResource(PoolManager.BattleOverUpgradeItemFilePath);
            partnerWeaponRoot[k].AttachChild(regionItem.transform);
            regionItem.GetComponent<BattleOverUpgradeItem>().InitData(true, bw.WeaponId);
            k++;

        }

        // Remaining partner slots below index 2 get empty items using ID -1. With no partner
        // shown, slots 0 and 1 are filled.
        for (int i = k; i < 2; i++)
        {
            regionItem = PoolManager.Instance.BorrowResource(PoolManager.BattleOverUpgradeItemEmptyFilePath);
            partnerRoot[k].DestroyAllChild();
            partnerRoot[k].AttachChild(regionItem.transform);
            regionItem.GetComponent<BattleOverUpgradeItem>().InitData(false, -1);

            partnerWeaponRoot[k].DestroyAllChild();
            regionItem = PoolManager.Instance.BorrowResource(PoolManager.BattleOverUpgradeItemEmptyFilePath);
            partnerWeaponRoot[k].AttachChild(regionItem.transform);
            regionItem.GetComponent<BattleOverUpgradeItem>().InitData(true, -1);
            k++;
        }

        // Both buttons default to allowed, so level types not handled below keep both.
        bool canNextLevel = true;
        bool canAgain = true;
        string upgradeTitle = string.Empty;

        // After a win, the level type decides the buttons; after a loss, only retry is offered.
        if (GameRunningData.Instance.LastResult)
        { 
            LevelData ld = DataManager.Levels.GetObject(GameRunningData.Instance.LevelId);
            if (ld.Type == (int)Level_Type.Level_TJL)
            {
                canNextLevel = false; 
                // TJL levels never offer a next level, and retry needs attempts left for the
                // level's TJL type.
                canAgain = GameRunningData.GetTJLTypeCount(Util.GetTJLType(ld.Id)) > 0;
            }
            else if (ld.Type == (int)Level_Type.Level_Endless)
            {
                canNextLevel = false;
                // Endless levels use the attempt count of TJL type 8 for retry.
                canAgain = GameRunningData.GetTJLTypeCount(8) > 0;
            }
            else if (ld.Type == (int)Level_Type.Level_normal)
            {
                // When the saved Last_Level is below the current level, the upgrade row for this
                // level ID supplies an unlock message.
                int a = GameRunningData.LoadData(Pref_Key.Last_Level.ToString(), 1);
                if (a < GameRunningData.Instance.CurrLevel)
                {
                    PlayerUpgradesData data = DataManager.PlayerUpgrades.GetObject(GameRunningData.Instance.LevelId);
                    if (data != null && !string.IsNullOrEmpty(data.UnLockTitle))
                    {
                        upgradeTitle = string.Format(GlobalText.BattleOverUpgrade_Unlock, data.UnLockTitle);
                    }
                }

                LevelData next = DataManager.Levels.GetObject(GameRunningData.Instance.LevelId + 1);
                // The next level is offered only when the next ID exists and its zone is unlocked.
                if (next == null || Util.ZoneIsLock(next.ZoneId))//not change here
                {
                    canNextLevel = false;
                }
            }
            else if (ld.Type == (int)Level_Type.Level_hard)
            {
                // Hard levels also need attempts left: this level's count for retry and the next
                // level's count for moving on.
                canAgain = GameRunningData.GetHardLevelCount(ld.Id) > 0;
                LevelData next = DataManager.Levels.GetObject(GameRunningData.Instance.LevelId + 1);
                if (next == null || Util.ZoneIsLock(next.ZoneId))//not change here
                {
                    canNextLevel = false;
                }
                else
                {
                    canNextLevel = GameRunningData.GetHardLevelCount(ld.Id+1) > 0;
                }
            }
        }
        else
        {
            canNextLevel = false;
            canAgain = true;
        }

        // An unlock message hides both buttons and shows the tip with its close button instead.
        if (string.IsNullOrEmpty(upgradeTitle))
        { 
            unLockTip.text = string.Empty;
            unLockClose.SetActive(false);
            // When only one button is shown, it moves to (0, -208, 0) to take the centre slot.
            if (canAgain)
            {
                if (canNextLevel)
                {
                    btn_NextLevel.SetActive(true);
                    btn_Again.SetActive(true);
                }
                else
                {
                    btn_NextLevel.SetActive(false);
                    btn_Again.SetActive(true);
                    btn_Again.transform.localPosition = new Vector3(0, -208, 0);
                }
            }
            else
            {
                if (canNextLevel)
                {
                    btn_NextLevel.SetActive(true);
                    btn_Again.SetActive(false);
                    btn_NextLevel.transform.localPosition = new Vector3(0, -208, 0);
                }
                else
                {
                    btn_NextLevel.SetActive(false);
                    btn_Again.SetActive(false);
                }
            }
        }
        else
        {
            btn_NextLevel.SetActive(false);
            btn_Again.SetActive(false);
            unLockTip.text = upgradeTitle;
            unLockClose.SetActive(true);
        }

    }

    public override void OnEnable()
    {
        base.OnEnable(); 
        InitAllData();
        // REFRESH_PLAY_EXPERIENCE rebuilds the whole panel, not just the experience bar.
        Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.REFRESH_GOLD_AND_GEM.ToString(), this.RefreshGoldAndGem);
        Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.REFRESH_PLAY_EXPERIENCE.ToString(), this.InitAllData);
        Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.REFRESH_FIGHTING.ToString(), this.RefreshFighting);
    }

    public override void OnDisable()
    {
        base.OnDisable(); 
        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.REFRESH_PLAY_EXPERIENCE.ToString(), this.InitAllData);
        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.REFRESH_GOLD_AND_GEM.ToString(), this.RefreshGoldAndGem);
        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.REFRESH_FIGHTING.ToString(), this.RefreshFighting);
    }

    private void RefreshGoldAndGem()
    {
        m_Price.UpdatePrice();
    }

    private void RefreshFighting()
    {
        fighting.text = FightingControler.GetAllFighting().ToString();
    }

    /// <summary>
    /// The target is the level whose ID is one above the current LevelId.
    /// </summary>
    public void NextLevel()
    {
        OpenLevel(DataManager.Levels.GetObject(GameRunningData.Instance.LevelId + 1));
    }

    public void Again()
    {
        LevelData ld = DataManager.Levels.GetObject(GameRunningData.Instance.LevelId);
        OpenLevel(ld);
    }

    private void OpenLevel(LevelData m_LevelData)
    {
        if (m_LevelData == null || Util.ZoneIsLock(m_LevelData.ZoneId))//not change here
        {
            (HudManager.Instance.OpenHud(HudType.PanelSimpleDialog).BaseWin as SimpleDialog).ShowTips(GlobalText.LevelNotOpened);
            return;
        }

        if (m_LevelData.Type == (int)Level_Type.Level_hard)
        {
            if (GameRunningData.GetHardLevelCount(m_LevelData.Id) <= 0)
            {
                (HudManager.Instance.OpenHud(HudType.PanelSimpleDialog).BaseWin as SimpleDialog).ShowTips(GlobalText.NotEnoughTimes);
                return;
            }
        }
        else if (m_LevelData.Type == (int)Level_Type.Level_TJL)
        {
            if (GameRunningData.GetTJLTypeCount(Util.GetTJLType(m_LevelData.Id)) <= 0)
            {
                (HudManager.Instance.OpenHud(HudType.PanelSimpleDialog).BaseWin as SimpleDialog).ShowTips(GlobalText.NotEnoughTimes);
                return;
            }
        }

        // The chosen level becomes the current LevelId, and LastResult is reset to true before the
        // loading panel loads the battle scene.
        GameRunningData.Instance.LevelId = m_LevelData.Id;

        CollectInfoManager.LevelStart(GameRunningData.Instance.LevelId.ToString());
        AudioManager.PlaySound(AudioManager.ClickFilePath, 0.1f, 1);
        GameRunningData.Instance.LastResult = true;

        //not change here
        (HudManager.Instance.OpenHud(HudType.PanelLoading).BaseWin as Loading).ApplicationLoadLevel(SceneName.Battle);

    }

    public override void CloseOwn()
    {
        base.CloseOwn();
        //not change here
        (HudManager.Instance.OpenHud(HudType.PanelLoading).BaseWin as Loading).ApplicationLoadLevel(SceneName.Level);
    }
}
