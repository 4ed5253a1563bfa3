/*
 * Checks the profile window and the nickname dialog against a lobby built by TestGame. The first
 * test writes level, experience, VIP days and owned items into the save, opens the window and
 * reads them back from its labels and scroll views. The second registers a name on the server and
 * then walks the mail button's name dialog through several steps: closing it, drawing a random
 * name, trying each refused name with its tip, and finally registering.
 */
using UnityEngine;
using Xunit;

public class ProfileTests
{
    [Fact]
    public void ProfileShowsLevelExperienceVipDaysAndTheOwnedHeroesAndWeapons()
    {
        TestGame.Lobby(5, g =>
        {
            // These values go in through SaveData inside the Lobby setup, before the profile
            // window is opened.
            GameRunningData.SaveData(Pref_Key.Player_Level.ToString(), 3);
            GameRunningData.SaveData(Pref_Key.Player_Experience.ToString(), 40);
            GameRunningData.SaveData(Pref_Key.VIP2.ToString(), 8);
            g.CharactersBuyFlag.Add(2);
            g.WeaponsBuyFlag.Add(14);
        });

        Engine.Step(1f);
        Host.Click("UserInfoButton");
        Engine.Step(0.1f);

        Assert.Equal("3", TestGame.Label("PanelUserInfo/Root/playerLevel"));
        // The label is GlobalText.LevelText filled with the saved 40 and the Experience of
        // PlayerUpgrades row 3, the saved level.
        Assert.Equal(string.Format(GlobalText.LevelText, 40, DataManager.PlayerUpgrades.GetObject(3).Experience), TestGame.Label("PanelUserInfo/Root/experienceText"));
        Assert.False(Engine.Find("PanelUserInfo/Root/VipBtn").transform.Find("1").gameObject.activeSelf);
        Assert.Equal("7", TestGame.Label("PanelUserInfo/Root/VipBtn/2/Text1"));
        // No name is registered in this test, so the id label holds the unregistered text.
        Assert.Equal("未注册", TestGame.Label("PanelUserInfo/Root/userID"));
        // Owned heroes, partners and weapons are found as children named by id under each scroll
        // view. Weapon 14, added above, shows its attribute and quality markers.
        Assert.NotNull(Engine.Find("PanelUserInfo/Root/ownHeroScrollView/2/root/6/Root/Rosa"));
        Assert.NotNull(Engine.Find("PanelUserInfo/Root/ownPartnerScrollView/81/root/6/Root/Leo"));
        Assert.True(Engine.Find("PanelUserInfo/Root/WeaponScrollView/ownWeaponScrollView/14/root/7/AttributeRestraint/2").activeSelf);
        Assert.True(Engine.Find("PanelUserInfo/Root/WeaponScrollView/ownWeaponScrollView/14/quality/2").activeSelf);
    }

    [Fact]
    public void TheFirstServerWindowAsksForANicknameRefusesBadOnesAndRegisters()
    {
        TestGame.Lobby(5);
        // The name is taken on the server first, so trying it later in the dialog is refused as
        // used.
        GameServer.Instance.Regist("孤独猎人", ServerTime.Instance.GetTime());

        Engine.Step(1f);
        Host.Click("m_Mail");
        Engine.Step(0.1f);
        // Closing the name dialog drops the mail window as well and leaves the lobby's main window
        // open.
        Host.Click("EditName/root/Close");
        Engine.Step(0.1f);
        Assert.Null(HudManager.Instance.GetOpenHud(HudType.PanelMail));
        Assert.NotNull(HudManager.Instance.GetOpenHud(HudType.Level_PanelMain));

        Engine.Step(1f);
        Host.Click("m_Mail");
        Engine.Step(0.1f);
        EditNameDialogBean dialog = Engine.Find("PanelDialog/Root/OtherTransform/EditName").GetComponent<EditNameDialogBean>();
        string offered = TestGame.Label("EditName/userNameTxt");
        // The dialog opens with its suggested name already in the input, and Rnd replaces it with
        // a different one.
        Assert.Equal(offered, dialog.__input.value);
        Host.Click("EditName/root/Rnd");
        Assert.NotEqual(offered, dialog.__input.value);

        // Each bad name gets its own tip and leaves the account unregistered: a blank name, one
        // too long, one with a space, one all digits, and the name taken above.
        foreach (var (name, tip) in new[] { ("  ", GlobalText.NameIsNull), ("一二三四五六七八九", GlobalText.NameIsToLong), ("丧尸 猎人", GlobalText.NameHasSpace), ("12345", GlobalText.NameIsAllNum), ("孤独猎人", GlobalText.NameHasUsed) })
        {
            dialog.__input.value = name;
            Host.Click("EditName/root/Ok");
            Engine.Step(0.1f);
            Assert.Equal(tip, TestGame.Label("PanelSimpleDialog/Root/OtherTransform/Text/Label"));
            Assert.False(UserAccount.Instance.IsRegisted);
        }

        dialog.__input.value = "丧尸猎人";
        // A valid name registers the account, shows on the top bar and fills the mail window,
        // which then holds two mails.
        Host.Click("EditName/root/Ok");
        Engine.Step(0.2f);
        Assert.Equal(GlobalText.RegistSuccess, TestGame.Label("PanelSimpleDialog/Root/OtherTransform/Text/Label"));
        Assert.Equal("丧尸猎人", UserAccount.Instance.UName);
        Assert.Equal("丧尸猎人", TestGame.Label("TopBar/playerName"));
        Assert.Equal(2, Engine.Find("PanelMail/Root/ScrollView/mailRoot").transform.childCount);
    }
}
