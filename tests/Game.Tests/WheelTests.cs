/*
 * Tests for the big-wheel panel, driven through the test harness. OpenWheel registers a player,
 * clicks the wheel button and steps the engine so the panel exists before each test looks up
 * objects by path. The first test spins once. It checks that the saved tries and tickets each drop
 * by one, that the prize dialog's count matches the prize slot, and that confirming it leaves a
 * mail with the prize's type and amount. The second test edits the saved counters and the server's
 * draw count to reach each refusal in turn, and reads the dialog each one shows.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class WheelTests
{
    static void OpenWheel()
    {
        TestGame.Lobby(5, g => TestGame.Register("转盘猎人"));
        Engine.Step(1f);
        Host.Click("m_BigWheel");
        // The short step lets the panel open before tests query its children.
        Engine.Step(0.1f);
    }

    static string Tip() => TestGame.Label("PanelSimpleDialog/Root/OtherTransform/Text/Label");

    [Fact]
    public void ASpinSpendsATicketAndATryAndThePrizeArrivesByMail()
    {
        OpenWheel();
        Assert.Equal(12, Engine.Find("PanelBig_Wheel/Root/mainSlot/Slot_Root").GetComponentsInChildren<ItemUIShow>().Length);
        // The active "5" marker means five tries at the start, matching the 4 expected after one
        // spin.
        Assert.True(Engine.Find("PanelBig_Wheel/Root/mainSlot/timesUI/5").activeSelf);
        Assert.Equal("x1", TestGame.Label("PanelBig_Wheel/Root/mainSlot/lotterysUI"));

        Host.Click("PanelBig_Wheel/Root/mainSlot/Start");
        // Waits up to 600 frames for the prize dialog; if it never appears the assertions below
        // fail.
        for (int i = 0; i < 600 && Engine.Find("WheelGet/root/Ok") == null; i++) Engine.Frame();
        // The defaults passed to LoadData differ from the expected values, so a missing key fails
        // instead of passing by accident.
        Assert.Equal(4, GameRunningData.LoadData(Pref_Key.BigWheelTimes.ToString(), 0));
        Assert.Equal(0, GameRunningData.LoadData(Pref_Key.BigWheelLottery.ToString(), 1));
        Assert.Equal("x0", TestGame.Label("PanelBig_Wheel/Root/mainSlot/lotterysUI"));
        SlotData prize = Engine.Find("WheelGet/root/iconRoot").GetComponentInChildren<ItemUIShow>().slotData;
        Assert.Equal("x" + prize.Amount, TestGame.Label("WheelGet/countText"));

        Host.Click("WheelGet/root/Ok");
        Engine.Step(0.1f);
        MailBean mail = Engine.Find("PanelMail/Root/ScrollView/mailRoot").GetComponentsInChildren<MailItem>().Select(m => m._MailBean).First(m => m.Title == "幸运大转盘");
        Assert.Equal((Item_Type)prize.Type, mail.Type);
        Assert.Equal(prize.Amount, mail.Amount);
    }

    [Fact]
    public void NoTicketNoTryAndTheServersDailyLimitEachShowTheirDialog()
    {
        OpenWheel();
        // Zero tickets must open the get-ticket dialog, which is closed before the next case.
        GameRunningData.SaveData(Pref_Key.BigWheelLottery.ToString(), 0);
        Host.Click("PanelBig_Wheel/Root/mainSlot/Start");
        Assert.True(Engine.Find("PanelDialog/Root/OtherTransform/GetLottery").activeSelf);
        Host.Click("GetLottery/root/Close");

        GameRunningData.SaveData(Pref_Key.BigWheelLottery.ToString(), 1);
        // With a ticket but zero tries, the no-tries tip is expected.
        GameRunningData.SaveData(Pref_Key.BigWheelTimes.ToString(), 0);
        Host.Click("PanelBig_Wheel/Root/mainSlot/Start");
        Assert.Equal(GlobalText.BigWheelNoTimes, Tip());

        GameRunningData.SaveData(Pref_Key.BigWheelTimes.ToString(), 1);
        // Drawing WheelDrawsPerDay times on the server uses up today's server quota, so only the
        // server can refuse the next spin.
        for (int i = 0; i < GameServer.WheelDrawsPerDay; i++) GameServer.Instance.PKLottery(UserAccount.Instance.UID, ServerTime.Instance.GetTime());
        Host.Click("PanelBig_Wheel/Root/mainSlot/Start");
        Engine.Step(0.1f);
        Assert.Equal(GlobalText.BigWheelMax, Tip());
        // A server refusal must consume neither a try nor a ticket, and must leave requestFlag
        // cleared.
        Assert.Equal(1, GameRunningData.LoadData(Pref_Key.BigWheelTimes.ToString(), 0));
        Assert.Equal(1, GameRunningData.LoadData(Pref_Key.BigWheelLottery.ToString(), 1));
        Assert.False(Engine.Find("PanelBig_Wheel/Root/mainSlot").GetComponent<BigWheel>().requestFlag);
    }
}
