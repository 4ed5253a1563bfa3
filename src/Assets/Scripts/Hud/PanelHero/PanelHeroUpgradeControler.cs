/*
 * Drives the level-upgrade tab for one hero. InitUpGradeLevel_Hero looks up the hero's current
 * upgrade record and the record for the next level. RefreshParameter draws current and next combat
 * power, levels, price and button texts from those records. RefreshParameter is also rerun on
 * REFRESH_GOLD_AND_GEM so the affordability text follows the wallet. A click is checked against
 * the player level cap and the wallet, then spends gold and gems, stores the new upgrade ID,
 * broadcasts refresh messages and redraws the tab and the hero list.
 */
using UnityEngine;

public class PanelHeroUpgradeControler : MonoBehaviour
{
    #region 需要显示数据
    public UILabel    upLevel_currOverallText;
    public UILabel    upLevel_nextOverallText;
    public UILabel    upLevel_currLevel;
    public UILabel    upLevel_nextLevel;
    public PriceIconNew   upLevel_price;
    public GameObject upLevel_UpButton;
    public GameObject upLevel_UpButton2;
    #endregion


	private HeroData heroData;
    /// <summary>
    /// Record for the next level, or a second copy of the current record at the maximum level.
    /// </summary>
    private HeroUpgrades _toHeroData;
    /// <summary>
    /// Current upgrade record; its ToId is 0 or less when no further level exists.
    /// </summary>
    private HeroUpgrades _heroUpgradeData;

