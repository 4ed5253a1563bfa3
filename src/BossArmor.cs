/*
 * Drives a segmented boss armor bar and the armor-break hint on the player's weapon buttons.
 * ShowBossBlood must run first: it sets the segment count, picks the sprite index for each segment
 * and draws the bar full. Each UpdateLifeBar call then refreshes the weapon hint, sets a new
 * target fraction and starts AnimlifeUI. That coroutine steps a displayed fraction toward the
 * target every 0.05 s and redraws through SetBloodUI. The target, displayed value, step size,
 * direction and remaining segment count are fields shared between these methods.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class BossArmor : MonoBehaviour
{
    /// <summary>
    /// Sprites indexed by the values in the segment lists below, so every index those lists use
    /// must be below the array length.
    /// </summary>
    public Sprite[] blood=new Sprite[10];
    private int _splitNum = 1;

    public UI2DSprite nextBlood;
    public UI2DSprite curBlood;
    public UILabel lifeSplitCount;
    public UILabel bossName;
    public UISlider uislider;

    /// <summary>
    /// Sprite index for each segment, read from the last entry for the full top segment down to the
    /// first entry for the bottom one.
    /// </summary>
    private List<int> threeBlood = new List<int>() { 8, 6, 5 };
    private List<int> sixBlood = new List<int>() { 8, 7, 6, 5, 3, 2 };
    private List<int> nineBlood = new List<int>() { 8, 7, 6, 5, 4, 3, 2,1,0 };
    private List<int> currBloodList = new List<int>();

    /// <summary>
    /// Segments left below the one currently drawn, so a full 3-segment bar starts at 2.
    /// </summary>
    private int _remainSplitNum;
    private float _lifeScale;
    /// <summary>
    /// Displayed fraction, moved toward _lifeScale by _delta on each animation step.
    /// </summary>
    private float _lifeScaleTemp;

    private float _delta;
    private bool isChanging = false;
    /// <summary>
    /// 1 while the bar shrinks and -1 while it grows; multiplying by it lets one comparison test
    /// both directions.
    /// </summary>
    private int changeFlag = 1;

    public void ShowBossBlood(int splitNum = 1)
    {
        _splitNum = splitNum;
        _remainSplitNum = _splitNum - 1;
        _lifeScale = 1.0f;
        _lifeScaleTemp = _lifeScale;
        _delta = 0.003f;
        // Counts of 3 and 6 use the fixed lists. Any other count cycles through nineBlood, so 12
        // segments get indices 8,7,6,5,4,3,2,1,0,8,7,6 and a single segment gets 8.
        switch (_splitNum)
        {
            case 3:
                currBloodList = threeBlood;
                break;
            case 6:
                currBloodList = sixBlood;
                break;
            default:
                for (int i = 0; i < _splitNum; i++)
                {
                    int a = i % 9;
                    currBloodList.Add(nineBlood[a]);
                }
                break;
        }
        // Draws the top of a full bar: curNum equals the segment count and the slider is at 1.
        SetBloodUI(_splitNum, _lifeScaleTemp);
        isChanging = false;
    }

    public void UpdateLifeBar(float lifeScale, Character character = null)
    {
        // The bar is shown on the first update, but if a parent is still inactive the method
        // returns, since a coroutine cannot start on an inactive object.
        if (!gameObject.activeSelf)
        {
            this.gameObject.SetActive(true);
        }

        if (!gameObject.activeInHierarchy)
        {
            return;
        }
        // A positive fraction means armor remains, and that turns the weapon hint on.
        WeaponAttackTip(lifeScale > 0, character);
        _lifeScale = lifeScale;
        // The step is a fiftieth of the gap, so a drop from 1.0 to 0.5 moves 0.01 per step and
        // takes 50 steps of 0.05 s. Gaps of 0.15 or less use the 0.003 floor, so a change of 0.1
        // takes about 34 steps.
        _delta = Mathf.Abs(_lifeScaleTemp - _lifeScale) / 50.0f;
        if (_delta <= 0.003)
        {
            _delta = 0.003f;
        }
        isChanging = true;
        changeFlag = _lifeScaleTemp >= _lifeScale ? 1 : -1;
        StartCoroutine(AnimlifeUI());
    }

    IEnumerator AnimlifeUI()
    {
        // Width of one segment as a fraction of the whole bar.
        float singLifeScale = 1 / (float)_splitNum;
        float currSplitAllScale = 0;
        float currSpliteScale = 0;
        while (isChanging)
        {
            _lifeScaleTemp -= _delta * changeFlag;
            // Stops on reaching or passing the target in either direction and snaps to it exactly.
            if (_lifeScaleTemp * changeFlag <= _lifeScale * changeFlag)
            {
                _lifeScaleTemp = _lifeScale;
                isChanging = false;
            }

            // Fraction left in the current segment: with 3 segments of width 0.333 and 2
            // remaining, a displayed 0.8 leaves 0.8-0.667=0.133.
            currSplitAllScale = _lifeScaleTemp - singLifeScale * _remainSplitNum;
            if (changeFlag == 1)
            {
                // When shrinking past a segment boundary, the next segment is drawn full and the
                // remaining count drops by one; at most one boundary is crossed per step.
                if (currSplitAllScale <= 0 && _remainSplitNum > 0)
                {
                    currSplitAllScale = singLifeScale;
                    _remainSplitNum--;
                }
            }
            else
            {
                // When growing past the top of the current segment, the excess moves into a newly
                // added segment above it.
                if (currSplitAllScale > singLifeScale)
                {
                    currSplitAllScale -= singLifeScale;
                    _remainSplitNum++;
                }
            }
            
            // Converts to the slider's 0-1 range, so 0.133/0.333 is about 0.4.
            currSpliteScale = currSplitAllScale / singLifeScale;
            SetBloodUI(_remainSplitNum + 1, currSpliteScale);
            yield return new WaitForSeconds(0.05f);
        }

    }

    private void SetBloodUI(int curNum, float curLifeScale)
    {
        // A count of zero or less draws nothing, which keeps the list indices below in range.
        if (curNum <= 0)
        {
            return;
        }
        // The top sprite comes from entry curNum-1 and the one showing beneath it from curNum-2;
        // with a single segment left nothing shows beneath.
        curBlood.sprite2D = blood[currBloodList[curNum - 1]];
        if (curNum > 1)
        {
            int asd = currBloodList[curNum - 2];
            nextBlood.sprite2D = blood[asd];

        }
        else
        {
            nextBlood.sprite2D = null;
        }
        // The x-count label shows only for bosses with at least two segments.
        if (_splitNum >= 2)
        {
            lifeSplitCount.text = "x" + curNum;
        }
        else
        {
            lifeSplitCount.gameObject.SetActive(false);
        }
        uislider.value = curLifeScale;
    }

    //攻击播放破甲提示
    private void WeaponAttackTip(bool hasArmor, Character character)
    {
        // The hint applies only to quests with a boss objective.
        if (BattleScene.Instance.quest.objectives is QuestObjective_Boss == false)
        {
            return;
        }
        
        WeaponButton weapon = null;
        WeaponButton[] weapons = BattleUIController.Instance.attackButtons;
        // If one of the two buttons has no weapon data, the other is used. With both filled, the
        // higher Fighting value wins, with slot 0 on a tie, and the defence match below can
        // override that choice.
        if (weapons[0].wd == null)
        {
            weapon = weapons[1];
        }
        else if (weapons[1].wd == null)
        {
            weapon = weapons[0];
        }
        else
        {
            weapon = weapons[0].Fighting >= weapons[1].Fighting ? weapons[0] : weapons[1];
            List<WeaponButton> canAttack = new List<WeaponButton>();
            List<WeaponButton> guard = new List<WeaponButton>();
            // Only the case with both weapons needs the character, which is cast to Zombie for its
            // defence type.
            if (character == null)
            {
                Debug.LogError("the character of bossArmor is null");
                return;
            }
            foreach (WeaponButton w in BattleUIController.Instance.attackButtons)
            {
                // canAttack collects weapons whose attack type restrains the boss defence; guard
                // collects weapons that the boss defence restrains.
                if (w.wd != null && Util.IsAttributeRestraint(w.wd.AttackType, (character as Zombie).defenceType))
                {
                    canAttack.Add(w);
                }
                if(w.wd != null && Util.IsAttributeRestraint((character as Zombie).defenceType, w.wd.AttackType))
                {
                    guard.Add(w);
                }
            }
            // If nothing restrains the boss and only the chosen weapon is restrained, the other
            // slot is used. If exactly one weapon restrains the boss, that weapon is chosen. With
            // two, the stronger one stays.
            if (canAttack.Count == 0)
            {
                if (guard.Count == 1 && guard.Contains(weapon))
                {
                    if (BattleUIController.Instance.attackButtons[0].wd.Id == weapon.wd.Id)
                        weapon = BattleUIController.Instance.attackButtons[1];
                    else
                        weapon = BattleUIController.Instance.attackButtons[0];
                }
            }
            else if(canAttack.Count==1)
            {
                weapon = canAttack[0];
            }
        }

        // The tip flag is always stored, but the light is left untouched while the weapon's
        // canBreak is set.
        weapon.bossArmorTip = hasArmor;
        if (weapon.canBreak == true)
        {
            return;
        }
        if (hasArmor)
        {
            weapon.canBreakLight.SetChildActive("3");
        }
        else
        {
            weapon.canBreakLight.SetChildActive(string.Empty);
        }
    }
}
