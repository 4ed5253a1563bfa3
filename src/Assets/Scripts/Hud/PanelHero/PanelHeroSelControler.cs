/*
 * Builds the scrolling list of hero icons for one character type. Heroes to show are split into
 * owned and not owned, and the owned icons are placed first. On the hero panel, a split line and
 * the not-owned icons follow, and every icon gets a running index j that matches its slot in
 * heroIconList. On the change-hero panel, the not-owned heroes are left out and only the title
 * changes. A HERO_BUY_SUCCESS message rebuilds the whole list with the type from the last
 * InitHeros call, and ShowGift may then offer one gift per type.
 */
using UnityEngine;
using System.Collections.Generic;
using Broadcast;

public class PanelHeroSelControler : BaseWin {

    public Transform heroUIGrid;
    public static bool initHeroFlag = false;
    public List<HeroData>  heroDatas_own;          //已经拥有的英雄
    public List<HeroData>  heroDatas_notOwn;       //没有拥有的英雄
    public List<HeroIconScript> heroIconList;
    /// <summary>
    /// Index into heroIconList that RefreshHeroIcon redraws; it must be below heroIconList.Count.
    /// </summary>
    public int currId;
    public UILabel titleText;
    /// <summary>
    /// Character type from the last InitHeros call, reused by RefreshAllHero and ShowGift.
    /// </summary>
    private int mCharacterType;
    #region 刷新同步
    public override void OnEnable()
    {
        base.OnEnable();
        BroadcastMsg.Instance.AddListener<int>(MSG_HUD.HERO_BUY_SUCCESS.ToString(), RefreshAllHero);
    }
    public override void OnDisable()
    {
        base.OnDisable();
        BroadcastMsg.Instance.ReleaseListener<int>(MSG_HUD.HERO_BUY_SUCCESS.ToString(), RefreshAllHero);
    }
    #endregion 
    public void InitHeros(int heroType)
    {
        mCharacterType = heroType;
        // Types other than HuoBan and ZhuJue leave the current title unchanged.
        if (mCharacterType == (int)CharacterType.HuoBan)
        {
            GameUIControler.SetTitle(GlobalText.Partner);
        }
        else if (mCharacterType == (int)CharacterType.ZhuJue)
        {
            GameUIControler.SetTitle(GlobalText.Hero);
        }

        heroIconList  = new List<HeroIconScript>();
        heroDatas_own = new List<HeroData>();
        heroDatas_notOwn = new List<HeroData>();

        List<HeroData>  _allHeroData = HeroControler.Instance.GetAllHeroDataShouldShow(heroType);
        for (int i = 0; i < _allHeroData.Count; i++)
        {
            HeroData _data = _allHeroData[i];
            int      _originalId = Util.GetOriginalID(_data.Id);
            // Ownership is checked against the original ID derived from each entry's Id, not
            // against the entry's own Id.
            if (Util.IsHaveHero(_originalId))
            {
                heroDatas_own.Add(_data);
            }
            else
            {
                heroDatas_notOwn.Add(_data);
            }
        }


        // Old icons are cleared before new ones are borrowed from the pool, so repeated calls
        // rebuild rather than append.
        heroUIGrid.DestroyAllChild();

        // j runs across both sections, so the index given to InitData equals the icon's position
        // in heroIconList.
        int j = 0;
        for (int i = 0; i < heroDatas_own.Count; i++)
        {
            HeroData _data = heroDatas_own[i];
            Transform _obj = PoolManager.Instance.BorrowResource(PoolManager.HeroIconScrollViewFilePath).transform;
            _obj.name = _data.Id.ToString();
            heroUIGrid.AttachChild(_obj, true);
            HeroIconScript _script = _obj.GetComponent<HeroIconScript>();
            heroIconList.Add (_script);
            _script.InitData(j, _data);
            j++;
        }

        // With no unowned heroes, neither the split line nor the title change happens.
        if (heroDatas_notOwn.Count > 0)
        {
            if (HudBase.HudType == global::HudType.PanelHero)  //替人窗体不需要显示沾满
            {
                Transform _splitLineObj = PoolManager.Instance.BorrowResource(PoolManager.HeroIconScrollViewSplitFilePath).transform;
                heroUIGrid.AttachChild(_splitLineObj, true);
                if (j > 0)
                {
                    // The split line sits after the last owned icon. With 3 owned icons it goes to
                    // x = 160*2+100 = 420; with none it goes to x = -60.
                    _splitLineObj.localPosition = new Vector3(160 * (j - 1) + 100, 0, 0);
                }
                else
                {
                    _splitLineObj.localPosition = new Vector3(-60, 0, 0);
                }

                for (int i = 0; i < heroDatas_notOwn.Count; i++)
                {
                    HeroData _data = heroDatas_notOwn[i];
                    Transform _obj = PoolManager.Instance.BorrowResource(PoolManager.HeroIconScrollViewFilePath).transform;
                    _obj.name = _data.Id.ToString();
                    heroUIGrid.AttachChild(_obj, true);
                    HeroIconScript _script = _obj.GetComponent<HeroIconScript>();
                    heroIconList.Add(_script);
                    _script.InitData(j, _data);
                    j++;
                }
            }
            else if (HudBase.HudType == global::HudType.PanelChangeHero && titleText != null)  //替换队友和替换主角修改提示
            {
                // Only the title changes here: unowned heroes get no icons on the change-hero
                // panel.
                titleText.text = "选择" + (heroType == (int)CharacterType.ZhuJue ? "主角" : "队友");
            }
        }
        // The gift check runs after every build, including rebuilds triggered by HERO_BUY_SUCCESS.
        ShowGift();

    }
    /// <summary>
    /// 账户中获得武器后，自动刷新UI 显示
    /// </summary>
    /// <param name="heroData"></param>
    public void RefreshHeroIcon(HeroData heroData)
    {
        // Redraws the icon at currId with the given data, keeping that index.
        HeroIconScript _script = heroIconList[currId];
        _script.InitData(currId, heroData);
    }
    public void RefreshAllHero(int heroID)
    {
        // The bought hero's ID is ignored; the whole list is rebuilt for the stored type.
        InitHeros(mCharacterType);
    }
    private void ShowGift()
    {
        // A gift is offered only when the hero panel is open, no guide step is running, this
        // type's shown flag is unset, and ShowOpenGift is 1. Choosing a gift sets the flag, so
        // each type offers at most once while the flag stays set.
        if (HudManager.Instance.GetOpenHud(HudType.PanelHero) == null)
        {
            return;
        }
        if (HudManager.Instance.GetOpenHud(HudType.PanelGuide) != null && (HudManager.Instance.GetOpenHud(HudType.PanelGuide).BaseWin as GuideUIControler).currGuide != null)
        {
            return;
        }

        if (mCharacterType == (int)CharacterType.HuoBan && GameUIControler.m_pIns.mShowPartnerGift)
        {
            return;
        }

        if (mCharacterType == (int)CharacterType.ZhuJue && GameUIControler.m_pIns.mShowHeroGift)
        {
            return;
        }
        if (PGIAPManager.sharedInstance.ShowOpenGift == 1)
        {
            GiftData giftData = null;
            //队友礼包
            if (mCharacterType == (int)CharacterType.HuoBan)
            {
                giftData = DataManager.GiftDatas.GetObject(12);
                GameUIControler.m_pIns.mShowPartnerGift = true;
            }
            //英雄礼包
            else if (mCharacterType == (int)CharacterType.ZhuJue)
            {
                // Gift IDs 10 and 11 are both hero offers. If the hero ID in either gift's
                // Gift1ExtraData is already owned, 11 becomes the likely pick and 10 the unlikely
                // one; otherwise 10 stays likely.
                int firstGift = 10;
                int secondGift = 10;
                int thirdGift = 11;
                if (Util.IsHaveHero(DataManager.GiftDatas.GetObject(secondGift).Gift1ExtraData))
                {
                    secondGift = 11;
                    thirdGift = 10;
                }
                if (Util.IsHaveHero(DataManager.GiftDatas.GetObject(thirdGift).Gift1ExtraData))
                {
                    secondGift = 11;
                    thirdGift = 10;
                }

                float random = Random.value;
                // 80% of calls take secondGift and the rest take thirdGift. With neither gift hero
                // owned, that gives 10 at 0.8 and 11 at 0.2.
                if (random < 0.8f)
                {
                    firstGift = secondGift;
                }
                else
                {
                    firstGift = thirdGift;
                }
                giftData = DataManager.GiftDatas.GetObject(firstGift);
                GameUIControler.m_pIns.mShowHeroGift = true;
            }
            // giftData stays null for types other than HuoBan and ZhuJue, so nothing is shown or
            // reported.
            if (giftData != null)
            {
                GiftControler.Instance.ShowGiftDialog(giftData);
                CollectInfoManager.PopupGift(giftData.TalkingDataID);
            }
        }
    }
}
