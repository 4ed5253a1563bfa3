/*
 * Battle HUD panel for the active quest objective. Start picks a layout from the objective's
 * runtime type and fills its labels. Refresh, run on each play-time tick broadcast and on each
 * character death, updates that layout's time, count and color. Progress bars animate through the
 * AddTextNum coroutine, and the stage objective calls SpawnDelayTimeUI to show the wave delay.
 * Boss is checked before Kill because QuestObjective_Boss derives from QuestObjective_Kill and
 * would also match that test.
 */
using UnityEngine;
using System;
using System.Collections;

public class QuestInfo : MonoBehaviour
{
    /// <summary>
    /// Set in Start from BattleScene and read by every Refresh branch.
    /// </summary>
    Quest _quest;

    public Transform labelTrans;
    UILabel _labels;
    public UISlider _uislider;
    public UILabel _battleTime;
    public UILabel progressText;
    public UILabel spawnDelayTime;

    public GameObject battleStartInfo;

    public PlayAllTweenerWhenEnable timeTipTween;

    UILabel _labels_survive;

    string StatusText;

    /// <summary>
    /// Highest progress already animated, so the slider only moves forward.
    /// </summary>
    float currprogress;


    void Start()
    {
        SpawnDelayTimeUI(0);
        // The default format passes the status through unchanged; layouts replace it.
        StatusText = "{0}";
        currprogress = 0;
        _uislider.gameObject.SetActive(true);
        _battleTime.gameObject.SetActive(true);
        battleStartInfo.SetActive(false);
        progressText.text = String.Format(GlobalText.TargetProgressText, 0);
        _quest = BattleScene.Instance.quest;





        if (_quest.objectives is QuestObjective_Escape)
        {
            _battleTime.gameObject.SetActive(false);
            // Escape hides the battle timer, shows the remaining time in its own count label, and
            // puts the time limit in the start tip.
            Transform t = labelTrans.SetChildActive("escape");
            
            _labels = t.FindChild("Count").GetComponent<UILabel>();
            _labels.text = _quest.objectives.GetQuestTime();
            battleStartInfo.SetActive(true);
            UILabel trackInfo = battleStartInfo.GetComponentInChildren<UILabel>();
            trackInfo.text = String.Format(GlobalText.TargetEscapeTipText, (_quest.objectives as QuestObjective_Escape).targetParam);
        }
        else if (_quest.objectives is QuestObjective_Survive)
        {
            QuestObjective_Survive survive = (QuestObjective_Survive)_quest.objectives;
            Transform t = labelTrans.SetChildActive("survive");
            _labels_survive = t.FindChild("Text").GetComponent<UILabel>();
            // Shields left are targetParam minus targetParamCount, clamped to 0..targetParam: a
            // limit of 5 with 7 used shows 0.
            int shieldTime = (int)survive.targetParam - survive.targetParamCount;
            shieldTime = Mathf.Clamp(shieldTime, 0, (int)survive.targetParam);
            _labels_survive.text = String.Format(GlobalText.TargetSurviveText, shieldTime, survive.targetParam);
            _labels = t.FindChild("Count").GetComponent<UILabel>();
            StatusText = GlobalText.TargetSurvive;
            _labels.text = String.Format(StatusText, _quest.objectives.GetStatusText(), _quest.objectives.target);
            _uislider.gameObject.SetActive(false);
            battleStartInfo.SetActive(true);
            UILabel trackInfo = battleStartInfo.GetComponentInChildren<UILabel>();
            trackInfo.text = String.Format(GlobalText.TargetSurviveTipText);
        }
        else if (_quest.objectives is QuestObjective_TJL)
        {
            Transform t = labelTrans.SetChildActive("gold");

            _labels = t.FindChild("Count").GetComponent<UILabel>();
            _labels.text = _quest.objectives.GetQuestTime();
            _uislider.gameObject.SetActive(false);
            _battleTime.gameObject.SetActive(false);
        }
        else if (_quest.objectives is QuestObjective_Boss)
        {
            Transform t = labelTrans.SetChildActive("other");
            _labels = t.GetComponent<UILabel>();
            // Level id 0 uses a fixed guide text with no count.
            if (GameRunningData.Instance.LevelId == 0)
            {
                StatusText = GlobalText.TargetBoss_Guide;
                _labels.text = StatusText;
            }
            else
            {
                //为一个boss时
                if (_quest.objectives.target == 1 && (_quest.objectives as QuestObjective_Boss).zombieId>0)
                {
                    // A single named boss shows its name; otherwise the format gets the remaining
                    // kill count.
                    StatusText = GlobalText.TargetBossOne;
                    _labels.text = String.Format(StatusText, _quest.objectives.GetStatusText());
                }
                else
                {
                    StatusText = GlobalText.TargetBoss;
                    _labels.text = String.Format(StatusText, _quest.objectives.GetStatusText());
                }
            }
            _uislider.gameObject.SetActive(false);
        }
        else if (_quest.objectives is QuestObjective_EndLess)
        {
            Transform t = labelTrans.SetChildActive("endless");
            _battleTime.gameObject.SetActive(false);
            _labels = t.FindChild("Count").GetComponent<UILabel>();
            _labels_survive = t.FindChild("Text").GetComponent<UILabel>();
            // Endless points _battleTime at its own child label, so later time and color updates
            // land in the endless layout.
            _battleTime = t.FindChild("BattleTime").GetComponent<UILabel>();
            StatusText = GlobalText.EndLess;
            _uislider.gameObject.SetActive(false);
        }
        else if (_quest.objectives is QuestObjective_Kill)
        {
            // Plain kill objectives show progress through the slider in Refresh's final branch.
            Transform t = labelTrans.SetChildActive(string.Empty);
            StatusText = GlobalText.TargetKill;
        }

        _uislider.value = 0.0f;
    }

