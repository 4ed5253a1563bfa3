/*
 * Drives the lobby's gift popups and checks what each purchase adds to GameRunningData. Covered
 * are the daily paid gift, the hero gift reached through the shop or the top bar's gold button,
 * and the gift panel's tab labels. Real-money gifts succeed only after
 * PGIAPManager.AnswerPaidForTests is set, and the first test leaves it unset.
 */
using UnityEngine;
using Xunit;

public class GiftTests
{
    [Fact]
    public void LobbyAndShopPopGiftsAndAGemPricedGiftGrantsItsItems()
    {
        TestGame.Lobby(1, g => g.GemSize = 700);
        GameRunningData g = GameRunningData.Instance;

        Assert.Equal("M4卡宾枪", TestGame.Label("GiftDailyFree/Root/Gift1Text"));
        Host.Click("GiftDailyFree/Root/Ok");
        Engine.Step(0.1f);
        // With no paid answer set, the daily gift ends on the purchase-fail dialog, so neither
        // LuckyGiftIsBuy nor weapon 12 is recorded.
        Assert.Equal(GlobalText.Purchase_Fail, TestGame.Label("Buy_Fail/root/Title"));
        Assert.False(g.LuckyGiftIsBuy);
        Assert.DoesNotContain(12, g.WeaponsBuyFlag);
        Host.Click("GiftDailyFree/Root/CloseButton");

        Host.Click("ShopButton");
        Assert.Equal("雷蒙", TestGame.Label("GiftHero/Root/Gift1Text"));
        Assert.Equal("600", TestGame.Label("GiftHero/Root/Price"));
        Host.Click("GiftHero/Root/Ok");
        Assert.Null(HudManager.Instance.GetOpenHud(HudType.GiftHero));
        Assert.Contains(5, g.CharactersBuyFlag);
        // 700 gems pay the 600 price and the gift adds 50 back, leaving 150.
        Assert.Equal(700 - 600 + 50, g.GemSize);
    }

    [Fact]
    public void PaidGiftsGrantTheirItemsAndAShortPlayerBuysTheMissingGemsFirst()
    {
        TestGame.Lobby(1, g => { g.GemSize = 100; g.GoldSize = 1000; g.CharactersBuyFlag.Add(5); });
        GameRunningData g = GameRunningData.Instance;
        PGIAPManager.AnswerPaidForTests = true;

        Host.Click("GiftDailyFree/Root/Ok");
        Engine.Step(0.1f);
        Assert.True(g.LuckyGiftIsBuy);
        Assert.Contains(12, g.WeaponsBuyFlag);
        // The paid daily gift adds 100 gems (100 to 200) and 5000 gold (1000 to 6000) besides
        // weapon 12.
        Assert.Equal(200, g.GemSize);
        Assert.Equal(6000, g.GoldSize);

        Host.Click("GiftButton");
        Host.Click("PanelGift/Root/Tabs/XinShou");
        Assert.Equal("特惠", TestGame.Label("PanelGift/Root/Tabs/XinShou/XinShouText1"));
        Assert.Equal("300钻石", TestGame.Label("giftRoot/GiftDailyFree/Gift1Text"));

        Engine.Step(1f);
        Host.Click("TopBar/GoldButton");
        Assert.Equal("300", TestGame.Label("GiftHero/Root/Price"));
        Assert.Equal(string.Format(GlobalText.Not_Enough_Gems, 30, 300), TestGame.Label("GiftHero/Root/Tips"));
        Host.Click("GiftHero/Root/Ok");
        Engine.Step(0.1f);
        // With only 200 gems against a 300 price, the Ok buys gems and then pays: 200 + 300 - 300
        // leaves 200, while gold gains 10000 and hero 5 gets 20 fragments.
        Assert.Equal(200 + 300 - 300, g.GemSize);
        Assert.Equal(16000, g.GoldSize);
        Assert.Equal(20, g.HeroFragments[5].HeroFragmentNum);
    }
}
