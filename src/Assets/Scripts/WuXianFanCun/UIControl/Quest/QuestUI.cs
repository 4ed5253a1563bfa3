/*
 * Fills a quest detail panel from one LevelData. It covers rewards, loot, score targets, star
 * record, title, recommended power, VIP tier and, for gold levels, collected coins. The reward row
 * and the lock state depend on whether the level is a TJL level. Every UI field is optional and is
 * skipped when it is unassigned. InitData is the single entry point, and it can be overridden.
 * mLevelData and mRewardData stay set after the call.
 */
using UnityEngine;
using System.Collections.Generic;

public class QuestUI : MonoBehaviour
{
    public UILabel m_GoldText;
    public UILabel experienceText;
    public UILabel m_Title;
    public UILabel scoreTarget1;
    public UILabel scoreTarget2;
    public UILabel scoreTarget3;
    public Transform scoreStars;
    public UILabel m_TJLTargetTip;
    public LootFragmentUI lootFragmentUI;
    public UILabel m_Fighting;
    public UILabel m_curFighting;
    public Transform attributeRestraint;
    /// <summary>
    /// Set to the boss's ZombieData for Boss objectives, and cleared for every other objective type
    /// except Escape.
    /// </summary>
    private ZombieData bossZombieData;
  

    /// <summary>
    /// Lock overlay for TJL levels that are not yet reachable. When it is shown, the team and
    /// battle buttons are hidden.
    /// </summary>
    public GameObject lockMask;
    public GameObject btn_Team;
    public GameObject btn_Battle;
    public UILabel lockMask_Tip;
    protected LevelData mLevelData;
    protected LevelRewardData mRewardData;

    public Transform vip;

    #region 金币关卡相关
    public UISlider goldLevel_uiSlider;
    public UILabel goldLevel_curReward;
    public UILabel goldLevel_curReward1;
    public UILabel goldLevel_maxReward;
    public UILabel goldLevel_maxReward1;
    public UILabel goldLevel_maxReward2;
    #endregion
    
