/*
 * These tests play the endless mode lobby through the test engine and test game server. They cover
 * ranking, glory rewards, the endless shop, a new season versus no season, rolling run attributes,
 * and refusing a run with no tries left. Each test builds a lobby with TestGame.Lobby, optionally
 * seeding saved preferences, and registers a player. It then clicks through UI paths, stepping
 * Engine time so panels open and settle, before asserting on labels and saved data.
 */
using System;
using System.Linq;
using LitJson;
using UnityEngine;
using Xunit;

public class EndlessTests
{
    /// <summary>The end of the server's current season, as the endless lobby saves it once it has seen the season.</summary>
    static long SeasonEnd() =>
        DateTimeExtension.currenttimemillis(JsonUtil.getSeasonInfo(GameServer.Instance.GetRankSeasonInfo(string.Empty, Engine.Now).Text).EndTime) / 1000;

    /// <summary>
    /// Sends OnClick straight to the object, with no error if nothing handles it, then steps one
    /// second so any resulting panel or dialog is open before the caller checks it.
    /// </summary>
    static void Click(GameObject button)
    {
        button.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
        Engine.Step(1f);
    }

    /// <summary>
    /// Includes the found object itself and, by default, only its active children.
    /// </summary>
    static T[] Items<T>(string path) where T : Component => Engine.Find(path).GetComponentsInChildren<T>();

    [Fact]
    public void TheLobbyRanksTheSeasonGrantsGloryOnceAndSellsForEndlessCoins()
    {
        TestGame.Lobby(12, g =>
        {
            // Saving the current season's end marks the season as already seen. Opening the lobby
            // then keeps the seeded score of 1200 instead of clearing it, as happens in the next
            // test.
            GameRunningData.SaveData(Pref_Key.SeasonEndTime.ToString(), SeasonEnd());
            GameRunningData.SaveData(Pref_Key.EndlessScore.ToString(), 1200);
            GameRunningData.SaveData(Pref_Key.EndlessLevel.ToString(), 7);
            GameRunningData.SaveData(Pref_Key.EndlessGold.ToString(), 250);
        });
        TestGame.Register("Tester");
        // Regist returns text split by '|', and the JSON after the separator carries the new
        // user's u_id. That id gives the rival a score of 3000, so the tester ranks second.
        string rival = JsonMapper.ToObject(GameServer.Instance.Regist("Rival", Engine.Now).Text.Split('|')[1])["u_id"].ToString();
        GameServer.Instance.UpdateRankInfo(rival, "Rival", 3000, Engine.Now);

        Host.Click("EndlessButton");
        Engine.Step(1f);
        RankItem[] ranks = Items<RankItem>("PanelEndLess/Root/RankPanel/RankGridparent");
        Assert.Equal(new[] { "Rival", "Tester" }, ranks.Select(r => r._Name.text));
        Assert.Equal("1200", ranks[1]._Fighting.text);
        Assert.Equal("2", TestGame.Label("PanelEndLess/Root/My/m_MyRank"));
        Assert.Equal("1200", TestGame.Label("PanelEndLess/Root/My/m_MyFighting"));
        Assert.Equal("7", TestGame.Label("PanelEndLess/Root/My/m_MyCeng"));
        Assert.True(Engine.Find("PanelEndLess/Root/GloryButton/gloryPrompt").activeSelf);

        Host.Click("GloryButton");
        Engine.Step(1f);
        GloryItem[] glory = Items<GloryItem>("PanelAchievement/Root/gloryRoot");
        // With score 1200 and level 7, the first three glory rewards are claimable (1) and the
        // last two are not (-1). Claiming the first adds its gold and endless gold and sets its
        // state to 0.
        Assert.Equal(new[] { 1, 1, 1, -1, -1 }, glory.Select(i => i.mRewardCanGet));
        GameRunningData g = GameRunningData.Instance;
        int gold = g.GoldSize;
        Click(glory[0].itemState.Find("Receive").gameObject);
        Assert.Equal(gold + glory[0].mGloryData.RewardGold, g.GoldSize);
        Assert.Equal(250 + glory[0].mGloryData.RewardEndlessGold, GameRunningData.LoadData(Pref_Key.EndlessGold.ToString(), 0));
        Assert.Equal(0, RankControler.RewardCanGet(glory[0].mGloryData));
        Assert.Equal(new[] { 1, 1, 0, -1, -1 }, Items<GloryItem>("PanelAchievement/Root/gloryRoot").Select(i => i.mRewardCanGet));

        HudManager.Instance.GetOpenHud(HudType.PanelAchievement).BaseWin.CloseOwn();
        Engine.Step(1f);
        Host.Click("ShopButton");
        Engine.Step(1f);
        // The first box leaves 100 endless coins. The second box is refused with the
        // insufficient-coins dialog, and the balance stays at 100.
        ShopBoxItem[] boxes = Items<ShopBoxItem>("PanelEndlessShop/Root/Grid/boxTrans");
        Assert.Equal(2, boxes.Length);
        Click(boxes[0].gameObject);
        Assert.Equal(100, GameRunningData.LoadData(Pref_Key.EndlessGold.ToString(), 0));
        Assert.Equal("100", TestGame.Label("PanelEndlessShop/Root/mEndlessGold"));
        Click(boxes[1].gameObject);
        Assert.Equal(100, GameRunningData.LoadData(Pref_Key.EndlessGold.ToString(), 0));
        Assert.Equal("试炼币不足", TestGame.Label("PanelSimpleDialog/Root/OtherTransform/Text/Label"));

        // After the endless lobby closes, the shop panel is not open either.
        HudManager.Instance.GetOpenHud(HudType.PanelEndLess).BaseWin.CloseOwn();
        Assert.Null(HudManager.Instance.GetOpenHud(HudType.PanelEndlessShop));
    }