    void OnEnable()
    {
        Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.BATTLE_PLAY_TIME_TICK.ToString(), Refresh);
        Broadcast.BroadcastMsg.Instance.AddListener<Character>(MSG_HUD.CHARACTER_DIE.ToString(), OnKillZombie);
    }

    void OnDisable()
    {
        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.BATTLE_PLAY_TIME_TICK.ToString(), Refresh);
        Broadcast.BroadcastMsg.Instance.ReleaseListener<Character>(MSG_HUD.CHARACTER_DIE.ToString(), OnKillZombie);
    }

    /// <summary>
    /// Deaths refresh at once instead of waiting for the next tick.
    /// </summary>
    void OnKillZombie(Character param)
    {
        Refresh();
    }

    void Refresh()
    {
        if (_quest.objectives is QuestObjective_Escape)
        {
            _labels.text = _quest.objectives.GetQuestTime();
            // Progress is a ratio clamped to 0..1, e.g. counter 45 of target 90 gives 0.5. The bar
            // animates only when this value exceeds currprogress.
            float value = Mathf.Clamp((float)(_quest.objectives.counter / _quest.objectives.target), 0, 1f);
            if (value > currprogress)
            {
                StartCoroutine(AddTextNum(_uislider, value, 0.6f));
                currprogress = value;
            }
            // The time label turns red at ten seconds or less.
            _labels.color = (_quest.objectives as QuestObjective_Escape).ChangeTimeUI();
        }
        else if (_quest.objectives is QuestObjective_Survive)
        {
            _battleTime.text = _quest.objectives.GetQuestTime();
            QuestObjective_Survive survive = (QuestObjective_Survive)(_quest.objectives);
            _labels.text = string.Format(StatusText, _quest.objectives.GetStatusText(), _quest.objectives.target);
            _labels_survive.text = String.Format(GlobalText.TargetSurviveText, survive.GetShieldLeftText(), survive.targetParam);
        }
        else if (_quest.objectives is QuestObjective_TJL)
        {
            _labels.text = _quest.objectives.GetQuestTime();
            _labels.color = (_quest.objectives as QuestObjective_TJL).ChangeTimeUI();
        }
        else if (_quest.objectives is QuestObjective_EndLess)
        {

            _battleTime.text = _quest.objectives.GetQuestTime();
            // Endless shows the wave number and score straight from the objective's fields.
            _labels.text = (_quest.objectives as QuestObjective_EndLess).currStage.ToString();
            _labels_survive.text = (_quest.objectives as QuestObjective_EndLess).score.ToString();
            _battleTime.color = (_quest.objectives as QuestObjective_EndLess).ChangeTimeUI();
        }
        else
        {
            // Remaining types, including Boss and Kill, use the battle timer and the progress
            // slider.
            _battleTime.text = _quest.objectives.GetQuestTime();
            float value = Mathf.Clamp((float)(_quest.objectives.counter / _quest.objectives.target), 0, 1f);
            if (value > currprogress)
            {
                StartCoroutine(AddTextNum(_uislider, value, 0.6f));
                currprogress = value;
            }
        }
    }



    IEnumerator AddTextNum(UISlider label, float value, float duration = 0.2f)
    {

        float startTextNum = label.value;

        // Interpolates linearly from the current slider value over duration seconds. Going from
        // 0.2 to 0.5 over 0.6 s, at t 0.3 the bar is 0.35 and the text shows 35.
        for (float t = 0; t < duration; t += Time.deltaTime)
        {
            label.value = startTextNum + (value - startTextNum) * t / duration;
            progressText.text = string.Format(GlobalText.TargetProgressText, (int)((startTextNum + (value - startTextNum) * t / duration) * 100));
            yield return new WaitForFixedUpdate();
        }
        // After the loop, both the text and the slider snap to the exact target.
        progressText.text = string.Format(GlobalText.TargetProgressText, (int)(value * 100));
        label.value = value;
    }

    public void SpawnDelayTimeUI(float _delayTime)
    {
        // A zero or negative delay hides the label; otherwise whole seconds are shown, truncated,
        // so 2.7 shows 2.
        if (_delayTime<=0)
        {
            spawnDelayTime.gameObject.SetActive(false);
        }
        else
        {
            spawnDelayTime.gameObject.SetActive(true);
            spawnDelayTime.text = string.Format(GlobalText.TargetSpawnDelayTime, (int)(_delayTime));
        }
    }

}
