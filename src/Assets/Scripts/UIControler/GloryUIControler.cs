/*
 * Shows the endless-mode result and the glory list. After a battle, Show saves a new high score,
 * resets per-run data, rebuilds the glory rows and animates the stage and score labels. Outside
 * battle, OnEnable builds the list directly. While the window is enabled, glory rows are rebuilt
 * whenever REFRESH_GLORY_UI fires, and the gold label follows REFRESH_GOLD_AND_GEM.
 */
using System.Collections;
using System.Collections.Generic;
using Broadcast;
using UnityEngine;


public class GloryUIControler : BaseWin
{
    public Transform gloryRoot;

    /// <summary>
    /// Set when the window shows a finished endless run; it skips InitUI in OnEnable and makes
    /// CloseOwn load the level scene.
    /// </summary>
    public bool isBattleStatsEndless = false;

    private List<GloryData> mGloryDatas;

    public UILabel mCeng;

    public UILabel mScore;

    public UILabel mEndlessGold;

    public void Show()
    {
        // Resets the time scale to 1 so the WaitForSeconds delays in the count-up coroutines run
        // at normal speed.
        TimeManager.SetTimeScale(1.0f);

        QuestObjective_EndLess endlessQuest = BattleScene.Instance.quest.objectives as QuestObjective_EndLess;

        int highScore = GameRunningData.LoadData(Pref_Key.EndlessScore.ToString(), 0);

        // Only a strictly higher score counts as a record; a tie keeps the saved score and stage.
        if (endlessQuest.score > highScore)
        {
            ServerLogic.Instance.serviceUpdateRankData = string.Empty;
            ((SimpleDialog)(HudManager.Instance.OpenHud(HudType.PanelSimpleDialog).BaseWin)).ShowTips("新纪录：层：" +
                                                                                                      endlessQuest.
                                                                                                          currStage +
                                                                                                      " 成绩：" +
                                                                                                      endlessQuest.
                                                                                                          score);
            GameRunningData.SaveData(Pref_Key.EndlessScore.ToString(), endlessQuest.score);
            GameRunningData.SaveData(Pref_Key.EndlessLevel.ToString(), endlessQuest.currStage);

        }

        // Clears the saved endless attributes and applies a change of -1 to counter type 8,
        // whether or not a record was set.
        GameRunningData.SaveData(Pref_Key.EndlessAttributes.ToString(), string.Empty);
        GameRunningData.SaveTJLTypeCountData(8, -1);
        MedalControler.RefreshCountDailyTask(10, 1);
        InitUI();
        // Both labels count up from 0 after a 0.6 s delay, over about 1 s.
        StartCoroutine(AddTextNum(mCeng, 0, endlessQuest.currStage, 0.6f, 1.0f));
        StartCoroutine(AddTextNum(mScore, 0, endlessQuest.score, 0.6f, 1.0f));
        RefreshGoldAndGem();
    }

    public override void OnEnable()
    {
        base.OnEnable();
        BroadcastMsg.Instance.AddListener(MSG_HUD.REFRESH_GLORY_UI.ToString(), InitUI);
        BroadcastMsg.Instance.AddListener(MSG_HUD.REFRESH_GOLD_AND_GEM.ToString(), RefreshGoldAndGem);
        // In battle mode the list is built by Show instead.
        if (!isBattleStatsEndless)
        {
            InitUI();
        }
    }

    public override void OnDisable()
    {
        base.OnDisable();
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.REFRESH_GLORY_UI.ToString(), InitUI);
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.REFRESH_GOLD_AND_GEM.ToString(), RefreshGoldAndGem);
    }

    private void RefreshGoldAndGem()
    {
        // Skipped when the label is unassigned.
        if (mEndlessGold != null)
        {
            mEndlessGold.text = GameRunningData.LoadData(Pref_Key.EndlessGold.ToString(), 0).ToString();
        }
    }

    public void InitUI()
    {
        mGloryDatas = new List<GloryData>();
        foreach (GloryData gd in DataManager.Glorys.Objects)
        {
            if (gd.Category == 1)
            {
                mGloryDatas.Add(gd);
            }
        }

        // Rows are rebuilt from scratch on each call, so earlier children are destroyed first.
        gloryRoot.DestroyAllChild();
        int obtainedCount = 0;

        // Two passes share obtainedCount so rows with reward flag 1 come first: flags 0, 1, 2
        // place the second item at y 0, the first at -57 and the third at -114.
        for (int i = 0; i < mGloryDatas.Count; i++)
        {
            if (RankControler.RewardCanGet(mGloryDatas[i]) == 1)
            {
                var gloryItem = PoolManager.Instance.BorrowResource(PoolManager.Instance.GloryItemFilePath).transform;
                gloryRoot.AttachChild(gloryItem);
                var curritem = gloryItem.GetComponent<GloryItem>();
                curritem.InitData(mGloryDatas[i], 1);
                curritem.transform.localPosition = new Vector3(0f, -57f * obtainedCount, 0);
                obtainedCount += 1;
            }
        }

        for (int i = 0; i < mGloryDatas.Count; i++)
        {
            int flag = RankControler.RewardCanGet(mGloryDatas[i]);
            if (flag != 1)
            {
                var gloryItem = PoolManager.Instance.BorrowResource(PoolManager.Instance.GloryItemFilePath).transform;
                gloryRoot.AttachChild(gloryItem);
                var currItem = gloryItem.GetComponent<GloryItem>();
                currItem.InitData(mGloryDatas[i], flag);
                currItem.transform.localPosition = new Vector3(0f, -57f * obtainedCount, 0);
                obtainedCount += 1;
            }
        }
    }

    public override void CloseOwn()
    {
        base.CloseOwn();
        if (isBattleStatsEndless)
        {
            ((Loading)(HudManager.Instance.OpenHud(HudType.PanelLoading).BaseWin)).
                ApplicationLoadLevel(SceneName.Level);
        }
    }

    public void Again()
    {
        // A count of zero or less for counter type 8 blocks a retry and shows a tip.
        if (GameRunningData.GetTJLTypeCount(8) <= 0)
        {
            ((SimpleDialog)(HudManager.Instance.OpenHud(HudType.PanelSimpleDialog).BaseWin)).
                ShowTips(GlobalText.NotEnoughTimes);
            return;
        }
        CollectInfoManager.LevelStart(GameRunningData.Instance.LevelId.ToString());
        AudioManager.PlaySound(AudioManager.ClickFilePath, 0.1f, 1.0f);
        GameRunningData.Instance.LastResult = true;
        ((Loading)(HudManager.Instance.OpenHud(HudType.PanelLoading).BaseWin)).
            ApplicationLoadLevel(SceneName.Battle);
    }

    IEnumerator AddTextNum(UILabel label, float oldText, float newText, float dealyTime = 0.2f, float duration = 0.2f)
    {
        yield return new WaitForSeconds(dealyTime);

        float t = 0;
        // Each step waits for the next fixed update and then adds Time.deltaTime; for 0 to 50 over
        // 1 s, t = 0.5 shows 25, truncated to an int.
        while (t < duration)
        {
            // The sound plays on every step of the count.
            AudioManager.PlaySound(AudioManager.PowerAddFilePath, 0.1f, 1.0f);
            label.text = ((int)(oldText + (newText - oldText) * t / duration)).ToString();
            yield return new WaitForFixedUpdate();
            t += Time.deltaTime;
        }
        // Sets the exact target at the end, since the loop stops before t reaches duration; with
        // duration 0 only this line runs.
        label.text = newText.ToString();
    }

}