    [Fact]
    public void ANewSeasonClearsTheScoreAndCountsDownToItsEnd()
    {
        // Without a saved season end, the lobby treats the season as new. It resets the score to
        // 0, and the countdown targets the server's season end.
        TestGame.Lobby(12, g => GameRunningData.SaveData(Pref_Key.EndlessScore.ToString(), 1200));
        TestGame.Register("Tester");

        Host.Click("EndlessButton");
        Engine.Step(1f);
        Assert.Equal(0, GameRunningData.LoadData(Pref_Key.EndlessScore.ToString(), -1));
        Assert.Equal(SeasonEnd(), Engine.Find("PanelEndLess/Root/seasonTime").GetComponent<SeasonTime>().targetTime);
        Assert.NotEqual(GlobalText.NoSeasonTime, TestGame.Label("PanelEndLess/Root/seasonTime"));
    }

    [Fact]
    public void WithoutASeasonTheLobbySaysSoAndCloses()
    {
        TestGame.Lobby(12);
        TestGame.Register("Tester");
        // At a start date for which the server reports no season, the lobby shows NoSeasonTime in
        // the connection-failure dialog, and confirming that dialog leaves the lobby closed.
        Engine.StartDate = new DateTime(2017, 7, 20);

        Host.Click("EndlessButton");
        Engine.Step(1f);
        Assert.Equal(GlobalText.NoSeasonTime, TestGame.Label("Connect_Fail/root/Label"));
        Host.Click("Connect_Fail/root/Ok");
        Assert.Null(HudManager.Instance.GetOpenHud(HudType.PanelEndLess));
    }

