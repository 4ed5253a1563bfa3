/*
 * Grants items one after another through Util.GetItem and checks that each lands in the saved
 * game. The lobby's open simple dialogs are waited out first, so the gold popup checked is the one
 * this grant opens. The instance is dropped and loaded again at the end to prove the gold was
 * stored.
 */
using UnityEngine;
using Xunit;

public class RewardTests
{
    [Fact]
    public void GrantedItemsLandInTheSavedGameAndExperienceLevelsThePlayerUp()
    {
        TestGame.Lobby(5);
        while (HudManager.Instance.GetOpenHud(HudType.PanelSimpleDialog) != null) Engine.Frame();
        GameRunningData g = GameRunningData.Instance;
        int gold = g.GoldSize;

        Util.GetItem(Item_Type.Gold, 0, 100);
        Assert.Equal(gold + 100, g.GoldSize);
        Assert.Equal("x100", TestGame.Label("PanelSimpleDialog/Root/OtherTransform/Gold"));

        // 260 experience leaves the saved level at 3 with 10 experience left over, and the top bar
        // follows.
        Util.GetItem(Item_Type.Experience, 0, 260, false);
        Assert.Equal(3, GameRunningData.LoadData(Pref_Key.Player_Level.ToString(), 1));
        Assert.Equal(10, GameRunningData.LoadData(Pref_Key.Player_Experience.ToString(), 0));
        Assert.Equal("3", TestGame.Label("TopBar/playerLevel"));

        // 30 fragments with id 201 make hero 2 owned and the battle hero; granting hero 2 once
        // owned leaves a positive fragment count for it.
        Util.GetItem(Item_Type.CharacterFragment, 201, 30, false);
        Assert.Contains(2, g.CharactersBuyFlag);
        Assert.Equal(2, g.BattleHero.HeroId);

        Util.GetItem(Item_Type.Character, 2, 1, false);
        Assert.True(g.HeroFragments[2].HeroFragmentNum > 0);

        Util.GetItem(Item_Type.Lottery, 0, 2, false);
        Assert.Equal(3, GameRunningData.LoadData(Pref_Key.BigWheelLottery.ToString(), 1));

        GameRunningData.Instance = null;
        GameRunningData.Load();
        Assert.Equal(gold + 100, GameRunningData.Instance.GoldSize);
    }
}
