/*
 * Shows one achievement or daily task row and handles its two buttons. InitData stores the data
 * and panel type, then RefreshUI builds the whole row from them: lock state from the player's
 * level, button and progress visibility from Progress, and the reward display from RewardGold and
 * RewardGems. OnReceive records the claim in the set that matches the panel type, grants the
 * reward and raises MedalUIControler.RefreshFlag so the owning list is rebuilt. OnTo closes the
 * current hud and opens the screen tied to the item's Category.
 */
using System;
using UnityEngine;
public class AchievementItem : MonoBehaviour
{
    public AchievementData _achievementData;
    public GameObject _ReceiveButton;
    public GameObject _ToButton;
    public GameObject _ProgressGameObject;
    public UILabel _LockMask;
    public PriceIconNew _Price;
    public Transform _IconTrans;
    public UILabel _Explain;
    public UILabel _Title;

    /// <summary>
    /// Decides which received set OnReceive writes to and whether the go-to button is toggled; it
    /// is set only through InitData.
    /// </summary>
    public MedalPanel _type;
    public Transform _Bg;

    public void InitData(AchievementData _achData,MedalPanel type)
    {
        _type = type;
        _achievementData = _achData;
        RefreshUI();
    }

    private void RefreshUI()
    {

        // The row is locked while its OpenLevel is above the current level. For example, OpenLevel
        // 12 at level 10 hides both buttons, the progress counter and the price, and shows the
        // unlock mask.
        bool isLock = _achievementData.OpenLevel>GameRunningData.Instance.CurrLevel;
        int Progress = _achievementData.Progress;//过程
        int Target = _achievementData.Target;//目标

        // A placeholder is filled with the target, so "Win {0} games" with Target 5 reads "Win 5
        // games".
        if (_achievementData.Explain.Contains("{0}"))
        {
            _Explain.text = string.Format(_achievementData.Explain, Target);
        }
        else {
            _Explain.text = _achievementData.Explain;
        }
        _Title.text = _achievementData.Name;

        // A Progress of -100 is the marker that swaps the progress counter for the receive button;
        // RefreshPromptSystem in MedalUIControler counts rows with the same marker.
        _ReceiveButton.SetActive(!isLock && Progress == -100);
        // Only daily rows toggle the go-to button. On achievement rows it keeps whatever state the
        // prefab gives it.
        if (_type == MedalPanel.DAILY)
        {
            _ToButton.SetActive(!isLock && Progress != -100);
        }
        _ProgressGameObject.SetActive(!isLock && Progress != -100);

        _LockMask.gameObject.SetActive(isLock);
        var _levelData = DataManager.Levels.GetObject(_achievementData.OpenLevel);
        // The mask text is filled even when the row is unlocked, so OpenLevel must name an
        // existing level entry in every case.
        _LockMask.text = string.Format(GlobalText.UnLockTips2, _levelData.ZoneId_Index);

        // The clickable area is narrower and shifted left while the receive button shows, and
        // wider and shifted right otherwise.
        if (Progress == -100)
        {
            GetComponent<BoxCollider2D>().size = new Vector2(620, 110);
            GetComponent<BoxCollider2D>().offset = new Vector2(-15, 0);
        }
        else {
            GetComponent<BoxCollider2D>().size = new Vector2(770, 110);
            GetComponent<BoxCollider2D>().offset = new Vector2(75, 0);
        }
        if (Progress != -100)
        {
            for (int i = 0; i < _ProgressGameObject.transform.childCount; i++)
            {
                Transform _child = _ProgressGameObject.transform.GetChild(i);
                if (_child.name.Equals("Target"))
                {
                    // Children are found by name, so the progress prefab needs children named
                    // "Target" and "Text". Progress 3 of 5 shows "3" and "/ 5".
                    _child.GetComponent<UILabel>().text = "/ " + Target + "";
                }
                else if (_child.name.Equals("Text"))
                {
                    _child.GetComponent<UILabel>().text = Progress.ToString();
                }
            }
        }
        // Daily rows of Category 8 use background child "2"; every other row uses "1".
        if (_type == MedalPanel.DAILY && _achievementData.Category == 8) {
            _Bg.SetChildActive("2");
        }
        else
	    {
           _Bg.SetChildActive("1");
	    }
       
        _Price.gameObject.SetActive(!isLock);
        _Price.UpdatePrice(new PriceItem(_achievementData.RewardGold, _achievementData.RewardGems, 0));

        // Only one icon shows: gold whenever RewardGold is positive, otherwise the gem icon, even
        // if RewardGems is zero.
        var iconName = _achievementData.RewardGold > 0 ? "Gold" : "Gem";
        _IconTrans.SetChildActive(iconName);
    }
    public void OnReceive()
    {
        switch (_type)
        {
            case MedalPanel.ACHIEVEMENT:
                GameRunningData.Instance.ReceivedAchievement.Add(_achievementData.Id);
                CollectInfoManager.AchievementSuccess(_achievementData.Id.ToString());
                break;
            case MedalPanel.DAILY:
                GameRunningData.Instance.ReceivedDaily.Add(_achievementData.Id);
                CollectInfoManager.DailySuccess(_achievementData.Id.ToString());
                break;
        }
        // Grants only one currency, matching the icon choice in RefreshUI: gold if RewardGold is
        // positive, otherwise RewardGems.
        if (_achievementData.RewardGold > 0)
        {
            AudioManager.PlaySound(AudioManager.GainGoldFilePath, 0.1f, 1f);
            Util.GetItem(Item_Type.Gold, 0, _achievementData.RewardGold);
        }
        else
        {
            AudioManager.PlaySound(AudioManager.GainGemsFilePath, 0.1f, 1f);
            Util.GetItem(Item_Type.Gem, 0, _achievementData.RewardGems);
        }

        (HudManager.Instance.GetOpenHud(HudType.PanelMedal).BaseWin as MedalUIControler).RefreshGoldAndGem();
        // Makes MedalUIControler's Update restart its InitData coroutine, so the list is rebuilt
        // and the claimed row shows its new state.
        MedalUIControler.RefreshFlag = true;
    }
    public void OnTo()
    {
        // The hud holding this row is closed before the destination opens. A Category with no case
        // below only closes it.
        HudManager.Instance.GetCurrHud(this.gameObject).BaseWin.CloseOwn();
        switch (_achievementData.Category)
        {
            case 8:
                HudManager.Instance.OpenHud(HudType.PanelBig_Wheel);
                break;
            case 1:
                // Category 1 picks the weapon screen or the hero screen at random, with roughly
                // even odds.
                if (UnityEngine.Random.value > 0.5)
                {
                    GameUIControler.m_pIns.InvokeOpenWeapon();
                }
                else {
                    GameUIControler.m_pIns.InvokeOpenToHero();
                }
                
                break;
            case 3:
                GameRunningData.Instance.LevelId = 1;
                HudManager.Instance.OpenHud(HudType.PanelMap);
                break;
            case 4:
                GameRunningData.Instance.LevelId = 2000101;
                HudManager.Instance.OpenHud(HudType.PanelMap);
                break;
            case 5:
                GameUIControler.m_pIns.InvokeOpenTJL(0);
                break;
            case 6:
                GameUIControler.m_pIns.InvokeOpenTJL(0);
                break;
            case 7:
                GameUIControler.m_pIns.InvokeOpenTJL(1);
                break;
            case 9:
                HudManager.Instance.OpenHud(HudType.PanelSlot);
                break;
            case 10:
                HudManager.Instance.OpenHud(HudType.PanelEndLess);
                break;
        }

    }


}