    [Fact]
    public void ARunRollsTwoAttributesKeepsThemAndGoesIntoBattle()
    {
        TestGame.Lobby(12, g => GameRunningData.SaveData(Pref_Key.SeasonEndTime.ToString(), SeasonEnd()));
        TestGame.Register("Tester");
        Host.Click("EndlessButton");
        Engine.Step(1f);

        // Opening the quest panel rolls two attributes from 1 to 3 and saves them in ascending
        // order, such as "1,3". After three seconds every reel has stopped scrolling.
        Host.Click("mStreetItem");
        Engine.Step(3f);
        string rolled = GameRunningData.LoadData(Pref_Key.EndlessAttributes.ToString(), string.Empty);
        Assert.Contains(rolled, new[] { "2,3", "1,3", "1,2" });
        Assert.All(Items<Slot>("PanelEndlessQuest/Root/SlotButton"), s => Assert.False(s.scrollFlag));
        // Each reel rests with the rolled attribute's item at its window.
        Action reelsShowTheRoll = () =>
        {
            SlotButton reels = Engine.Find("PanelEndlessQuest/Root/SlotButton").GetComponent<SlotButton>();
            string[] attributes = rolled.Split(',');
            // A reel rests on an item when the root's local y offset exactly cancels the item's
            // local y.
            Assert.Equal(0f, reels.slot1.Slot_Root.localPosition.y + reels.slot1.Slot_Root.Find(attributes[0]).localPosition.y);
            Assert.Equal(0f, reels.slot2.Slot_Root.localPosition.y + reels.slot2.Slot_Root.Find(attributes[1]).localPosition.y);
        };
        reelsShowTheRoll();
        // A freshly registered player sees 3 in the levelCount label.
        Assert.Equal("3", TestGame.Label("PanelEndlessQuest/Root/levelCount"));

        HudManager.Instance.GetOpenHud(HudType.PanelEndlessQuest).BaseWin.CloseOwn();
        Engine.Step(1f);
        // Reopening the panel must reuse the saved roll rather than roll again, and the reels must
        // show the same items.
        Host.Click("mStreetItem");
        Engine.Step(3f);
        Assert.Equal(rolled, GameRunningData.LoadData(Pref_Key.EndlessAttributes.ToString(), string.Empty));
        reelsShowTheRoll();

        // Accepting sets the battle level to 3000001 and opens the loading panel.
        Host.Click("PanelEndlessQuest/Root/AcceptButton");
        Assert.Equal(3000001, GameRunningData.Instance.LevelId);
        Assert.NotNull(HudManager.Instance.GetOpenHud(HudType.PanelLoading));
    }

    [Fact]
    public void NearTheSeasonsEndARunAsksFirstAndWithNoTriesLeftItIsRefused()
    {
        TestGame.Lobby(12);
        TestGame.Register("Tester");
        // A start time close to the season's end makes the run ask for confirmation (DialogTip2)
        // before the quest panel opens.
        Engine.StartDate = new DateTime(2017, 8, 6, 23, 40, 0);
        // Adds the negative of the current count for type 8, which brings it to zero, so the lobby
        // shows levelCountIsZero.
        GameRunningData.SaveTJLTypeCountData(8, -GameRunningData.GetTJLTypeCount(8));
        Host.Click("EndlessButton");
        Engine.Step(1f);
        Assert.True(Engine.Find("PanelEndLess/Root/levelCountIsZero").activeSelf);

        Host.Click("mStreetItem");
        Engine.Step(0.5f);
        Assert.Null(HudManager.Instance.GetOpenHud(HudType.PanelEndlessQuest));
        Assert.Equal(GlobalText.DialogTip2, TestGame.Label("ShowTips/root/Text"));
        Host.Click("ShowTips/root/Ok");
        Engine.Step(1f);

        // With no tries left, accepting shows NotEnoughTimes and neither sets the level nor opens
        // the loading panel.
        Host.Click("PanelEndlessQuest/Root/AcceptButton");
        Assert.Equal(GlobalText.NotEnoughTimes, TestGame.Label("PanelSimpleDialog/Root/OtherTransform/Text/Label"));
        Assert.NotEqual(3000001, GameRunningData.Instance.LevelId);
        Assert.Null(HudManager.Instance.GetOpenHud(HudType.PanelLoading));
    }
}
