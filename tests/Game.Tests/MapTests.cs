/*
 * Checks the map window: normal stages are grouped by zone, locked stages are refused, and each
 * zone star reward is paid once per threshold. The hard tab limits each level's tries. The save is
 * seeded with star scores and a current hard level before the lobby opens, and one hard level's
 * tries are spent.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class MapTests
{
    private const string Map = "PanelMap/Root/";
    private const string Tip = "PanelSimpleDialog/Root/OtherTransform/Text/Label";

    [Fact]
    public void MapShowsStagesByZoneRefusesLockedOnesAndPaysEachZoneStarRewardOnce()
    {
        TestGame.Lobby(9, g =>
        {
            // Levels 1-6 have two stars each and level 7 has one, so zone one totals 6 × 2 + 1 =
            // 13.
            for (int id = 1; id <= 6; id++) g.LevelScore[id] = new[] { true, true, false };
            g.LevelScore[7] = new[] { true, false, false };
            g.CurrLevel_Hard = 2000101;
        });
        GameRunningData.SaveHardLevelCount(2000102, -3);

        Host.Click("MapButton");
        Engine.Step(1f);
        Assert.Equal("第二地带 港口码头", TestGame.Label(Map + "titleRoot/1"));
        // The map opens on the zone holding current level 10. Level 11 waits for 2-3, and clicking
        // it only shows the main-line lock tip.
        Assert.True(Engine.Find(Map + "NormalView/NormalUIGrid/2/10/curTypeRoot/Cur").activeSelf);
        Assert.True(Engine.Find(Map + "NormalView/NormalUIGrid/2/11/curTypeRoot/Lock").activeSelf);
        Assert.Equal("通关2-3后解锁", TestGame.Label(Map + "NormalView/NormalUIGrid/2/11/levelTips"));
        Host.Click("NormalUIGrid/2/11");
        Assert.Equal(GlobalText.MainLineLockTips, TestGame.Label(Tip));
        Assert.Null(HudManager.Instance.GetOpenHud(HudType.PanelQuest));

        Host.Click("leftButton");
        Engine.Step(1f);
        Assert.Equal("第一地带 废弃都市", TestGame.Label(Map + "titleRoot/1"));
        Assert.False(Engine.Find(Map + "NormalView/NormalUIGrid/1/1/scoreIcons").transform.Find("3").gameObject.activeSelf);
        // 13 stars pass the first threshold of 7, so buttonGet pays 20 gems, saves 1 at
        // Zone_StarReward[1][1] and moves the threshold to 14.
        Assert.Equal("13/7", TestGame.Label(Map + "rewardRoot/starsCount"));
        int gems = GameRunningData.Instance.GemSize;
        Host.Click("buttonGet");
        Assert.Equal(gems + 20, GameRunningData.Instance.GemSize);
        Assert.Equal(1, GameRunningData.Load<Dictionary<int, Dictionary<int, int>>>(Pref_Key.Zone_StarReward.ToString())[1][1]);
        Assert.Equal("13/14", TestGame.Label(Map + "rewardRoot/starsCount"));
        // With 13 of 14 stars nothing can be claimed, so Host.Click returns false.
        Assert.False(Host.Click("buttonGet"));

        Host.Click("Tabs/Hard");
        Engine.Step(1f);
        Assert.Null(Engine.Find(Map + "NormalView"));
        Assert.True(Engine.Find(Map + "HardView/HardUIGrid/1/2000102/curTypeRoot/Cur").activeSelf);
        Host.Click("HardUIGrid/1/2000102");
        // 2000102 has no tries left after the -3, while 2000101 opens its quest showing 3 tries.
        Assert.Equal(GlobalText.NotEnoughTimes, TestGame.Label(Tip));
        Assert.Null(HudManager.Instance.GetOpenHud(HudType.PanelQuest));
        Host.Click("HardUIGrid/1/2000101");
        Assert.Equal("1-1 中央大道（噩梦）", TestGame.Label("PanelQuest/Root/_questUI/m_Title"));
        Assert.Equal("3", TestGame.Label("PanelQuest/Root/levelCount"));
    }
}
