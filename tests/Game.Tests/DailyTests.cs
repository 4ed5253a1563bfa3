using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class DailyTests
{
    private static string ReceiveLabel => TestGame.Label("PanelDailyAwards/Root/Receive/Label");

    private static bool Prompt(int tab) => Engine.Find("PanelDailyAwards/Root/Tabs/Tab" + tab).transform.Find("prompt").gameObject.activeSelf;

    private static Dictionary<int, bool> Received =>
        GameRunningData.Load<Dictionary<int, bool>>(Pref_Key.DailyAward_HasReceived.ToString(), null);

    [Fact]
    public void DailyButtonClaimsTodaysAwardOfEachTierOnceADay()
    {
        // VIP1 and HasVIP are saved before the lobby loads, so the daily panel sees them.
        TestGame.Lobby(5, g =>
        {
            GameRunningData.SaveData(Pref_Key.VIP1.ToString(), 3);
            GameRunningData.SaveData(Pref_Key.HasVIP.ToString(), true);
        });
        GameRunningData g = GameRunningData.Instance;

        // The main panel claimed the free tier's first day; the window shows it claimed.
        Host.Click("DailyButton");
        Engine.Step(0.5f);
        Transform grid = Engine.Find("PanelDailyAwards/Root/Scroll/dailyAwardBoxUIGrid").transform;
        // The grid holds one box per day, 30 in all.
        Assert.Equal(30, grid.childCount);
        Assert.True(grid.GetChild(0).Find("Get").gameObject.activeSelf);
        Assert.True(grid.GetChild(1).Find("CurrDay").gameObject.activeSelf);
        Assert.Equal("明日领取", ReceiveLabel);
        Assert.True(Prompt(1));

        // A tier without VIP days offers the VIP shop instead of an award.
        Host.Click("PanelDailyAwards/Root/Tabs/Tab2");
        Assert.Equal("领取奖励", ReceiveLabel);
        Assert.False(Prompt(2));

        // The bronze tier: day 1 is 4000 gold, once.
        int gold = g.GoldSize;
        Host.Click("PanelDailyAwards/Root/Tabs/Tab1");
        Assert.Equal("签到领取", ReceiveLabel);
        Host.Click("PanelDailyAwards/Root/Receive");
        Engine.Step(0.2f);
        Assert.Equal(gold + 4000, g.GoldSize);
        Assert.True(Received[1]);
        Assert.Equal("明日领取", ReceiveLabel);
        Assert.False(Prompt(1));
        Assert.Equal((gold + 4000).ToString(), TestGame.Label("TopBar/m_Price/goldLabel"));
        Assert.Equal("第1天", TestGame.Label("PanelDialog/Root/OtherTransform/DailyAward/_dailyAwardsUI/Text"));

        // A second claim on the same day adds no gold and closes the panel.
        Host.Click("PanelDailyAwards/Root/Receive");
        Engine.Step(0.2f);
        Assert.Equal(gold + 4000, g.GoldSize);
        Assert.Null(HudManager.Instance.GetOpenHud(HudType.PanelDailyAwards));

        // The next day the bronze tier gives its day 2: 40 gems.
        Engine.StartDate = Engine.StartDate.AddDays(1);
        // Moving StartDate a day and re-invoking the daily check makes the next day's award
        // claimable.
        GameUIControler.m_pIns.Invoke_DailyAwards();
        int gems = g.GemSize;
        Engine.Step(1f);
        Host.Click("DailyButton");
        Engine.Step(0.5f);
        Assert.Equal("签到领取", ReceiveLabel);
        Host.Click("PanelDailyAwards/Root/Receive");
        Engine.Step(0.2f);
        Assert.Equal(gems + 40, g.GemSize);
        // After the second day's claim, the LastWitch entry for tier 1 is 3.
        Assert.Equal(3, GameRunningData.Load<Dictionary<int, int>>(Pref_Key.DailyAward_LastWitch.ToString(), null)[1]);
    }
}
