/*
 * Opens the lobby on seeded saves and checks what entering it does: new-day resets of the daily
 * counters, and unlocks granted by the reached level. The second test also checks that a locked
 * window is refused with a tip and that Escape asks the engine to quit.
 */
using UnityEngine;
using Xunit;

public class LobbyTests
{
    [Fact]
    public void NewDayResetsTheDailyCountersAndTheTopBarShowsTheSavedGame()
    {
        TestGame.Lobby(5, g =>
        {
            g.ShowDailyAwards = 20170731;
            GameRunningData.SaveData(Pref_Key.LoginDay.ToString(), 3);
            GameRunningData.SaveHardLevelCount(2000101, -2);
            GameRunningData.SaveTJLTypeCountData(1, -1);
            GameRunningData.SaveData(Pref_Key.VIP1.ToString(), 2);
            GameRunningData.SaveData(Pref_Key.HasVIP.ToString(), true);
        });

        // An earlier ShowDailyAwards day makes this entry a new day: LoginDay goes from 3 to 4 and
        // the hard-level and TJL counts (-2, -1) refill to 3. BigWheelTimes becomes 5, VIP1 drops
        // from 2 to 1, and ShowDailyAwards moves one day on.
        Assert.Equal(4, GameRunningData.LoadData(Pref_Key.LoginDay.ToString(), 0));
        Assert.Equal(3, GameRunningData.GetHardLevelCount(2000101));
        Assert.Equal(3, GameRunningData.GetTJLTypeCount(1));
        Assert.Equal(5, GameRunningData.LoadData(Pref_Key.BigWheelTimes.ToString(), 0));
        Assert.Equal(1, GameRunningData.LoadData(Pref_Key.VIP1.ToString(), 0));
        Assert.Equal(20170801, GameRunningData.Instance.ShowDailyAwards);
        Assert.True(Engine.Find("TopBar/VipBtn/1").activeSelf);
        Assert.Equal(GameRunningData.Instance.GoldSize.ToString(), TestGame.Label("TopBar/m_Price/goldLabel"));

        GameUIControler.m_pIns.Invoke_DailyAwards();
        // Running the daily awards again on the same day leaves LoginDay at 4.
        Assert.Equal(4, GameRunningData.LoadData(Pref_Key.LoginDay.ToString(), 0));
    }

    [Fact]
    public void MainPanelGrantsLevelUnlocksAndRefusesALockedWindowWithItsTip()
    {
        TestGame.Lobby(3);

        // Reaching level 3 grants partner 81 and weapon 12 and records Last_Level.
        Assert.Contains(81, GameRunningData.Instance.CharactersBuyFlag);
        Assert.Contains(12, GameRunningData.Instance.WeaponsBuyFlag);
        Assert.Equal(3, GameRunningData.LoadData(Pref_Key.Last_Level.ToString(), 1));

        Engine.Step(3f);
        Host.Click("EndlessButton");
        Assert.Null(HudManager.Instance.GetOpenHud(HudType.PanelEndLess));
        string level10 = DataManager.Levels.GetObject(10).ZoneId_Index;
        // Endless stays closed, and its tip names level 10's ZoneId_Index.
        Assert.Equal(string.Format(GlobalText.UnLockTips, level10), TestGame.Label("PanelSimpleDialog/Root/OtherTransform/Text/Label"));

        Input.SetKey(KeyCode.Escape, true);
        Engine.Frame();
        Assert.True(Engine.QuitRequested);
    }
}
