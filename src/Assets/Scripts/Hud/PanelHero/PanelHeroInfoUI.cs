/*
 * Fills the hero panel. The left side shows the hero's level, name, combat power, star and quality
 * marks, and a spawned hero model. The right side switches among the Info, UpgradeLevel and
 * UpgradeStar children of RightRoot, and the two upgrade tabs are handed to their own controllers.
 * While enabled, the panel answers the HERO_UPGRADE message with tween and model level-up
 * animations. Only InitLeft_Info stores the model component that gets animated, so it has to run
 * before a level-up message arrives.
 */
using UnityEngine;

public class PanelHeroInfoUI : MonoBehaviour {

    public GameObject btn_Remove;
    public GameObject btn_Equip;

    public Transform  RightRoot;             //UI栏目右侧总Root
    public UILabel    heroLevel;
    public UILabel    heroName;
    public UILabel    fighting;
    public Transform  quality;
    public Transform  starBg;
    public Transform  heroRoot;
    public PlayAllTweenerWhenEnable[]   levelAnim;
    public GameObject icon_Equiped;
    /// <summary>
    /// HeroAnimShow component of the model spawned by InitLeft_Info, which ShowLevelAnim calls
    /// LevelUpAnim on.
    /// </summary>
    private HeroAnimShow _heroAnimShow;
    #region Hero描述
    public UILabel    heroText;
    public UILabel    skillText;
    public UILabel    weaponText;
    public UILabel    healthText;
    public UILabel    speedText;
    public UILabel    armorText;
    public UILabel    damageText;
    public UILabel    overallText;
    #endregion

    public WeaponItemScript_PanelHero[]   weaponItems;
    public GameObject  mainBut_UpgradeLevel_Prompt;
    public GameObject  mainBut_UpgradeStar_Prompt;
    public GameObject  mainBut_Weapon_Prompt;
    

    /// <summary>
    /// 更新英雄界面左侧
    /// </summary>
    /// <param name="_heroData"></param>
    public void InitLeft_Info(HeroData _heroData)
    {
        //Hero形象和动画

        heroLevel.text = Util.GetLevel(Util.GetCurrMaxID(false, _heroData.Id)).ToString();
        heroName.text  = _heroData.Name;
        fighting.text  = HeroControler.Instance.GetCurFinalOverall(_heroData).ToString();
        //Star 其实不是 Star数量，而对应HerolevelId 的显示
        int _star = Util.GetCurMaxStarID(false, _heroData.Id);
        // The current star record ID is mapped through GetWeaponHeroLevelID to choose which
        // quality child to show, while starBg shows as many slots as the hero's maximum star.
        _star = Util.GetWeaponHeroLevelID(_star);
        quality.SetChildActiveForStar(_star);
        starBg.SetChildActiveForStar(Util.GetMaxStar(false, _heroData.Id));                                //这里还可以判断是否合适，同样写在Hero数据类里

        //Hero 形象
        int _fristWeaponID = _heroData.FavoriteWeaponID;
        // Partners show the weapon in their battle slot instead of FavoriteWeaponID. The first
        // BattleAllPartners entry with the same original ID supplies Weapons[0]; if none matches,
        // the favorite weapon stays.
        if (_heroData.Type == (int)CharacterType.HuoBan)
        {
            //队友的武器改成他选择的武器
            foreach (BattleHeroData _battleHeroData in GameRunningData.Instance.BattleAllPartners)
            {
                if (Util.GetOriginalIDEqual(_battleHeroData.HeroId, _heroData.Id))
                {
                    _fristWeaponID = _battleHeroData.Weapons[0].WeaponId;
                    break;
                }
            }
        }
        // The model is spawned under heroRoot with the chosen weapon, and its HeroAnimShow is kept
        // for level-up playback.
        _heroAnimShow = Util.ShowHero(_heroData, _fristWeaponID, heroRoot).GetComponent<HeroAnimShow>();

    }


