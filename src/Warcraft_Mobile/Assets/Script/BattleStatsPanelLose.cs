/*
 * Shows the defeat panel: it logs the failed level and picks one random hero gift and one random
 * weapon gift to recommend. Each pick activates a child named after the gift kind, and the two
 * Invoke methods open the picked gifts.
 */
using System;
using UnityEngine;

public class BattleStatsPanelLose : MonoBehaviour
{
    public Transform recommend1;
    public Transform recommend2;
    public GameObject tipText;
    LevelData mLevelData;

    public void Show()
    {
        mLevelData = BattleScene.Instance.levelData;
        Recommend();

        CollectInfoManager.LevelFailed(new string[1] { mLevelData.Id.ToString() });
    }

    private GiftData heroGift;
    private GiftData weaponGift;

    private void Recommend()
    {
        var heroGifts = GiftControler.Instance.GetHeroGift(-1);
        // Random.Range with int bounds excludes the upper bound, so the index stays within the
        // list.
        heroGift = heroGifts[UnityEngine.Random.Range(0, heroGifts.Count)];
        var weaponGifts = GiftControler.Instance.GetWeaponGift();
        weaponGift = weaponGifts[UnityEngine.Random.Range(0, weaponGifts.Count)];
        recommend1.SetChildActive(ShowGiftUI(heroGift));
        recommend2.SetChildActive(ShowGiftUI(weaponGift));

        if (mLevelData.Type == (int)Level_Type.Level_TJL)
        {
            tipText.GetComponent<UILabel>().text = GlobalText.TipsText;
        }

    }

    /// <summary>
    /// Maps gift type to a child name: type 6 gives "Hero" or "Partner" depending on the hero's
    /// character type, types 1, 4 and 5 give "Weapon", and any other type gives an empty name.
    /// </summary>
    private string ShowGiftUI(GiftData gift)
    {
        string name = string.Empty;
        switch (gift.Type)
        {
            case 6:
                HeroData heroData = DataManager.GetBaseHeroData(gift.Gift1ExtraData);
                name = ((heroData.Type == (int)CharacterType.ZhuJue) ? "Hero" : "Partner");
                break;
            case 1:
            case 4:
            case 5:
                name = "Weapon";
                break;
        }
        return name;
    }

    public void Invoke_OpenGift_Hero()
    {
        GiftControler.Instance.ShowGiftDialog(heroGift, null, null);
    }

    public void Invoke_OpenGift_Weapon()
    {
        GiftControler.Instance.ShowGiftDialog(weaponGift, null, null);
    }

    public void ReturnLevel()
    {
        (HudManager.Instance.OpenHud(HudType.PanelLoading, false, HudType.None, true).BaseWin as Loading).ApplicationLoadLevel(SceneName.Level);
    }

    /// <summary>
    /// Has no body; the stats controller calls ShowTouch itself when the lose panel finishes
    /// dropping.
    /// </summary>
    public void PanelDownFinish()
    {

    }

    public void PanelScoreIconsDown()
    {
        (HudManager.Instance.GetOpenHud(HudType.PanelBattleStats).BaseWin as BattleStatsPanelController).ShowTouch();
    }
}
