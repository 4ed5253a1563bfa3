// Pause, resume and quit: the device sends the app to the background and back (the engine stand-in's
// SendApplicationPause), which opens the pause window; and the partner bought there from the empty partner bar.
using UnityEngine;
using Xunit;

public class PauseTests
{
    /// <summary>
    /// Sends the app to the background and back, then runs one frame so the pause handling can open
    /// the pause window before the caller checks it.
    /// </summary>
    private static void LeaveAndComeBack()
    {
        Engine.SendApplicationPause(true);
        Engine.SendApplicationPause(false);
        Engine.Frame();
    }

    [Fact]
    public void ComingBackToTheAppPausesTheBattleContinueResumesItAndBackQuitsToTheLobby()
    {
        TestGame.Battle(4, 6);
        Engine.Step(1f);
        LeaveAndComeBack();
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal("1-4 医院", TestGame.Label("PausePanel/Root/_questUI/m_Title"));
        // With the time scale at zero, another second of stepping must leave PlayTime exactly
        // where it was.
        float playTime = BattleScene.Instance.PlayTime;
        Engine.Step(1f);
        Assert.Equal(playTime, BattleScene.Instance.PlayTime);

        // Continue closes the window and sets the time scale back to 1 at once, before any step.
        Host.Click("PausePanel/Root/Continue");
        Assert.Null(HudManager.Instance.GetOpenHud(HudType.PausePanel));
        Assert.Equal(1f, Time.timeScale);
        Engine.Step(1f);
        Assert.True(BattleScene.Instance.PlayTime > playTime);

        LeaveAndComeBack();
        // A second trip to the background reopens the window, and _back leaves the battle for the
        // Level scene with time running at 1.
        Host.Click("PausePanel/Root/_back");
        TestGame.StepUntil(() => Engine.ActiveScene == "Level", 5f);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void ThePausePopsThePartnerOfferForTheEmptyBarAndTheBoughtPartnerJoinsTheBattle()
    {
        // alone: true starts without a partner, so the empty partner bar shows and the pause
        // window offers a partner to buy.
        TestGame.Battle(6, 6, alone: true);
        Assert.True(Fight.Shown("BattleUI/partnerLifeBar_empty"));
        LeaveAndComeBack();
        Assert.Equal("安娜", TestGame.Label("GiftHero/Root/Gift1Text"));

        // Purchases now answer as paid, so one frame after Ok exactly one partner, id 82, is in
        // the battle, and 82 is stored among the bought characters.
        PGIAPManager.AnswerPaidForTests = true;
        Host.Click("GiftHero/Root/Ok");
        Engine.Frame();
        Assert.Equal(82, Assert.Single(BattleScene.Instance.partner).id);
        Assert.True(Fight.Shown("BattleUI/partnerLifeBar/Head/Anna"));
        Assert.False(Fight.Shown("BattleUI/partnerLifeBar_empty"));
        Assert.Contains(82, GameRunningData.Instance.CharactersBuyFlag);
    }
}
