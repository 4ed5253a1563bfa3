// The guide: a zone's steps typed out by the narrator and advanced by taps, by the move they ask for or by the
// button they point at; finished zones kept in the saved game, chained zones, skip; as a player meets them.
using UnityEngine;
using Xunit;

public class GuideTests
{
    /// <summary>
    /// Reads the open PanelGuide window's BaseWin as a GuideUIControler.
    /// </summary>
    private static GuideUIControler Guide() => HudManager.Instance.GetOpenHud(HudType.PanelGuide).BaseWin as GuideUIControler;

    private static string GirlText() => TestGame.Label("PanelGuide/Root/GirlSay/Left/GirlText");

    [Fact]
    public void NewGameShowsTheLogoAndTheTutorialsTypedStepsThenTheLobbyPointsAtTheMapAndChainsToTheFirstLevel()
    {
        TestGame.Fresh();
        Scenes.Register();
        Engine.LoadScene("MainMenu");
        Engine.Step(0.5f);
        GuideUIControler guide = Guide();
        Assert.NotNull(Engine.Find("PanelGuide/Root/CopyButton/Logo2"));
        // On a fresh save the main menu opens on the logo step. The first tap moves to step 1, and
        // after 0.6 s the next tap ends the zone and removes the logo.
        Host.Click("Mask");
        Assert.Equal(1, guide.currGuide.Id);
        Engine.Step(0.6f);
        Host.Click("Mask");
        Assert.Null(guide.currGuide);
        Assert.Null(Engine.Find("PanelGuide/Root/CopyButton/Logo2"));

        Host.Click("StartButton");
        // Waits for Battle at most 300 frames, so a scene that never loads fails the asserts
        // instead of hanging.
        for (int i = 0; i < 300 && Engine.ActiveScene != "Battle"; i++) Engine.Frame();
        Engine.Step(0.5f);
        guide = Guide();
        Assert.Equal(11, guide.currGuide.Id);
        Assert.StartsWith("指挥官", GirlText());
        // The narrator's text is typed out over time, so only a prefix shows at first. The first
        // tap completes the text without leaving step 11, and only the next tap advances.
        Assert.NotEqual(guide.currGuide.Text, GirlText());
        Host.Click("Mask");
        Assert.Equal(guide.currGuide.Text, GirlText());
        Assert.Equal(11, guide.currGuide.Id);
        Assert.False(guide.skipButton.activeSelf);
        GameObject leo = Engine.Find("Leo");
        Assert.NotNull(leo.GetComponent<CharacterAnimGuide>());
        // Skip stays hidden in this tutorial, and Leo carries CharacterAnimGuide at x = -2,
        // compared to 2 decimals.
        Assert.Equal(-2f, leo.transform.position.x, 2);

        Host.Click("Mask");
        Assert.Equal(12, guide.currGuide.Id);
        // Step 12 limits the camera to x 0..10 and waits for a move: holding Space for 0.2 s
        // reaches step 13 without a tap.
        Assert.Equal(new Vector2(0, 10), CameraManager.Instance.CameraFollower.rangeX);
        Input.SetKey(KeyCode.Space, true);
        Engine.Step(0.2f);
        Assert.Equal(13, guide.currGuide.Id);
        Input.SetKey(KeyCode.Space, false);

        // Entering the lobby with zones -1, 1 and 2 saved as finished makes it open its guide once
        // the gift popup is closed.
        TestGame.Lobby(0, g => g.FinishedGuideZoneID.AddRange(new[] { -1, 1, 2 }));
        Host.Click("GiftWeapon/Root/CloseButton");
        Engine.Step(1f);
        guide = Guide();
        Assert.Equal(31, guide.currGuide.Id);
        Host.Click("Mask");
        Host.Click("Mask");
        Assert.Equal(32, guide.currGuide.Id);
        Assert.Null(Engine.Find("Level_PanelMain/Root/MapButton"));
        GameObject map = Engine.Find("PanelGuide/Root/CopyButton/MapButton");
        // The pointed-at button is shown as a copy under CopyButton, and the lobby's own MapButton
        // is no longer found. The arrow sits 80 units above the copy.
        Assert.Equal(map.transform.position + new Vector3(0, 80), guide.Arrow.position);

        Host.Click("PanelGuide/Root/CopyButton/MapButton");
        Assert.NotNull(HudManager.Instance.GetOpenHud(HudType.PanelMap));
        // Clicking the copy opens the map like the real button and chains straight to step 51.
        Assert.Equal(51, guide.currGuide.Id);
        Assert.Equal("1-1", TestGame.Label("PanelGuide/Root/CopyButton/1/levelName"));
        Host.Click("PanelGuide/Root/CopyButton/1");
        Assert.Null(guide.currGuide);
        Assert.Equal("1-1 中央大道", TestGame.Label("PanelQuest/Root/_questUI/m_Title"));

        GameRunningData.Load();
        Assert.Contains(3, GameRunningData.Instance.FinishedGuideZoneID);
        Assert.Contains(5, GameRunningData.Instance.FinishedGuideZoneID);
    }

