// Helpers the tests share: a fresh engine and saved game, and the start of the game as the example plays it.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

public static class TestGame
{
    /// <summary>Resets the engine stand-in, the game's singletons that outlive a scene, the servers' stand-ins,
    /// and points PlayerPrefs at a new temporary folder.</summary>
    public static string Fresh()
    {
        // Each call gets a new folder, so no test reads another test's PlayerPrefs.
        string dir = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        Environment.SetEnvironmentVariable("GAME_SAVE_DIR", dir);
        Engine.ResourcesRoot = null;
        Engine.Reset();
        PoolManager.Instance.Clear();
        GameRunningData.Instance = null;
        PGIAPManager.sharedInstance = new PGIAPManager();
        PGIAPManager.AnswerPaidForTests = false;
        GameServer.Instance = new GameServer();
        ServerLogic s = ServerLogic.Instance;
        // Emptying the cached server replies keeps data from an earlier test from being served.
        s.serviceMailData = s.serviceBigWheelData = s.serviceActiveData = s.serviceUserData = s.serviceUpdateRankData = string.Empty;
        return dir;
    }

    /// <summary>Writes a saved game through the game's own GameRunningData, as earlier play would have left it.</summary>
    public static void Save(Action<GameRunningData> progress)
    {
        // Nulling first rebuilds Instance from the empty folder before progress edits it. Nulling
        // afterwards makes later code load the written save.
        GameRunningData.Instance = null;
        progress(GameRunningData.Instance);
        GameRunningData.Save();
        GameRunningData.Instance = null;
    }

    /// <summary>Starts the game as the example does: the main menu, a tap past the logo, the start button,
    /// then frames until the next scene is up.</summary>
    public static void StartGame()
    {
        Scenes.Register();
        Engine.LoadScene("MainMenu");
        Engine.Step(1.5f);
        Host.Click("Mask");
        Engine.Step(0.2f);
        Host.Click("StartButton");
        // The loop stops after at most 600 frames, so a scene that never loads fails later instead
        // of hanging.
        for (int i = 0; i < 600 && Engine.ActiveScene == "MainMenu"; i++) Engine.Frame();
        Engine.Step(1f);
    }

    /// <summary>Opens the lobby with a player who has cleared the given level.</summary>
    public static void Lobby(int currLevel, Action<GameRunningData> progress = null)
    {
        Fresh();
        Save(g =>
        {
            g.CurrLevel = currLevel;
            progress?.Invoke(g);
        });
        StartGame();
    }

    /// <summary>The Battle scene in level levelId for a player past the guides at currLevel, with the sabre, the rifle (11)
    /// and weapon2 (0: none), and partner Leo unless alone; progress changes the saved game before the scene loads.</summary>
    public static Hero Battle(int levelId, int currLevel, int weapon2 = 12, bool alone = false, Action<GameRunningData> progress = null)
    {
        Fresh();
        // Both inputs are zeroed, so an axis left by an earlier test can't move the hero.
        foreach (string axis in new[] { "Fire", "Roll", "Horizontal", "Vertical" }) { SimInput.SetAxis(axis, 0); Input.SetAxis(axis, 0); }
        Save(g =>
        {
            g.CurrLevel = currLevel;
            g.LevelId = levelId;
            // These guide zones are marked finished so that no guide runs during the battle.
            g.FinishedGuideZoneID.AddRange(new[] { -1, 1, 2, 3, 4, 85, 105 });
            g.BattleHero.Weapons = new[] { new BattleWeapon { WeaponId = 1 }, new BattleWeapon { WeaponId = 11 }, weapon2 == 0 ? null : new BattleWeapon { WeaponId = weapon2 } };
            g.WeaponsBuyFlag.AddRange(new[] { 11, weapon2 });
            g.CharactersBuyFlag.Add(81);
            if (!alone) g.BattleAllPartners.Add(new BattleHeroData { HeroId = 81, Weapons = new[] { new BattleWeapon { WeaponId = 31 }, null, null } });
            progress?.Invoke(g);
        });
        // The save is loaded before the scene so that the scene reads the progress written above.
        GameRunningData.Load();
        Scenes.Register();
        Engine.LoadScene("Battle");
        Engine.Step(0.5f);
        return BattleScene.Instance.GetHero();
    }

    /// <summary>Steps frames until done holds, for at most maxSeconds, and fails if it does not.</summary>
    public static void StepUntil(Func<bool> done, float maxSeconds)
    {
        // Frames are stepped at 30 a second. done is checked once more after the loop, so the
        // final state decides.
        for (float t = 0; t < maxSeconds && !done(); t += 1f / 30f) Engine.Frame();
        Assert.True(done());
    }

    /// <summary>Registers a name on the game server and keeps the account as EditNameDialogBean does on success.</summary>
    public static void Register(string name)
    {
        string reply = GameServer.Instance.Regist(name, ServerTime.Instance.GetTime()).Text;
        UserAccount.Instance.RegistSuccess(LitJson.JsonMapper.ToObject(reply.Split('|')[1]));
    }

    public static string Label(string path) => Engine.Find(path).GetComponent<UILabel>().text;
}
