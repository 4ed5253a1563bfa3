/*
 * Checks the VIP window's tiers and purchases from a level-1 lobby, and that diamond gift 16 opens
 * the same content on its second tier. Purchases go through PGIAPManager and fail until
 * AnswerPaidForTests is set.
 */
using UnityEngine;
using Xunit;

public class VipTests
{
    [Fact]
    public void VipTabShowsTheTiersAndAPaidTierAddsItsDaysTheVipWeaponAndBuff()
    {
        TestGame.Lobby(1);
        GameRunningData g = GameRunningData.Instance;
        Engine.Step(1f);
        Host.Click("TopBar/VipBtn");
        Engine.Frame();
        Assert.Equal("每日领取20钻石", TestGame.Label("vipBox/Text1"));
        Assert.Equal("30元购买", TestGame.Label("vipBox/Btn_Buy/Price/Android/buttonText"));
        Host.Click("vipBox/Tiers/2");
        Assert.Equal("68元购买", TestGame.Label("vipBox/Btn_Buy/Price/Android/buttonText"));

        Host.Click("vipBox/Btn_Buy");
        Engine.Step(0.1f);
        Assert.Equal(GlobalText.Purchase_Fail, TestGame.Label("Buy_Fail/root/Title"));
        // HasVIP is read back from PlayerPrefs, so the failed purchase must not have saved it.
        Assert.False(GameRunningData.LoadData(Pref_Key.HasVIP.ToString(), false));

        PGIAPManager.AnswerPaidForTests = true;
        // Two paid purchases of tier 2 leave 60 days on it and none on tier 1, and the tier's
        // weapon 59 and buff carry the same 60.
        Host.Click("vipBox/Btn_Buy");
        Engine.Step(0.1f);
        Host.Click("vipBox/Btn_Buy");
        Engine.Step(0.1f);
        Assert.Equal(60, VipControler.Instance.GetVIPLeft(VIPFLAG.VIP2));
        Assert.Equal(0, VipControler.Instance.GetVIPLeft(VIPFLAG.VIP1));
        Assert.True(GameRunningData.LoadData(Pref_Key.HasVIP.ToString(), false));
        Assert.Contains(59, g.WeaponsBuyFlag);
        Assert.Equal(60, g.Vip_WeaponOwn[59]);
        Assert.Equal(60, g.Vip_WeaponBuff[1]);
        Assert.True(Engine.Find("TopBar/VipBtn/2").activeSelf);
        Assert.True(Engine.Find("vipBox/XQ").activeSelf);
        Host.Click("vipBox/Tiers/1");
        Assert.Null(Engine.Find("vipBox/XQ"));
    }

    [Fact]
    public void TheDiamondVipGiftOpensTheVipWindowOnItsSecondTier()
    {
        TestGame.Lobby(1);
        // Opens the gift's dialog directly from its data row, with no lobby click.
        GiftControler.Instance.ShowGiftDialog(DataManager.GiftDatas.GetObject(16));
        Engine.Step(0.1f);
        Assert.Equal("每日领取60钻石", TestGame.Label("GiftVipBox/Root/Text1"));
        Assert.True(Engine.Find("GiftVipBox/Root/aloneRoot/2").activeSelf);
    }
}
