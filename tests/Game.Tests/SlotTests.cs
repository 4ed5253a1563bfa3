/*
 * Exercises the slot machine: one-pull and ten-pull prices, the free ten-pull, the timed free
 * single pull and the progress reward. Result looks up the open result window's controller, and
 * Reveal steps frames until its isSloting clears, so the granted items and saved counters can then
 * be checked. Counters are read from PlayerPrefs through GameRunningData.LoadData, and the save is
 * reloaded at the end to confirm the grants persisted.
 */
using UnityEngine;
using Xunit;

public class SlotTests
{
    /// <summary>
    /// Looks the result window up again on each access; the as-cast gives null if the hud's BaseWin
    /// is of another type.
    /// </summary>
    private static PanelSlotResaultControler Result =>
        HudManager.Instance.GetHud(HudType.PanelSlotResult).BaseWin as PanelSlotResaultControler;

    /// <summary>Steps frames until the pull is revealed, closing each high-quality card as a player would.</summary>
    private static void Reveal()
    {
        // The 600-frame cap ends the loop even if the pull never finishes, and the extra second
        // afterwards lets the window settle before the asserts read it.
        for (int i = 0; i < 600 && Result.isSloting; i++)
        {
            Engine.Frame();
            if (Result.showHighQuality) Host.Click("PanelSlotResult/Root/panelHighQuality/Ok");
        }
        Engine.Step(1f);
    }

    [Fact]
    public void SlotButtonPullsOnceForGemsThenTenTimesFreeAndGrantsTheProgressReward()
    {
        TestGame.Lobby(5);
        GameRunningData g = GameRunningData.Instance;
        // 100 gems covers one 20-gem pull, leaving 80, but not a later 180-gem ten-pull, which the
        // last section relies on.
        g.GemSize = 100;
        Host.Click("SlotButton");
        Engine.Step(0.5f);
        Assert.Equal("20", TestGame.Label("PanelSlot/Root/OneSlotButton/Label"));
        Assert.Equal("免费", TestGame.Label("PanelSlot/Root/TenSlotButton/Label"));
        Assert.Equal("再抽10次必得雷蒙x1", TestGame.Label("PanelSlot/Root/reward_text"));

        // One pull: 20 gems; the first one is the table's M4 (already owned, so it turns into fragments).
        Host.Click("PanelSlot/Root/OneSlotButton");
        Assert.Equal(80, g.GemSize);
        // Pressing the result window's one-pull button while the first pull is still running
        // charges nothing.
        Host.Click("PanelSlotResult/Root/OneSlotButton");
        Assert.Equal(80, g.GemSize);
        Reveal();
        Assert.Equal("M4卡宾枪", Engine.Find("PanelSlotResult/Root/resaultRoot/OneSlot/Slot/root").GetComponentInChildren<UILabel>().text);
        Assert.True(g.WeaponFragments[12].WeaponFragmentNum > 0);
        Assert.Equal(1, GameRunningData.LoadData(Pref_Key.OneSlotCount.ToString(), 0));
        Assert.Equal("1", TestGame.Label("PanelSlot/Root/reward_progress"));

        // Ten pulls, the first time free: the table's guaranteed Anna among them, then the progress reward Raymond.
        Host.Click("PanelSlotResult/Root/TenSlotButton");
        Assert.Equal(80, g.GemSize);
        Reveal();
        Transform ten = Engine.Find("PanelSlotResult/Root/resaultRoot/TenSlot").transform;
        Assert.Equal(10, ten.GetComponentsInChildren<EndSlotUI>().Length);
        Assert.All(ten.GetComponentsInChildren<EndSlotUI>(), s => Assert.True(s.isUse));
        Assert.Contains(82, g.CharactersBuyFlag);
        Assert.Contains(5, g.CharactersBuyFlag);
        Assert.Equal(1, GameRunningData.LoadData(Pref_Key.SlotCount.ToString(), 0));
        Assert.Equal(1, GameRunningData.LoadData(Pref_Key.SlotRewardCount.ToString(), 0));
        // After the free ten-pull the button shows the paid price of 180, more than the 80 gems
        // left.
        Assert.Equal("180", TestGame.Label("PanelSlot/Root/TenSlotButton/Label"));
        Assert.Equal("再抽9次必得黄金AKx1", TestGame.Label("PanelSlot/Root/reward_text"));
        Assert.Equal(1, GameRunningData.LoadData(Pref_Key.TenSlotCount.ToString(), 0));

        // Short of gems for ten more: the gem offer, no pull.
        Host.Click("PanelSlotResult/Root/TenSlotButton");
        Assert.True(Engine.Find("PanelDialog/Root/OtherTransform/BuyGem").activeInHierarchy);
        // Neither isSloting nor TenSlotCount changes, so a refused pull does not start and is not
        // counted.
        Assert.False(Result.isSloting);
        Assert.Equal(1, GameRunningData.LoadData(Pref_Key.TenSlotCount.ToString(), 0));

        GameRunningData.Instance = null;
        GameRunningData.Load();
        Assert.Contains(5, GameRunningData.Instance.CharactersBuyFlag);
        Assert.Equal(80, GameRunningData.Instance.GemSize);
    }

    [Fact]
    public void OnePullIsFreeWhenItsTimerRunsOutAndThenWaitsTenHours()
    {
        TestGame.Lobby(5);
        Host.Click("SlotButton");
        Engine.Step(0.5f);
        Assert.Equal("20", TestGame.Label("PanelSlot/Root/OneSlotButton/Label"));
        // The timer may tick once before the label is read, so either 30:00 or 29:59 passes.
        Assert.Matches("^(30:00|29:59) 后免费$", TestGame.Label("PanelSlot/Root/OneSlotButton/Time"));

        // Moving the engine's start date forward 30 minutes runs the countdown out without
        // stepping half an hour of frames.
        Engine.StartDate = Engine.StartDate.AddMinutes(30);
        Engine.Step(0.5f);
        Assert.Equal("免费", TestGame.Label("PanelSlot/Root/OneSlotButton/Label"));
        int gems = GameRunningData.Instance.GemSize;
        Host.Click("PanelSlot/Root/OneSlotButton");
        Engine.Step(0.5f);
        Assert.Equal(gems, GameRunningData.Instance.GemSize);
        Assert.Equal("20", TestGame.Label("PanelSlot/Root/OneSlotButton/Label"));
        // After the free pull the countdown restarts at ten hours; the pattern also accepts
        // 09:59:50 through 09:59:59.
        Assert.Matches("^(10:00:00|09:59:5\\d) 后免费$", TestGame.Label("PanelSlot/Root/OneSlotButton/Time"));
    }
}
