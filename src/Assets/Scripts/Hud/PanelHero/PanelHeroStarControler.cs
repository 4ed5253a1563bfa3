/*
 * Drives the star-upgrade tab for one hero. InitUpGradeStar_Hero stores the hero and looks up the
 * upgrade record for its current star, or null at the maximum star. RefreshParameter then draws
 * the current and next stars, combat power and fragment cost from that state. RefreshParameter
 * also runs on each REFRESH_GOLD_AND_GEM message while enabled, so _heroData must be set first. A
 * click either opens the get-hero panel when fragments are short, or spends them, stores the new
 * star ID and broadcasts refresh messages before redrawing.
 */
using UnityEngine;

public class PanelHeroStarControler : MonoBehaviour
{
    #region 受注显示的数据
    public UILabel upStar_fragmentCount;
    public Transform upStar_currStar;
    public Transform upStar_starBg;
    public Transform upStar_nextStar;
    public Transform upStar_nextStarBg;
    public UILabel upStar_overallText;
    public UILabel upStar_nextOverall;
    public GameObject upStar_UpButton;
    #endregion

    private HeroData _heroData;
    /// <summary>
    /// Null means no further star step; both the display and the click handler branch on it.
    /// </summary>
    private HeroStarUprades _heroStarUpgradData;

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
    public void InitUpGradeStar_Hero(HeroData _heroData)
    {
        this._heroData = _heroData;

        int _star = Util.GetCurMaxStarID(false, _heroData.Id);
        // The level of the current star record is compared with the hero's maximum star count.
        if (Util.GetLevel(_star) >= Util.GetMaxStar(false, _heroData.Id))    //已达到英雄生命终级 ,就不需要更新星级了
        {
            _heroStarUpgradData = null;
        }
        else
        {
            _heroStarUpgradData = DataManager.HeroStarUpgrades.GetObject(_star);
        }

        RefreshParameter();
    }
    private void RefreshParameter()
    {

        int _star = Util.GetCurMaxStarID(false, _heroData.Id);
        _star = Util.GetWeaponHeroLevelID(_star);               //此处也可以更具不同的需求由英雄数据判断，只是这里暂时没有这样做
        // Current combat power; at the maximum star it doubles as the "next" value.
        int overall = HeroControler.Instance.GetCurFinalOverall(_heroData);

        upStar_currStar         .SetChildActiveForStar(_star);                                //当前等级对应的星形象
        upStar_starBg           .SetChildActiveForStar(Util.GetMaxStar(false, _heroData.Id));      //背景是十颗星，十个星星按顺序一闪一闪
        upStar_nextStarBg       .SetChildActiveForStar(Util.GetMaxStar(false, _heroData.Id));      //背景是十颗星，十个星星按顺序一闪一闪
        upStar_overallText      .text = overall.ToString();                                   //战力显示

        if (_heroStarUpgradData != null)
        { 
            upStar_UpButton.SetActive(true);

            upStar_fragmentCount    .transform.parent.gameObject.SetActive(true);
            // Green when the owned fragments cover the cost, red otherwise.
            if (FragmentUtils.GetHeroFragment(_heroData.Id) >= _heroStarUpgradData.Fragment)
            {
                upStar_fragmentCount.color = Color.green;
            }
            else
            {
                upStar_fragmentCount.color = Color.red;
            }
            upStar_fragmentCount.text = string.Format(GlobalText.LevelText, FragmentUtils.GetHeroFragment(_heroData.Id), _heroStarUpgradData.Fragment);

            bool _isPrompt = HeroControler.Instance.HeroStarPrompt(_heroData.Id);
            upStar_UpButton.transform.FindChild("Prompt")   .gameObject.SetActive(_isPrompt);                                    //星星提示

            HeroStarData _toStarData = DataManager.HeroStars.GetObject(_heroStarUpgradData.ToId);
            HeroUpgrades _data = HeroControler.Instance    .GetOwnMaxHeroOtherData(_heroData.Id, true);
            int                   _lv = Util.GetLevel(Util.GetCurrMaxID(false, _heroData.Id));

            // The next combat power keeps the current level and the hero's own upgrade
            // DisplayOverall but takes the target star's DisplayOverall and fixed growth, in the
            // same argument order the level tab uses.
            int _nextOverall = (int)Util.ParameterFormula(_lv, _data.DisplayOverall, _toStarData.DisplayOverall, _toStarData.OverallFixedGrowth);

            upStar_nextOverall.text = _nextOverall.ToString();

            // The next star display is one step above the mapped current star.
            upStar_nextStar.SetChildActiveForStar(_star+1);

        }
        else
        {
            upStar_UpButton.SetActive(false);

            upStar_fragmentCount.transform.parent.gameObject.SetActive(false);

            upStar_nextOverall.text = overall.ToString();

            // At the maximum star, both star displays show the same value.
            upStar_nextStar.SetChildActiveForStar(_star);

        }
    }


    /// <summary>
    /// 升级英雄星界点击监听
    /// </summary>
    public void OnUpgradeClick()
    {
        //已达到英雄生命终级 ,就不需要更新星级了
        if (_heroStarUpgradData == null)
        {
            return;
        }

        // Short on fragments: the get-hero panel opens and nothing is spent.
        if (FragmentUtils.GetHeroFragment(_heroData.Id) < _heroStarUpgradData.Fragment)
        {
            PanelGetHeroControler hudShop = (HudManager.Instance.OpenHud(HudType.PanelGetHero).BaseWin as PanelGetHeroControler);
            hudShop.InitUI(_heroData);
            return;
        }

        // A negative amount deducts the cost from the fragment ID derived from the hero's ID.
        FragmentUtils.AddFragment(Fragment_Type.Hero, FragmentUtils.GetFragmentIDByHeroMechID (_heroData.Id), -_heroStarUpgradData.Fragment);

        #region 数据最后保存
        AudioManager.PlaySound (AudioManager.StarUpFilePath, 0.1f, 1f);

        //统计代码
        CollectInfoManager.RoleStarSuccess(_heroData.Name, Util.GetLevel(_heroStarUpgradData.ToId).ToString());

        // The new star record ID is stored under the hero's original ID.
        GameRunningData.Instance.HerosStarsFlag [Util.GetOriginalID(_heroData.Id)] = _heroStarUpgradData.ToId;

        // REFRESH_GOLD_AND_GEM re-runs RefreshParameter here and in the level tab, and
        // HERO_UPGRADE plays the level-up animations in PanelHeroInfoUI.
        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_GOLD_AND_GEM.ToString());
        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.HERO_UPGRADE.ToString(),_heroData.Id );
        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_FIGHTING.ToString());

        #endregion
        // Re-initialising fetches the upgrade record for the new star, or null if the maximum is
        // reached.
        InitUpGradeStar_Hero(_heroData);

        //界面刷新
        ((HudManager.Instance.GetHud(HudType.PanelHero)).BaseWin as PanelHeroSelControler).RefreshHeroIcon(_heroData);

        //显示升级星级成功动画
        (HudManager.Instance.OpenHud(HudType.PanelDialog).BaseWin as DialogUIControl).ShowHeroStarSuccess(_heroData.Id);


    }
}
