/*
 * Drives the settings window from a level-5 lobby through its buttons in one sequence: the sound
 * toggle, purchase restore, instructions, complaints and exit. The restore check depends on order,
 * because it needs the paid answer set and a purchase made before the second restore.
 */
using UnityEngine;
using Xunit;

public class SettingsTests
{
    [Fact]
    public void SettingsSwitchSoundRestorePaidGiftsShowComplaintsAndExit()
    {
        TestGame.Lobby(5);
        Engine.Step(8f);
        Host.Click("SettingButton");
        Engine.Step(0.5f);

        Host.Click("SoundCtrl");
        Assert.Equal(0f, GameRunningData.Instance.soundVolume);
        Assert.True(Engine.Find("SoundCtrl/OFF").activeSelf);

        // Nothing has been bought yet, so this restore must leave the gift flag unset. It serves
        // as the control for the paid case below.
        Host.Click("RestoreButton");
        Engine.Step(0.2f);
        Assert.False(GameRunningData.Instance.LuckyGiftIsBuy);
        PGIAPManager.AnswerPaidForTests = true;
        PGIAPManager.sharedInstance.BuyItemTrigger(12, item => { }, item => { });
        Engine.Step(0.2f);
        // Gems are read after the purchase, so the inequality below isolates what the restore
        // itself grants.
        int gems = GameRunningData.Instance.GemSize;
        Host.Click("RestoreButton");
        Engine.Step(0.2f);
        Assert.True(GameRunningData.Instance.LuckyGiftIsBuy);
        Assert.NotEqual(gems, GameRunningData.Instance.GemSize);

        Host.Click("InstructionButton");
        Assert.NotEmpty(TestGame.Label("PanelSetting/Root/instructionUI/Text"));
        Host.Click("PanelSetting/Root/instructionUI/Close");

        Host.Click("TouSuButton");
        Engine.Step(0.5f);
        Assert.Equal(GlobalText.TousuText1, TestGame.Label("PanelTouSu/Root/Text1"));

        Host.Click("PanelTouSu/Root/CloseButton");
        Engine.Step(1f);
        Host.Click("PanelSetting/Root/ExitButton");
        Engine.Step(0.5f);
        Host.Click("PanelExit/Root/ExitButton");
        Assert.True(Engine.QuitRequested);
    }
}
