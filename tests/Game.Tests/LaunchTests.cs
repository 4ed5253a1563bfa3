/*
 * Starts the game from the main menu on two kinds of save and checks where each lands. A save with
 * gold and a player level but no CurrLevel is reset and sent into the Battle tutorial. A save with
 * CurrLevel 1 goes through the loading window to the Level lobby.
 */
using UnityEngine;
using Xunit;

public class LaunchTests
{
    [Fact]
    public void ASaveBelowLevelZeroIsWipedAtTheMainMenuAndTheTutorialStartsAfresh()
    {
        TestGame.Fresh();
        TestGame.Save(g =>
        {
            g.GoldSize = 5000;
            GameRunningData.SaveData(Pref_Key.Player_Level.ToString(), 7);
        });
        TestGame.StartGame();

        // The fallback is also 1, so this passes when the key was deleted too. Gold returns to a
        // new GameRunningData's default.
        Assert.Equal(1, GameRunningData.LoadData(Pref_Key.Player_Level.ToString(), 1));
        Assert.Equal(new GameRunningData().GoldSize, GameRunningData.Instance.GoldSize);
        Assert.Equal("Battle", Engine.ActiveScene);
        Assert.Equal(0, GameRunningData.Instance.LevelId);
    }

    [Fact]
    public void PlayerWithProgressReachesTheLobbyThroughTheLoadingWindow()
    {
        TestGame.Fresh();
        TestGame.Save(g => { g.CurrLevel = 1; g.GoldSize = 5000; g.GemSize = 200; });
        Scenes.Register();
        Engine.LoadScene("MainMenu");
        Engine.Step(1.5f);
        Host.Click("StartButton");
        UISlider bar = Engine.Find("PanelLoading/Root/_uislider").GetComponent<UISlider>();
        while (bar.value == 0f) Engine.Frame();
        Assert.Equal("MainMenu", Engine.ActiveScene);

        for (int i = 0; i < 600 && Engine.ActiveScene == "MainMenu"; i++) Engine.Frame();
        Engine.Step(1f);

        Assert.Equal("Level", Engine.ActiveScene);
        // The lobby runs with LevelId -100 and without the endless or slot prompts.
        Assert.Equal(-100, GameRunningData.Instance.LevelId);
        Assert.NotNull(HudManager.Instance.GetOpenHud(HudType.Level_PanelMain));
        Assert.Null(Engine.Find("EndlessButton/m_EndlessPrompt"));
        Assert.Null(Engine.Find("SlotButton/m_SlotPrompt"));
        Assert.Equal("200", TestGame.Label("TopBar/m_Price/gemLabel"));
        Assert.Equal("1", TestGame.Label("TopBar/playerLevel"));
    }
}