    public virtual void InitData(LevelData levelData)
    {
        mLevelData = levelData;
        // TJL levels use the first reward row with a matching LevelId. Other levels also require
        // that row's Score to be 0.
        if (mLevelData.Type == (int)Level_Type.Level_TJL)
        {
            mRewardData = null;
            foreach (LevelRewardData item in DataManager.LevelRewads.Objects)
            {
                if (item.LevelId == mLevelData.Id)
                {
                    mRewardData = item;
                    break;
                }
            }
            bool _btnBattle = true;
            bool _btnTeam = true;
            if (lockMask != null)
            {
                int curLevelID = GameRunningData.Instance.CurrLevel;
                // The level is locked while its OpenLevel is above the player's current level. The
                // tip names the ZoneId_Index of the level that unlocks it.
                if (levelData.OpenLevel > curLevelID)
                {
                    lockMask.SetActive(true);
                    _btnBattle = false;
                    _btnTeam = false;
                    LevelData _oldQuestData = DataManager.Levels.GetObject(levelData.OpenLevel);
                    lockMask_Tip.text = string.Format(GlobalText.UnLockTips2, _oldQuestData.ZoneId_Index);
                }
                else
                {
                    _btnBattle = true;
                    _btnTeam = true;
                    lockMask.SetActive(false);
                }
            }
            else
            {
                // Without a lock mask, both buttons are always shown.
                _btnBattle = true;
                _btnTeam = true;
            }

            if (btn_Battle != null)
            {
                btn_Battle.SetActive(_btnBattle);
            }
            if (btn_Team != null)
            {
                btn_Team.SetActive(_btnTeam);
            }
        }
        else
        {
            mRewardData = null;
            foreach (LevelRewardData item in DataManager.LevelRewads.Objects)
            {
                if (item.LevelId == mLevelData.Id && item.Score == 0)
                {
                    mRewardData = item;
                    break;
                }
            }
        }

        // Expects a reward row to have been found. Gold and experience come from the row chosen
        // above.
        if (m_GoldText != null) m_GoldText.text = mRewardData.Gold.ToString();

        if (experienceText != null) experienceText.text = mRewardData.Experience.ToString();



        // Loot always uses the first row with a matching LevelId, whatever the level type. For
        // non-TJL levels this can be a different row from mRewardData.
        LevelRewardData levelReward = null;
        if (mLevelData.Type == (int)Level_Type.Level_TJL)
        {
            levelReward = null;
            foreach (LevelRewardData data in DataManager.LevelRewads.Objects)
            {
                if (data.LevelId == mLevelData.Id)
                {
                    levelReward = data;
                    break;
                }
            }
        }
        else
        {
            levelReward = null;
            foreach (LevelRewardData data in DataManager.LevelRewads.Objects)
            {
                if (data.LevelId == mLevelData.Id)
                {
                    levelReward = data;
                    break;
                }
            }
        }

        if(lootFragmentUI != null)
        {
            lootFragmentUI.Show(levelReward.LootHeroFragment, levelReward.LootHeroFragmentAmount, levelReward.LootWeaponFragment, levelReward.LootWeaponFragmentAmount, levelReward.LootLotteryAmount, null);
        }

        string m_Scon = "{0}";
        GlobalText.QuestText.TryGetValue(mLevelData.QuestObjectiveType, out m_Scon);
        string str = mLevelData.QuestObjectiveType;
        string objectiveTarget = mLevelData.QuestObjectiveTarget.ToString();
        string[] _shipin = objectiveTarget.Split(',');
        objectiveTarget = _shipin[_shipin.Length - 1];
        if (str.Equals("Escape"))
        {
            objectiveTarget = mLevelData.QuestObjectiveParam.ToString();
        }
        else if (str.Equals("Boss"))
        {
            int zombieId = (int)mLevelData.QuestObjectiveParam;
            bossZombieData = DataManager.Zombies.GetObject(zombieId);
            // An unknown boss ID falls back to the literal name "Boss".
            if (bossZombieData != null)
            {
                objectiveTarget = bossZombieData.Name;
            }
            else
            {
                objectiveTarget = "Boss";
            }
        }
        else
        {
            bossZombieData = null;
        }

        if (scoreStars != null)
        {
            bool[] starScores = new bool[3];
            // LevelScore maps a level ID to three earned-star flags. A missing entry leaves the
            // out value null, so a fresh all-false array replaces it.
            if (!GameRunningData.Instance.LevelScore.TryGetValue(levelData.Id, out starScores))
            {
                starScores = new bool[3];
            }

            for (int i = 0; i < 3; i++)
            {
                // The star children are expected to be named "0", "1" and "2".
                scoreStars.FindChild(i + string.Empty).gameObject.SetActive(starScores[i]);
            }
        }

        if (m_Title != null)
        {
            // TJL and endless levels show the short street name, and all other types show the full
            // street name.
            if (mLevelData.Type == (int)Level_Type.Level_TJL)
            {
                m_Title.text = mLevelData.StreetName;
            }
            else if (mLevelData.Type == (int)Level_Type.Level_Endless)
            {
                m_Title.text = mLevelData.StreetName;
            }
            else
            {
                m_Title.text = mLevelData.FullStreetName;
            }
        }
        if (scoreTarget1 != null)
        {
            scoreTarget1.text = GlobalText.QuestScorePassLevel;
        }
        if (scoreTarget2 != null)
        {
            // Survive objectives show ScoreLife as is, while the other types show it as a
            // percentage.
            if (mLevelData.QuestObjectiveType.Equals("Survive"))
            {
                scoreTarget2.text = string.Format(GlobalText.QuestScoreSurvive, mLevelData.ScoreLife);
            }
            else
            {
                scoreTarget2.text = string.Format(GlobalText.QuestScoreLife, Util.ToPercentage(mLevelData.ScoreLife));
            }
        }
        if (scoreTarget3 != null)
        {
            if (mLevelData.QuestObjectiveType.Equals("Escape"))
            {
                scoreTarget3.text = string.Format(GlobalText.QuestScoreEscape, mLevelData.ScoreCombo);
            }
            else
            {
                scoreTarget3.text = string.Format(GlobalText.QuestScoreTime, mLevelData.ScoreCombo);
            }
        }

        if (attributeRestraint != null)
        {
            attributeRestraint.SetChildActive(mLevelData.RecommendAttribute.ToString());
        }

        if (m_Fighting != null)
        {
            m_Fighting.text = mLevelData.RecommendedFighting.ToString();
        }

        if (m_curFighting != null)
        {
            // Computes the relative gap between the player's total power and the recommended
            // power. For example, with 1000 recommended, 850 gives -0.15, which is hard; 1400
            // gives 0.4, which is easy; anything from -0.1 to 0.3 is the middle tip.
            float result = (FightingControler.GetAllFighting() - levelData.RecommendedFighting) * 1f / levelData.RecommendedFighting;

            string tips = string.Empty;

            if (result < -0.1f)
            {
                tips = GlobalText.QuestFightingHard;
            }
            else if (result > 0.3f)
            {
                tips = GlobalText.QuestFightingEasy;
            }
            else
            {
                tips = GlobalText.QuestFightingSimple;
            }
            m_curFighting.text = string.Format(tips, FightingControler.GetAllFighting().ToString());
        }

        #region
        if (vip != null)
        {
            int vip1 = VipControler.Instance.GetVIPLeft(VIPFLAG.VIP1);
            int vip2 = VipControler.Instance.GetVIPLeft(VIPFLAG.VIP2);
            int vip3 = VipControler.Instance.GetVIPLeft(VIPFLAG.VIP3);
            int vip4 = VipControler.Instance.GetVIPLeft(VIPFLAG.VIP4);
            int _tmp = 0;
            // Picks the highest VIP tier that still has time left, checking 4 down to 1. With no
            // active tier the value is 0, and the child with that number is shown.
            if (vip4 > 0)
            {
                _tmp = 4;
            }
            else if (vip3 > 0)
            {
                _tmp = 3;
            }
            else if (vip2 > 0)
            {
                _tmp = 2;
            }
            else if (vip1 > 0)
            {
                _tmp = 1;
            }
            vip.SetChildActive(_tmp.ToString());
        }
        #endregion

        #region 金币关卡相关

        if (Util.GetTJLType(mLevelData.Id) == 1)
        {
            Dictionary<int, int> goldRecord = null;
            // GoldLevel_Record maps a level ID to the coins already collected there. A missing
            // record or entry counts as 0.
            goldRecord = GameRunningData.Load<Dictionary<int, int>>(Pref_Key.GoldLevel_Record.ToString(), null);
            if (goldRecord == null)
            {
                goldRecord = new Dictionary<int, int>();
            }

            int curCoin = 0;
            if (goldRecord.TryGetValue(levelData.Id, out curCoin))
            {

            }
            else
            {
                curCoin = 0;
            }
            if (goldLevel_curReward != null)
            {
                goldLevel_curReward.text = curCoin.ToString();
            }
            if (goldLevel_curReward1 != null)
            {
                goldLevel_curReward1.text = curCoin.ToString();
            }
            if (goldLevel_maxReward != null)
            {
                goldLevel_maxReward.text = mRewardData.Gold.ToString();
            }
            if (goldLevel_maxReward1 != null)
            {
                goldLevel_maxReward1.text = mRewardData.Gold.ToString();
            }
            if (goldLevel_maxReward2 != null)
            {
                goldLevel_maxReward2.text = mRewardData.Gold.ToString();
            }
            if (goldLevel_uiSlider != null)
            {
                // Slider fill is the collected coins over the reward's maximum gold. For example,
                // 300 of 1200 gives 0.25.
                goldLevel_uiSlider.value = curCoin * 1f / mRewardData.Gold;
            }
        }


        #endregion
    }
}