    #region Enable
    public void OnEnable()
    {
        Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.REFRESH_GOLD_AND_GEM.ToString(), RefreshParameter);
    }
    public void OnDisable()
    {
        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.REFRESH_GOLD_AND_GEM.ToString(), RefreshParameter);
    }
    #endregion
    /// <summary>
    /// 更新升级UI显示
    /// </summary>
    /// <param name="_heroData"></param>
    public void InitUpGradeLevel_Hero(HeroData _heroData)
    {
        this.heroData = _heroData;
        _heroUpgradeData = HeroControler.Instance.GetOwnMaxHeroOtherData(_heroData.Id, true);
        if (_heroUpgradeData.ToId > 0)
        {
            _toHeroData = HeroControler.Instance.GetOwnMaxHeroOtherData(_heroUpgradeData.ToId , false);
        }
        else        //达到最大等级后，_toHeroData 的升级参数不用显示，所以_heroUpgradeData重新赋值给_toHeroData。而_heroUpgradeData升级参数都为空
        {
            _toHeroData  = HeroControler.Instance.GetOwnMaxHeroOtherData(_heroData.Id, true);
        }

        RefreshParameter();
    }
    private void RefreshParameter()
    {
        int _star = Util.GetCurMaxStarID(false, _heroUpgradeData.FromId);
        HeroStarData _starData = DataManager.HeroStars.GetObject(_star);
        upLevel_currOverallText.text = HeroControler.Instance.GetCurFinalOverall(heroData).ToString();        //这种方式比较直接,不取HeroUpgrade表中的数能保证和启动游戏载入数据的一致

        // This is computed before the branch; at the maximum level the else branch overwrites it
        // with the current combat power.
        upLevel_nextOverallText.text = ((int)Util.ParameterFormula(Util.GetLevel(_heroUpgradeData.ToId), _toHeroData.DisplayOverall, _starData.DisplayOverall, _starData.OverallFixedGrowth)).ToString();
        upLevel_currLevel.text       = string.Format(GlobalText.LevelText,Util.GetLevel(_heroUpgradeData.FromId), 60);
        upLevel_nextLevel.text       = string.Format(GlobalText.LevelText,Util.GetLevel(_heroUpgradeData.ToId) , 60);

        if (_heroUpgradeData.ToId > 0)//还可以升级
        {
            upLevel_UpButton    .SetActive(true);
            upLevel_UpButton2   .SetActive(true);
            upLevel_price       .gameObject.SetActive (true);
            // The price shows the gold and gem cost of this step.
            upLevel_price.UpdatePrice(new PriceItem(_heroUpgradeData.Gold , _heroUpgradeData.Gems, 0));
            UILabel _titleText  = upLevel_UpButton2.transform.FindChild("Tips").GetComponent<UILabel>();
            UILabel _text       = upLevel_UpButton .transform.FindChild("Text").GetComponent<UILabel>();
            // The prompt marker follows HeroLevelPrompt for this hero.
            upLevel_UpButton.transform.FindChild("Prompt").gameObject.SetActive(HeroControler.Instance.HeroLevelPrompt(heroData.Id));

            _titleText.color      = GlobalText.UpgradeColor;
            if (Util.CanBuy (_heroUpgradeData.Gold, _heroUpgradeData.Gems))
            {
                _titleText.text   = string.Empty;
                _text.text        = GlobalText.UpgradeLevel;
            }
            else
            {
                // A gold cost shows the gold shortage text; otherwise the cost is gems.
                if(_heroUpgradeData.Gold > 0)
                {
                    _titleText.text   = GlobalText.Not_Enough_Golds;
                }
                else
                {
                    // The message quotes the Price and Gem of the pack GetBuyDataByGem returns for
                    // the missing gem amount.
                    BuyData data      = Util.GetBuyDataByGem(_heroUpgradeData.Gems);
                    _titleText.text   = string.Format(GlobalText.Not_Enough_Gems ,data.Price,data.Gem);
                }

                _text.text        = GlobalText.GouMaiShengji;
            }
        }
        else//不能升级了
        {
            // At the maximum level, the next values repeat the current ones and the buttons and
            // price are hidden.
            upLevel_nextOverallText.text = HeroControler.Instance.GetCurFinalOverall(heroData).ToString();
            upLevel_nextLevel.text = string.Format(GlobalText.LevelText, Util.GetLevel(_heroUpgradeData.FromId), 60);
            upLevel_UpButton  .SetActive(false);
            upLevel_UpButton2 .SetActive(false);
            upLevel_price     .gameObject.SetActive(false);
        }
    }
    private void openGiftDealy()
    {
        GiftControler.Instance.ShowExpGift();
    }

    /// <summary>
    /// 升级英雄点击监听
    /// </summary>
    public void OnUpgradeClick()
    {
        //已达到英雄升级最终等级需要升级星级
        if (_heroUpgradeData == null)
        {
            return;
        }
        // The target level may not exceed the stored player level, which defaults to 1.
        if (Util.GetLevel(_heroUpgradeData.ToId) > GameRunningData.LoadData(Pref_Key.Player_Level.ToString(), 1))
        {
            (HudManager.Instance.OpenHud(HudType.PanelSimpleDialog).BaseWin as SimpleDialog).ShowTips(GlobalText.SimpleText_PlayLevelLimit);
            // Invoke finds openGiftDealy by name, so renaming that method stops the gift from
            // opening one second after the tip.
            Invoke("openGiftDealy", 1.0f);
            return;
        }

        if (!Util.CanBuy(_heroUpgradeData.Gold , _heroUpgradeData.Gems))
        {
            // RefreshParameter is passed to the buy dialog so the tab can redraw after a purchase.
            DialogUIControl.ShowBuyGemsDialog(false, _heroUpgradeData.Gold, _heroUpgradeData.Gems,RefreshParameter);
            return;
        }

        #region 数据最后保存

        // Both currencies are deducted, since a step may cost gold, gems or both.
        GameRunningData.Instance.GemSize  -= _heroUpgradeData.Gems;
        GameRunningData.Instance.GoldSize -= _heroUpgradeData.Gold;

        //统计代码
        CollectInfoManager.RoleUpgradeSuccess(heroData.Name, Util.GetLevel(_heroUpgradeData.ToId).ToString());
        
        AudioManager.PlaySound(AudioManager.EvoultionSuccessFilePath, 0.1f, 1f);
        // The new upgrade ID is stored under the original ID of FromId.
        GameRunningData.Instance.HerosUpgradesFlag  [Util.GetOriginalID(_heroUpgradeData.FromId)] = _heroUpgradeData.ToId;
        GameRunningData.Instance.AchievementHeroUpgrades++;

        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_GOLD_AND_GEM.ToString());
        // HERO_UPGRADE carries the new upgrade ID and plays the level-up animations in
        // PanelHeroInfoUI.
        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.HERO_UPGRADE.ToString(), _heroUpgradeData.ToId);
        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_FIGHTING.ToString());
        #endregion

        // Re-initialising loads the records for the new level before the hero list icon is
        // redrawn.
        InitUpGradeLevel_Hero(heroData);

        //界面刷新
        ((HudManager.Instance.GetHud(HudType.PanelHero)).BaseWin as PanelHeroSelControler).RefreshHeroIcon(heroData);
    }

}
