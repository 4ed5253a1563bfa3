/*
 * Drives the TJL challenge window. Each street type shows its remaining tries and cooldown, and
 * choosing a type opens PanelTJLQuest with a difficulty choice from which a battle starts. The
 * tests seed tries and cooldowns directly through saved keys: a cooldown start per type and the
 * count from SaveTJLTypeCountData.
 */
using UnityEngine;
using Xunit;

public class MapTJLTests
{
    private const string Streets = "PanelTJL/Root/StreetRoot/";
    private const string Gold = "PanelTJLQuest/Root/goldQuestUI/";

    [Fact]
    public void ChallengeShowsTriesAndCooldownThenEntersTheChosenDifficulty()
    {
        TestGame.Lobby(9);
        long now = Engine.Now.currenttimemillis() / 1000;
        // Starts type 2's cooldown 60 seconds ago. After the 2 s stepped, its countdown reads
        // 08:5x, while type 1 has no cooldown and an empty label.
        GameRunningData.SaveData(Pref_Key.TJLCoolDownTime.ToString() + 2, now - 60);

        Host.Click("TJLButton");
        Engine.Step(2f);
        Assert.Equal("通缉令", TestGame.Label("PanelTJL/Root/titleText"));
        Assert.Equal("剩余次数：3/3", TestGame.Label(Streets + "10001/Type/1/Count"));
        Assert.Equal("剩余次数：2/2", TestGame.Label(Streets + "10002/Type/2/Count"));
        Assert.StartsWith("08:5", TestGame.Label(Streets + "10002/Type/2/CountdownTime"));
        Assert.Equal("", TestGame.Label(Streets + "10001/Type/1/CountdownTime"));

        Host.Click(Streets + "10001/Type/1/Unlock");
        Assert.Equal("运钞车·困难", TestGame.Label(Gold + "m_Title"));
        Assert.Equal("3", TestGame.Label("PanelTJLQuest/Root/TJLCount"));
        Host.Click("Degree/3");
        // Difficulty 3 stays locked until 2-5, shown by its tip and the missing battle button,
        // while difficulty 1 is open.
        Assert.Equal(string.Format(GlobalText.UnLockTips2, "2-5"), TestGame.Label(Gold + "lockMask_Tip"));
        Assert.Null(Engine.Find(Gold + "btn_Battle"));
        Host.Click("Degree/1");
        Assert.Equal("运钞车·简单", TestGame.Label(Gold + "m_Title"));

        Host.Click(Gold + "btn_Battle");
        // 900 frames cap the wait for Battle; easy type 1 runs as LevelId 1000101.
        for (int i = 0; i < 900 && Engine.ActiveScene != "Battle"; i++) Engine.Frame();
        Assert.Equal("Battle", Engine.ActiveScene);
        Assert.Equal(1000101, GameRunningData.Instance.LevelId);
    }

    [Fact]
    public void ChallengeWithoutTriesShowsItsTipAndALockedTypeCannotBeChosen()
    {
        TestGame.Lobby(6);
        // Spending 3 tries leaves none, so the count shows the reset label and clicking only opens
        // the NotEnoughTimes tip.
        GameRunningData.SaveTJLTypeCountData(1, -3);

        Host.Click("TJLButton");
        Engine.Step(0.5f);
        Assert.Equal("重置副本", TestGame.Label(Streets + "10001/Type/1/Count"));
        Host.Click(Streets + "10001/Type/1/Unlock");
        Assert.Equal(GlobalText.NotEnoughTimes, TestGame.Label("PanelSimpleDialog/Root/OtherTransform/Text/Label"));
        Assert.Null(HudManager.Instance.GetOpenHud(HudType.PanelTJLQuest));

        Host.Click("PanelTJL/Root/Zones/2");
        Engine.Step(0.5f);
        Assert.True(Engine.Find(Streets + "10003/Type/3/Lock").activeSelf);
        // Host.Click returns false on the locked type, and no quest window opens.
        Assert.False(Host.Click(Streets + "10003/Type/3/Unlock"));
        Assert.Null(HudManager.Instance.GetOpenHud(HudType.PanelTJLQuest));
    }
}