    [Fact]
    public void ASecondZoneIsRefusedWhileOneRunsAndAnUnknownZoneIsLoggedAndMarkedFinished()
    {
        TestGame.Lobby(5);
        string error = null;
        LogCallback log = (text, stack, type) => { if (type == LogType.Error) error = text; };
        Application.logMessageReceived += log;
        try
        {
            // An unknown zone returns false and logs the error captured here. It is still recorded
            // as finished, so the second call also returns false.
            Assert.False(Util.OpenGuide(999));
        }
        finally
        {
            // Removed in finally so the handler cannot outlive the test if OpenGuide throws.
            Application.logMessageReceived -= log;
        }
        Assert.Equal("Can't find GuideZone:999", error);
        Assert.Contains(999, GameRunningData.Instance.FinishedGuideZoneID);
        Assert.False(Util.OpenGuide(999));

        Assert.True(Util.OpenGuide(105));
        // While zone 105 runs, another zone is refused, and unlike the unknown id it is not marked
        // finished.
        Assert.False(Util.OpenGuide(3));
        Assert.Equal(1051, Guide().currGuide.Id);
        Assert.DoesNotContain(3, GameRunningData.Instance.FinishedGuideZoneID);
    }

    [Fact]
    public void ALevelsStartStoryReplaysEachTimeWithSkipBeforeItsLastStepAndSkipEndsIt()
    {
        TestGame.Fresh();
        GameRunningData save = GameRunningData.Instance;
        save.CurrLevel = 7;
        save.LevelId = 8;
        save.FinishedGuideZoneID.AddRange(new[] { -1, 1, 2, 3, 5, 6 });
        GameRunningData.Save();
        Scenes.Register();
        Engine.LoadScene("Battle");
        Engine.Step(0.5f);
        GuideUIControler guide = Guide();
        // Loading straight into Battle with CurrLevel 7 opens story step 61, which pauses the game
        // (timeScale 0) and offers skip.
        Assert.Equal(61, guide.currGuide.Id);
        Assert.Equal(0f, Time.timeScale);
        Assert.True(guide.skipButton.activeSelf);
        Host.Click("Mask");
        Host.Click("Mask");
        Assert.Equal(62, guide.currGuide.Id);
        Assert.False(guide.skipButton.activeSelf);

        Engine.LoadScene("Battle");
        Engine.Step(0.5f);
        guide = Guide();
        // The story opens again on reload even though zone 6 is in the finished list.
        Assert.Equal(61, guide.currGuide.Id);
        Host.Click("PanelGuide/Root/skipButton");
        Assert.Null(guide.currGuide);
        // Skip ends the zone, restores timeScale 1 and shows the hero UI.
        Assert.Equal(1f, Time.timeScale);
        Assert.True(BattleUIController.Instance.heroUI.activeSelf);
    }
}