    /// <summary>
    /// 更新英雄界面右侧【标签：属性】
    /// </summary>
    /// <param name="_heroData"></param>
    public void InitRight_Info(HeroData _heroData)
    {
        // The Info tab child is picked by name under RightRoot; the upgrade tabs use the same call
        // with their own names.
        RightRoot.SetChildActive("Info");

        skillText.text = _heroData.SkillText;
        heroText.text = _heroData.HeroText;
        // Gradient colours are indexed one above Quality, so a hero of Quality 0 reads entry 1 of
        // both colour arrays.
        heroText.gradientTop = GlobalText.WeaponNameTopColor[_heroData.Quality + 1];
        heroText.gradientBottom = GlobalText.WeaponNameBottomColor[_heroData.Quality + 1];
        healthText.text = HeroControler.Instance.GetCurDisplayFinalLife(_heroData).ToString();
        speedText.text = HeroControler.Instance.GetCurDisplayFinalSpeed(_heroData).ToString();
        armorText.text = HeroControler.Instance.GetCurDisplayFinalArmor(_heroData).ToString();
        damageText.text = HeroControler.Instance.GetCurDisplayFinalDamage(_heroData).ToString();
        overallText.text = HeroControler.Instance.GetCurFinalOverall(_heroData).ToString();
        // The level is written here as well, so the shared heroLevel label matches after an
        // upgrade refreshes this tab.
        heroLevel.text = Util.GetLevel(Util.GetCurrMaxID(false, _heroData.Id)).ToString();
        // The description comes from the favorite weapon's base data, not from a partner's chosen
        // weapon as on the left side.
        WeaponData _baseWeaponData = DataManager.GetBaseWeaponData(_heroData.FavoriteWeaponID);
        weaponText.text = _baseWeaponData.WeaponDescribe;
    }

    /// <summary>
    /// 更新英雄界面右侧【标签：升级等级】
    /// </summary>
    /// <param name="_heroData"></param>
    public void InitRight_UpgradeLevel(HeroData _heroData)
    {
        // The returned tab object carries the level controller, which builds its own labels and
        // buttons from the hero data.
        Transform _obj = RightRoot.SetChildActive("UpgradeLevel");

        _obj.GetComponent<PanelHeroUpgradeControler>().InitUpGradeLevel_Hero(_heroData);
    }


    /// <summary>
    /// 更新英雄界面右侧【标签：升级星级】
    /// </summary>
    /// <param name="_heroData"></param>
    public void InitRight_UpgradeStar(HeroData _heroData)
    {
        Transform _obj = RightRoot.SetChildActive("UpgradeStar");

        _obj.GetComponent<PanelHeroStarControler>().InitUpGradeStar_Hero(_heroData);
    }


    /// <summary>
    /// 是该英雄装备区的武器可升级刷新
    /// </summary>
    /// <param name="_upgradeLevel"></param>
    /// <param name="_upgradeStar"></param>
    /// <param name="_upgradeWeapon"></param>
    public void RefreshMainButtonPrompt(bool _upgradeLevel , bool _upgradeStar , bool _upgradeWeapon)
    {
        // Each flag directly shows or hides the prompt marker on its main button; the caller
        // decides the flags.
        mainBut_UpgradeLevel_Prompt.SetActive (_upgradeLevel);
        mainBut_UpgradeStar_Prompt.SetActive  (_upgradeStar);
        mainBut_Weapon_Prompt.SetActive       (_upgradeWeapon);
    }
    #region enable
    void OnEnable()
    {
        // Adding in OnEnable and releasing the same handler in OnDisable keeps a hidden panel from
        // reacting to HERO_UPGRADE.
        Broadcast.BroadcastMsg.Instance.AddListener<int>(MSG_HUD.HERO_UPGRADE.ToString(), ShowLevelAnim);
    }

    void OnDisable()
    {
        Broadcast.BroadcastMsg.Instance.ReleaseListener<int>(MSG_HUD.HERO_UPGRADE.ToString(), ShowLevelAnim);
    }

    #endregion
    public void ShowLevelAnim(int id)
    {
        foreach (PlayAllTweenerWhenEnable each in levelAnim)
        {
            // The int carried by the message is not used; every tweener in levelAnim is played
            // with argument 2.
            each.Play(2);
        }
        _heroAnimShow.LevelUpAnim();
    }
}
