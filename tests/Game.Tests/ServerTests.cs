/*
 * Exercises the server side of the game: ranking after registration, a redeem code that pays once,
 * and the activity centre's pages and jumps. Replies are text whose part after the first '|' is
 * JSON read with LitJson. Frames are run after each request, before anything is checked.
 */
using LitJson;
using UnityEngine;
using Xunit;

public class ServerTests
{
    [Fact]
    public void ARegisteredNameSendsAScoreAndReadsItBackInTheRankList()
    {
        TestGame.Fresh();
        // A rival is registered straight on GameServer, and its u_id is read from the reply; it is
        // given 5000 points so the ranking below holds two entries.
        string other = JsonMapper.ToObject(GameServer.Instance.Regist("高分玩家", ServerTime.Instance.GetTime()).Text.Split('|')[1])["u_id"].ToString();
        GameServer.Instance.UpdateRankInfo(other, "高分玩家", 5000, ServerTime.Instance.GetTime());
        string season = null;

        // The success callback parses the JSON after '|' into the account, which then counts as
        // registered.
        ServerLogic.Instance.Regist("排行猎人", string.Empty, r => UserAccount.Instance.RegistSuccess(JsonMapper.ToObject(r.Split('|')[1])), null);
        Engine.Frame();
        Assert.True(UserAccount.Instance.IsRegisted);
        // The rank update chains into a season request, whose reply is kept in season; the two
        // frames let both answers arrive.
        ServerLogic.Instance.UpdateRankInfo(new RankBean(50000, UserAccount.Instance.UID, UserAccount.Instance.UName, 1234, string.Empty), r => ServerLogic.Instance.GetRankSeasonInfo(UserAccount.Instance.UID, s => season = s, null), null, false);
        Engine.Frame();
        Engine.Frame();

        RankSeasonInfo info = JsonUtil.getSeasonInfo(season);
        Assert.Equal(2, info.Ranklist.Count);
        // With 1234 points the new player ranks second behind the 5000 rival, and myRank reports
        // place 2 with this UID. The season must also span the current server time.
        Assert.Equal("排行猎人", info.Ranklist[1]._name);
        Assert.Equal(1234, info.Ranklist[1]._score);
        Assert.Equal(2, info.myRank._id);
        Assert.Equal(UserAccount.Instance.UID, info.myRank.UID);
        Assert.True(info.StartTime <= ServerTime.Instance.GetTime() && ServerTime.Instance.GetTime() < info.EndTime);
    }

    [Fact]
    public void ARedeemCodeGrantsItsItemsOnceAndAnEmptyCodeAsksForOne()
    {
        TestGame.Lobby(5);
        int gold = GameRunningData.Instance.GoldSize, gems = GameRunningData.Instance.GemSize;
        DialogUIControl dialogs = HudManager.Instance.OpenHud(HudType.PanelDialog).BaseWin as DialogUIControl;
        RedeemCodeDialogBean redeem = dialogs.ShowRedeemCode().GetComponent<RedeemCodeDialogBean>();

        // Ok with an empty input asks for a code instead of redeeming.
        Host.Click("RedeemCode/root/Ok");
        Assert.Equal(GlobalText.InputRedeemCode, TestGame.Label("PanelSimpleDialog/Root/OtherTransform/Text/Label"));

        // The code pays 5000 gold and 50 gems and closes the dialog.
        redeem.__input.value = "zombie2017";
        Host.Click("RedeemCode/root/Ok");
        Engine.Step(0.1f);
        Assert.False(redeem.gameObject.activeSelf);
        Assert.Equal(gold + 5000, GameRunningData.Instance.GoldSize);
        Assert.Equal(gems + 50, GameRunningData.Instance.GemSize);

        dialogs = HudManager.Instance.OpenHud(HudType.PanelDialog).BaseWin as DialogUIControl;
        dialogs.ShowRedeemCode();
        // The same code in capitals is refused and the dialog stays open; reloading the save shows
        // the gold was paid only once.
        redeem.__input.value = "ZOMBIE2017";
        Host.Click("RedeemCode/root/Ok");
        Engine.Step(0.1f);
        Assert.True(redeem.gameObject.activeSelf);
        GameRunningData.Instance = null;
        GameRunningData.Load();
        Assert.Equal(gold + 5000, GameRunningData.Instance.GoldSize);
    }

    [Fact]
    public void TheActivityCentreShowsTheServersEventsAndJumpsToTheWheelButNotToALockedEndless()
    {
        TestGame.Lobby(5);
        Engine.Step(1f);
        Host.Click("m_HuoDong");
        Engine.Step(0.2f);

        Transform pages = Engine.Find("PanelActive/Root/ScrollView/activityRoot").transform;
        // The server's events fill three pages, and the arrows move the highlighted tip from 0 to
        // 1 to 2 and back.
        Assert.Equal(3, pages.childCount);
        Assert.True(Engine.Find("PanelActive/Root/Tips/0").activeSelf);
        Host.Click("PanelActive/Root/rightButton");
        Assert.True(Engine.Find("PanelActive/Root/Tips/1").activeSelf);
        Host.Click("PanelActive/Root/rightButton");
        Assert.True(Engine.Find("PanelActive/Root/Tips/2").activeSelf);
        string error = null;
        // Any exception logged while the third page is clicked is caught in error, so the test
        // fails on it instead of passing silently.
        LogCallback log = (text, stack, type) => { if (type == LogType.Exception) error = text; };
        Application.logMessageReceived += log;
        Host.Click("PanelActive/Root/ScrollView/activityRoot/2");
        Application.logMessageReceived -= log;
        Assert.Null(error);
        Host.Click("PanelActive/Root/leftButton");
        Assert.True(Engine.Find("PanelActive/Root/Tips/1").activeSelf);

        Host.Click("PanelActive/Root/ScrollView/activityRoot/1");
        // Page 1 leads to endless, which is not open for this player, so the tip shows and the
        // activity window stays open.
        Assert.Equal(GlobalText.EndlessNotOpened, TestGame.Label("PanelSimpleDialog/Root/OtherTransform/Text/Label"));
        Assert.NotNull(HudManager.Instance.GetOpenHud(HudType.PanelActive));

        // Page 0 closes the activity window and opens the big wheel.
        Host.Click("PanelActive/Root/ScrollView/activityRoot/0");
        Engine.Step(0.1f);
        Assert.Null(HudManager.Instance.GetOpenHud(HudType.PanelActive));
        Assert.NotNull(HudManager.Instance.GetOpenHud(HudType.PanelBig_Wheel));
    }
}
