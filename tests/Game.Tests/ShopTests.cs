/*
 * Checks the shop's gold, weapon, fragment and gem tabs against a saved player's balances, tracing
 * each purchase through GemSize, GoldSize and the owned lists. Real-money gem packs go through
 * PGIAPManager, whose AnswerPaidForTests flag decides whether a purchase succeeds. The second test
 * reloads the save to confirm the grant persisted.
 */
using UnityEngine;
using Xunit;

public class ShopTests
{
    [Fact]
    public void ShopSellsGoldAndTheDaysOffersForGemsAndGoldAndSendsAShortPlayerToTheGemTab()
    {
        TestGame.Lobby(1, g => { g.GemSize = 320; g.GoldSize = 20000; });
        GameRunningData g = GameRunningData.Instance;

        // Starting from 320 gems and 20000 gold, the gold box trades 20 gems for 2000 gold, which
        // the asserts below check.
        Host.Click("TopBar/GoldButton");
        Host.Click("goldBox/BuyBox_Gold");
        Assert.Equal(300, g.GemSize);
        Assert.Equal(22000, g.GoldSize);
        Assert.Equal("300", TestGame.Label("TopBar/m_Price/gemLabel"));

        Host.Click("PanelShop/Root/Tabs/Weapon");
        Assert.Equal("沙漠之鹰", TestGame.Label("weaponBox/boxTrans/BuyBox_Weapon/Name"));
        Host.Click("weaponBox/boxTrans/BuyBox_Weapon");
        Assert.Contains(11, g.WeaponsBuyFlag);
        Assert.Equal(0, g.GemSize);

        // The fragment price rises after each purchase: 5000 gold becomes 5750 for the next one,
        // 15% more.
        Host.Click("PanelShop/Root/Tabs/Fragment");
        Assert.Equal("5000", TestGame.Label("fragmentBox/boxTrans/BuyBox_Fragment/Price/Gold"));
        Host.Click("fragmentBox/boxTrans/BuyBox_Fragment");
        Assert.Equal(17000, g.GoldSize);
        Assert.Equal(5, g.HeroFragments[2].HeroFragmentNum);
        Assert.Equal("5750", TestGame.Label("fragmentBox/boxTrans/BuyBox_Fragment/Price/Gold"));

        // With gems now at 0 the gold box cannot be bought, so the shop switches from the gold box
        // to the gem box.
        Host.Click("PanelShop/Root/Tabs/Gold");
        Host.Click("goldBox/BuyBox_Gold");
        Assert.Equal(17000, g.GoldSize);
        Transform boxes = Engine.Find("PanelShop/Root/boxesRoot").transform;
        Assert.True(boxes.Find("gemBox").gameObject.activeSelf);
        Assert.False(boxes.Find("goldBox").gameObject.activeSelf);
    }

    [Fact]
    public void GemsBoughtForMoneyAreGrantedOnlyWhenPaid()
    {
        TestGame.Lobby(1, g => g.GemSize = 100);
        GameRunningData g = GameRunningData.Instance;
        Host.Click("TopBar/GemButton");
        GameObject pack300 = Engine.Find("PanelShop/Root/boxesRoot/gemBox").transform.GetChild(1).gameObject;

        // AnswerPaidForTests is still false from TestGame.Fresh, so this purchase fails and shows
        // the fail dialog.
        pack300.SendMessage("OnClick");
        Engine.Step(0.1f);
        Assert.Equal(100, g.GemSize);
        Assert.Equal(GlobalText.Purchase_Fail, TestGame.Label("Buy_Fail/root/Title"));

        PGIAPManager.AnswerPaidForTests = true;
        pack300.SendMessage("OnClick");
        Engine.Step(0.1f);
        Assert.Equal(430, g.GemSize);

        DialogUIControl.ShowBuyGemsDialog(true, 0, 600);
        Assert.Equal(string.Format(GlobalText.Not_Enough_Gems, 30, 300), TestGame.Label("BuyGem/root/Label"));
        Host.Click("BuyGem/root/Ok");
        Engine.Step(0.1f);
        Assert.Equal(730, g.GemSize);
        GameRunningData.Instance = null;
        GameRunningData.Load();
        Assert.Equal(730, GameRunningData.Instance.GemSize);
    }
}
