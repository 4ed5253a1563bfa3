/*
 * Drives the medal window's daily and achievement tabs. Progress is fed first, through
 * MedalControler and the save, and then the window is opened. Rows are found by category and their
 * buttons are clicked, with checks on gold, the received lists, the tab badge and the jump to the
 * endless window. A second test checks that a locked daily row keeps zero progress and hides its
 * buttons.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MedalTests
{
    /// <summary>
    /// Returns the first AchievementItem under the named grid in PanelMedal/Root whose data has
    /// this category. Returns null when no such row is left, which is how a claimed daily row is
    /// checked as gone.
    /// </summary>
    static AchievementItem Row(string grid, int category) =>
        Engine.Find("PanelMedal/Root/" + grid).GetComponentsInChildren<AchievementItem>().FirstOrDefault(i => i._achievementData.Category == category);

    static void Click(GameObject button)
    {
        // SendMessage calls OnClick on the button's own object, and DontRequireReceiver lets an
        // object without one pass silently.
        button.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
        // The one-second step gives the window time to rebuild its rows before the next Row
        // lookup.
        Engine.Step(1f);
    }

    [Fact]
    public void TasksCountBattlesUpgradesPullsAndSpinsAndAFinishedOneIsClaimedOnce()
    {
        TestGame.Lobby(12, g => g.AchievementKill = 120);
        GameRunningData g = GameRunningData.Instance;
        // What a won battle, two weapon upgrades, a slot pull and a wheel spin count, as their windows do.
        MedalControler.RefreshLevelCountDailyTask(DataManager.Levels.GetObject(5));
        g.AchievementWeaponUpgrades += 2;
        MedalControler.RefreshCountDailyTask((int)DailyData_Type.Slot, 1);
        MedalControler.RefreshCountDailyTask((int)DailyData_Type.BigWheel, 1);
        Engine.Step(1f);

        Host.Click("MedalButton");
        Engine.Step(1f);
        const string daily = "panel_daily/UIGridDailyparent";
        Assert.Equal("1", Row(daily, 3)._ProgressGameObject.transform.Find("Text").GetComponent<UILabel>().text);
        Assert.True(Row(daily, 1)._ReceiveButton.activeSelf);
        Assert.True(Row(daily, 8)._ReceiveButton.activeSelf);
        // The badge counts the rows ready to claim: 3 here, falling to 2 once the slot row is
        // claimed below.
        Assert.Equal("3", TestGame.Label("PanelMedal/Root/Tabs/DailyButton/btnPrompt_daily"));

        int gold = g.GoldSize;
        AchievementItem slot = Row(daily, 9);
        Click(slot._ReceiveButton);
        Assert.Equal(gold + slot._achievementData.RewardGold, g.GoldSize);
        Assert.Contains(slot._achievementData.Id, g.ReceivedDaily);
        // A claimed daily row leaves the grid, so no row of category 9 is found any more.
        Assert.Null(Row(daily, 9));
        Assert.Equal("2", TestGame.Label("PanelMedal/Root/Tabs/DailyButton/btnPrompt_daily"));

        Host.Click("AchievementButton");
        Engine.Step(1f);
        const string achievements = "panel_achievement/UIAchievementGridparent";
        AchievementItem hunter = Row(achievements, (int)AchievementType.Kill);
        Click(hunter._ReceiveButton);
        // Gold adds up across both claims: the starting gold plus each claimed row's RewardGold.
        Assert.Equal(gold + slot._achievementData.RewardGold + hunter._achievementData.RewardGold, g.GoldSize);
        Assert.Contains(1, g.ReceivedAchievement);
        // Once the first kill achievement is claimed, the grid shows the next one of that type,
        // with target 1000. Its label carries over the 120 kills set when the lobby was built.
        AchievementItem next = Row(achievements, (int)AchievementType.Kill);
        Assert.Equal(1000, next._achievementData.Target);
        Assert.Equal("120", next._ProgressGameObject.transform.Find("Text").GetComponent<UILabel>().text);

        TestGame.Register("Tester");
        Host.Click("DailyButton");
        Engine.Step(1f);
        // The endless row's To button closes the medal window and opens the endless window in its
        // place.
        Click(Row(daily, (int)DailyData_Type.Endless)._ToButton);
        Assert.Null(HudManager.Instance.GetOpenHud(HudType.PanelMedal));
        Assert.NotNull(HudManager.Instance.GetOpenHud(HudType.PanelEndLess));
    }

    [Fact]
    public void ADailyTaskAboveThePlayersLevelIsLockedAndNotCounted()
    {
        TestGame.Lobby(5);
        // The count is fed while the task is locked, so it must not be stored, and progress reads
        // 0 below.
        MedalControler.RefreshCountDailyTask((int)DailyData_Type.Endless, 1);
        Engine.Step(1f);

        Host.Click("MedalButton");
        Engine.Step(1f);
        AchievementItem endless = Row("panel_daily/UIGridDailyparent", (int)DailyData_Type.Endless);
        Assert.Equal(0, endless._achievementData.Progress);
        Assert.True(endless._LockMask.gameObject.activeSelf);
        Assert.False(endless._ToButton.activeSelf);
        Assert.False(endless._ReceiveButton.activeSelf);
    }
}
