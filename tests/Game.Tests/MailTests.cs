/*
 * Runs the mail panel against the game server: two mails are sent to a newly registered account,
 * and the game's own two mails join them. Mails are opened by sending OnClick to their MailItem
 * and then claimed or deleted one at a time. DeleteRead clears read mail and AcceptAll claims the
 * rest. The claimed gold and gems are checked again after reloading the save.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MailTests
{
    /// <summary>
    /// Finds a listed mail by title, or null once it has left the list.
    /// </summary>
    static MailItem Mail(string title) =>
        Engine.Find("PanelMail/Root/ScrollView/mailRoot").GetComponentsInChildren<MailItem>().FirstOrDefault(m => m._MailBean.Title == title);

    [Fact]
    public void MailIsListedReadClaimedIntoTheSavedGameClaimedAllAndDeleted()
    {
        TestGame.Lobby(5, g =>
        {
            TestGame.Register("邮件猎人");
            string uid = UserAccount.Instance.UID;
            GameServer.Instance.SendMail(uid, "系统", "补偿", "服务器维护补偿", "1:0:50", ServerTime.Instance.GetTime());
            GameServer.Instance.SendMail(uid, "系统", "中奖", "你获得了一部手机", "16:1:1", ServerTime.Instance.GetTime());
        });
        int gold = GameRunningData.Instance.GoldSize, gems = GameRunningData.Instance.GemSize;
        Engine.Step(1f);
        Host.Click("m_Mail");
        Engine.Step(0.1f);
        // The two sent mails plus the two the game supplies.
        Assert.Equal(4, Engine.Find("PanelMail/Root/ScrollView/mailRoot").transform.childCount);
        Assert.Equal("送你1000金币，快去升级武器吧！", Mail("新手礼物")._Content.text);
        Assert.Equal("系统", Mail("欢迎")._Title.text);

        Mail("新手礼物").SendMessage("OnClick");
        Engine.Step(0.1f);
        Assert.Equal(gold + 1000, GameRunningData.Instance.GoldSize);
        // Claiming the gift mail adds its 1000 gold and removes it from the list.
        Assert.Null(Mail("新手礼物"));

        Mail("中奖").SendMessage("OnClick");
        Assert.True(Engine.Find("PanelMailInfo/Root/entityRoot/picShow/1").activeSelf);
        Host.Click("PanelMailInfo/Root/Delete");
        Engine.Step(0.1f);
        // Deleting from the info page closes the page and removes the mail.
        Assert.Null(HudManager.Instance.GetOpenHud(HudType.PanelMailInfo));
        Assert.Null(Mail("中奖"));

        Mail("欢迎").SendMessage("OnClick");
        Assert.Equal("欢迎来到僵尸战场，祝你好运！", TestGame.Label("PanelMailInfo/Root/content"));
        HudManager.Instance.CloseHud(HudType.PanelMailInfo);
        Host.Click("PanelMail/Root/DeleteRead");
        Engine.Step(0.1f);
        // After the welcome mail is read, DeleteRead leaves only the unread compensation mail.
        Assert.Equal(new[] { "补偿" }, Engine.Find("PanelMail/Root/ScrollView/mailRoot").GetComponentsInChildren<MailItem>().Select(m => m._MailBean.Title));

        Host.Click("PanelMail/Root/AcceptAll");
        Engine.Step(0.1f);
        // AcceptAll claims the compensation mail's 50 gems, empties the list and shows noMail.
        Assert.Equal(gems + 50, GameRunningData.Instance.GemSize);
        Assert.Equal(0, Engine.Find("PanelMail/Root/ScrollView/mailRoot").transform.childCount);
        Assert.True(Engine.Find("PanelMail/Root/noMail").activeSelf);

        GameRunningData.Instance = null;
        GameRunningData.Load();
        Assert.Equal(gold + 1000, GameRunningData.Instance.GoldSize);
        Assert.Equal(gems + 50, GameRunningData.Instance.GemSize);
    }
}
