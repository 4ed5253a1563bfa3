/*
 * Computes hero lists, upgrade hints and stat values for the hero screens from the static tables
 * in DataManager and the player state read through GameRunningData and Util.
 * GetAllHeroDataShouldShow is the shared base list: the owned list and every hint method filter it
 * further. The hint methods check HeroStarPrompt and HeroLevelPrompt for each owned hero in that
 * list. The stat getters combine the hero's upgrade row at its current maximum level with its star
 * row through Util.ParameterFormula. The class keeps no state of its own apart from the lazily
 * created singleton.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LitJson;

public class HeroControler
{
    /// <summary>
    /// Created on the first read of Instance; the setter can replace it or clear it, and a null
    /// value makes the next read build a fresh one.
    /// </summary>
    private static HeroControler m_pIns = null;
    public static HeroControler Instance
    {
        get
        {
            if (m_pIns == null)
            {
                m_pIns = new HeroControler();
            }
            return m_pIns;
        }
        set
        {
            m_pIns = value;
        }
    }

    /// <summary>
    /// Keeps heroes of the given type whose DisplayIndex is not zero, so a zero DisplayIndex hides
    /// a hero. It returns them in ascending DisplayIndex order: indexes 3, 1, 2 come back as 1, 2,
    /// 3. The result is a new list, but it holds the same HeroData objects as the table.
    /// </summary>
    public List<HeroData> GetAllHeroDataShouldShow(int _heroType = (int)CharacterType.ZhuJue)
    {
        List<HeroData> herodatas = new List<HeroData>();
        foreach (var hero in DataManager.Heroes.Objects)
        {
            if (hero.Type == _heroType)
            {
                if (hero.DisplayIndex != 0)
                {
                    herodatas.Add(hero);
                }
            }
        }
        herodatas.Sort((HeroData w1, HeroData w2) =>
        {
            return w1.DisplayIndex - w2.DisplayIndex;
        });

        return herodatas;
    }

    /// <summary>
    /// Keeps the display order of GetAllHeroDataShouldShow and drops every hero for which
    /// Util.IsHaveHero is false.
    /// </summary>
    public List<HeroData> getAllBuyHeroData(int _heroType = (int)CharacterType.ZhuJue)
    {
        List<HeroData> herodatas = new List<HeroData>();
        List<HeroData> allHeroData = Instance.GetAllHeroDataShouldShow(_heroType);
        foreach (var hero in allHeroData)
        {
            if (Util.IsHaveHero(hero.Id))
            {
                herodatas.Add(hero);
            }
        }
        return herodatas;
    }

    /// <summary>
    /// Returns 0 without looking at any hero while the type's level gate is closed: type 100 needs
    /// CurrLevel of at least 1, type 200 at least 2. Otherwise it counts each owned, shown hero
    /// that can gain a star or a level. A hero that qualifies both ways counts once, because the
    /// two checks are joined with ||.
    /// </summary>
    public int GetPromptCount(int _heroType = (int)CharacterType.ZhuJue)
    {
        if (_heroType == 100 && GameRunningData.Instance.CurrLevel < 1)//英雄商店解锁
        {
            return 0;
        }
        if (_heroType == 200 && GameRunningData.Instance.CurrLevel < 2)//里奥解锁
        {
            return 0;
        }
        int num = 0;
        List<HeroData> herolist = Instance.GetAllHeroDataShouldShow(_heroType);
        for (int i = 0; i < herolist.Count; i++)
        {
            HeroData hero = herolist[i];
            bool isShowRed = false;
            if (!Util.IsHaveHero(hero.Id))//没解锁
            {
                isShowRed = false;
            }
            else
            {
                isShowRed = HeroStarPrompt(hero.Id) || HeroLevelPrompt(hero.Id);
            }
            if (isShowRed)
            {
                num++;
            }
        }
        return num;
    }

    /// <summary>
    /// Uses the same level gates as GetPromptCount, but stops at the first owned hero whose
    /// HeroLevelPrompt is true instead of counting them all.
    /// </summary>
    public bool GetPrompt_Level(int _heroType = (int)CharacterType.ZhuJue)
    {
        if (_heroType == 100 && GameRunningData.Instance.CurrLevel < 1)//英雄商店解锁
        {
            return false;
        }
        if (_heroType == 200 && GameRunningData.Instance.CurrLevel < 2)//里奥解锁
        {
            return false;
        }
        List<HeroData> herolist = Instance.GetAllHeroDataShouldShow(_heroType);
        for (int i = 0; i < herolist.Count; i++)
        {
            HeroData hero = herolist[i];
            if (Util.IsHaveHero(hero.Id))
            {
                if (HeroLevelPrompt(hero.Id))
                {
                    return true;
                }
            }

        }
        return false;
    }

    /// <summary>
    /// Same gates and early exit as GetPrompt_Level, checked with HeroStarPrompt instead.
    /// </summary>
    public bool GetPrompt_Star(int _heroType = (int)CharacterType.ZhuJue)
    {
        if (_heroType == 100 && GameRunningData.Instance.CurrLevel < 1)//英雄商店解锁
        {
            return false;
        }
        if (_heroType == 200 && GameRunningData.Instance.CurrLevel < 2)//里奥解锁
        {
            return false;
        }
        List<HeroData> herolist = Instance.GetAllHeroDataShouldShow(_heroType);
        for (int i = 0; i < herolist.Count; i++)
        {
            HeroData hero = herolist[i];
            if (Util.IsHaveHero(hero.Id))
            {
                if (HeroStarPrompt(hero.Id))
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Returns false for a hero the player does not own, and for one whose current star level has
    /// reached Util.GetMaxStar. Otherwise it looks up the star-upgrade row keyed by the current
    /// star id. It returns true only when the fragments owned for that row's FromId are at least
    /// its Fragment cost. A missing row gives false.
    /// </summary>
    public bool HeroStarPrompt(int heroId)
    {
        if (!Util.IsHaveHero(heroId))
        {
            return false;
        }
        int heroCurrStarId = Util.GetCurMaxStarID(false, heroId);
        if (Util.GetLevel(heroCurrStarId) >= Util.GetMaxStar(false, heroId))
        {
            return false;
        }
        HeroStarUprades nextStarData = DataManager.HeroStarUpgrades.GetObject(heroCurrStarId);
        if (nextStarData != null && FragmentUtils.GetHeroFragment(nextStarData.FromId) >= nextStarData.Fragment)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// A hero's level is capped by the player level, read with a default of 1. With the hero at
    /// level 5 and the player at level 5 the result is false. With the hero at level 4 it goes on
    /// to the cost check.
    /// </summary>
    public bool HeroLevelPrompt(int heroId)
    {
        if (!Util.IsHaveHero(heroId))
        {
            return false;
        }
        int heroCurrmaxLevelId = Util.GetCurrMaxID(false, heroId);
        int playerLevel = GameRunningData.LoadData(Pref_Key.Player_Level.ToString(), 1);
        if (Util.GetLevel(heroCurrmaxLevelId) >= playerLevel)//主角最大等级
        {
            return false;
        }
        // When Util.GetWeaponHeroID returns the hero's own id, the method returns false without
        // checking the cost. For other heroes it is true only if Util.CanBuy accepts the gold and
        // gem price in the upgrade row at the current maximum level id.
        int wId = Util.GetWeaponHeroID(heroId, 60);
        if (heroId != wId)// 守卫武器
        {
            HeroUpgrades nextData = DataManager.HeroUpgrades.GetObject(heroCurrmaxLevelId);
            if (Util.CanBuy(nextData.Gold, nextData.Gems))
            {
                return true;
            }
        }
        return false;
    }

    #region Display值
    /// <summary>
    /// Each Display getter uses the same steps. It takes the upgrade row at the hero's current
    /// maximum level id and the level number from that id. It then takes the star row at the
    /// current maximum star id and passes the level, the row's display value, the star's display
    /// value and the star's fixed growth to Util.ParameterFormula. The result is truncated to int.
    /// Either row missing would throw on the field read.
    /// </summary>
    public int GetCurDisplayFinalDamage(HeroData heroData)
    {
        HeroUpgrades heroData2 = Instance.GetOwnMaxHeroOtherData(heroData.Id);
        int currMaxlevel2 = Util.GetLevel(Util.GetCurrMaxID(false, heroData.Id));
        int currMaxstar2 = Util.GetCurMaxStarID(false, heroData.Id);
        HeroStarData starData2 = DataManager.HeroStars.GetObject(currMaxstar2);
        return (int)Util.ParameterFormula(currMaxlevel2, heroData2.DisplayDamage, starData2.DisplayDamage, starData2.DamageFixedGrowth, false);
    }

    public int GetCurDisplayFinalLife(HeroData heroData)
    {
        HeroUpgrades heroData2 = Instance.GetOwnMaxHeroOtherData(heroData.Id);
        int currMaxlevel2 = Util.GetLevel(Util.GetCurrMaxID(false, heroData.Id));
        int currMaxstar2 = Util.GetCurMaxStarID(false, heroData.Id);
        HeroStarData starData2 = DataManager.HeroStars.GetObject(currMaxstar2);
        return (int)Util.ParameterFormula(currMaxlevel2, heroData2.DisplayHealth, starData2.DisplayHealth, starData2.LifeFixedGrowth, false);
    }

    public int GetCurDisplayFinalArmor(HeroData heroData)
    {
        HeroUpgrades heroData2 = Instance.GetOwnMaxHeroOtherData(heroData.Id);
        int currMaxlevel2 = Util.GetLevel(Util.GetCurrMaxID(false, heroData.Id));
        int currMaxstar2 = Util.GetCurMaxStarID(false, heroData.Id);
        HeroStarData starData2 = DataManager.HeroStars.GetObject(currMaxstar2);
        return (int)Util.ParameterFormula(currMaxlevel2, heroData2.DisplayArmor, starData2.DisplayArmor, starData2.ArmorFixedGrowth, false);
    }

    public int GetCurDisplayFinalSpeed(HeroData heroData)
    {
        HeroUpgrades heroData2 = Instance.GetOwnMaxHeroOtherData(heroData.Id);
        int currMaxlevel2 = Util.GetLevel(Util.GetCurrMaxID(false, heroData.Id));
        int currMaxstar2 = Util.GetCurMaxStarID(false, heroData.Id);
        HeroStarData starData2 = DataManager.HeroStars.GetObject(currMaxstar2);
        return (int)Util.ParameterFormula(currMaxlevel2, heroData2.DisplaySpeed, starData2.DisplaySpeed, starData2.MoveSpeedFixedGrowth, false);
    }

    public int GetCurFinalOverall(HeroData heroData)
    {
        HeroUpgrades heroData2 = Instance.GetOwnMaxHeroOtherData(heroData.Id);
        int currMaxlevel2 = Util.GetLevel(Util.GetCurrMaxID(false,heroData.Id));
        int currMaxstar2 = Util.GetCurMaxStarID(false, heroData.Id);
        HeroStarData starData2 = DataManager.HeroStars.GetObject(currMaxstar2);
        return (int)Util.ParameterFormula(currMaxlevel2, heroData2.DisplayOverall, starData2.DisplayOverall, starData2.OverallFixedGrowth, false);
    }
    #endregion

    public int GetCurFinalDamage(HeroData heroData)
    {
        HeroUpgrades heroData2 = Instance.GetOwnMaxHeroOtherData(heroData.Id);
        int currMaxlevel2 = Util.GetLevel(Util.GetCurrMaxID(false, heroData.Id));
        int currMaxstar2 = Util.GetCurMaxStarID(false,heroData.Id);
        HeroStarData starData2 = DataManager.HeroStars.GetObject(currMaxstar2);
        return (int)Util.ParameterFormula(currMaxlevel2, heroData2.Damage, starData2.Damage, starData2.DamageFixedGrowth, false);
    }
    
    /// <summary>
    /// Unlike the other getters, this one passes currMax false. Both the upgrade row and the level
    /// number therefore come from heroID itself, so the caller's id selects the level. The star row
    /// still comes from the hero's current maximum star id.
    /// </summary>
    public float GetCurFinalLife(int heroID)
    {
        HeroUpgrades herodata = Instance.GetOwnMaxHeroOtherData(heroID,false);
        int currmaxlevel = Util.GetLevel(heroID);
        int currmaxstar = Util.GetCurMaxStarID(false, heroID);
        HeroStarData starData = DataManager.HeroStars.GetObject(currmaxstar);
        return Util.ParameterFormula(currmaxlevel, herodata.LifeMax, starData.Life, starData.LifeFixedGrowth, false);
    }

    public float GetCurFinalSpeed(HeroData heroData)
    {
        HeroUpgrades heroData2 = Instance.GetOwnMaxHeroOtherData(heroData.Id);
        int currMaxlevel2 = Util.GetLevel(Util.GetCurrMaxID(false, heroData.Id));
        int currMaxstar2 = Util.GetCurMaxStarID(false, heroData.Id);
        HeroStarData starData2 = DataManager.HeroStars.GetObject(currMaxstar2);
        return Util.ParameterFormula(currMaxlevel2, heroData2.MoveSpeed, starData2.MoveSpeed, starData2.MoveSpeedFixedGrowth, false);
    }
    
    /// <summary>
    /// With currMax true (the default), the hero id is first mapped to the id of its current
    /// maximum level. With currMax false it is used as the upgrade row key directly. The result is
    /// null or a row, whatever DataManager.HeroUpgrades.GetObject returns for that key.
    /// </summary>
    public HeroUpgrades GetOwnMaxHeroOtherData(int heroID,bool currMax = true)
    {
        if (currMax)
        {
            heroID = Util.GetCurrMaxID(false,heroID);
        }
        
        var m_heroData = DataManager.HeroUpgrades.GetObject(heroID);
        return m_heroData;
    }

}
