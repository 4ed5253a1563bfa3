/*
 * Drives wave progression along a scrolling level: questStageTargets holds the kills needed per
 * wave and camRanges the camera x-span per wave. Deaths advance stageCounter and curStageIndex
 * through StageCount. Each frame, when the wave index is ahead of BattleScene's currHeroStage and
 * the hero reaches the next span, Update broadcasts ON_STAGE_COMPLETE. OnKillStageComplete then
 * moves the camera and movement limits, adopts the stage and restarts the spawn delay. Init must
 * run before Update or any event, since both read the arrays it sets.
 */
using UnityEngine;
public class QuestObjective_Stage : MonoBehaviour
{
    public bool isFinished;
    /// <summary>
    /// True once the countdown, restarted on each stage change, has run out.
    /// </summary>
    public bool spawnDelayTimeOut
    {
        get
        {
            //释放僵尸有延迟（等待主角到达界限）
            return (_stageSpawnDelayTimeTemp <= 0f);
        }
    }

    public int[] questStageTargets;
    private int[] camRangeData;
    public int[,] camRanges;
    public int curStageIndex = 0;               //当前波次僵尸数量ID
    public int stageCounter;                    //波次计数器


    public float stageSpawnDelayTIme;                 //波次延迟（等待英雄到达边界）
    public float _stageSpawnDelayTimeTemp;            //备份波次延迟（等待英雄到达边界）

    public int lootCount;

    public virtual void Init(int[] _questStageTargets, int[] _camRangeData, float _stageSpawnDelayTime)
    {
        questStageTargets = _questStageTargets;
        camRangeData = _camRangeData;
        curStageIndex = 0;

        stageSpawnDelayTIme = _stageSpawnDelayTime;
        _stageSpawnDelayTimeTemp = stageSpawnDelayTIme;
        BattleUIController.Instance.questInfo.SpawnDelayTimeUI(_stageSpawnDelayTimeTemp);

        // Each camRangeData entry is a span's right edge, and its left edge is the previous right
        // edge; -1 repeats the previous span. {20, -1, 40} gives [0,20], [0,20], [20,40]. The
        // first entry must not be -1, since that would read index -1.
        camRanges = new int[camRangeData.Length, 2];
        for (int i = 0; i < camRangeData.Length; i++)
        {
            if (camRangeData[i] == -1)
            {
                camRanges[i, 0] = camRanges[i - 1, 0];
                camRanges[i, 1] = camRanges[i - 1, 1];
            }
            else
            {
                if (i == 0)
                {
                    camRanges[i, 0] = 0;
                }
                else
                {
                    camRanges[i, 0] = camRanges[i - 1, 1];
                }
                camRanges[i, 1] = camRangeData[i];
            }
        }
    }

    public virtual void OnEnable()
    {
        Broadcast.BroadcastMsg.Instance.AddListener<Character>(MSG_HUD.CHARACTER_DIE.ToString(), OnEvent);
        Broadcast.BroadcastMsg.Instance.AddListener<int>(MSG_HUD.ON_STAGE_COMPLETE.ToString(), OnKillStageComplete);
    }

    public virtual void OnDisable()
    {
        Broadcast.BroadcastMsg.Instance.ReleaseListener<Character>(MSG_HUD.CHARACTER_DIE.ToString(), OnEvent);
        Broadcast.BroadcastMsg.Instance.ReleaseListener<int>(MSG_HUD.ON_STAGE_COMPLETE.ToString(), OnKillStageComplete);
    }

    public virtual void Update()
    {
        if (_stageSpawnDelayTimeTemp > 0.0f)
        {
            // The countdown also drives the on-screen label, which is hidden at zero or below.
            _stageSpawnDelayTimeTemp -= Time.deltaTime;
            BattleUIController.Instance.questInfo.SpawnDelayTimeUI(_stageSpawnDelayTimeTemp);
        }

        //当关卡波次>英雄阶段时，当英雄到达当前关卡波段起始点，广播关卡波次完成消息，以便后面的关卡生怪
        if (curStageIndex - BattleScene.Instance.currHeroStage > 0)
        {
            //判断英雄是否达到边界
            if (IsHeroArriveBorder())
            {
                // Announces only the stage after currHeroStage, so stages are entered one at a
                // time even if several are ready.
                if (BattleScene.Instance.currHeroStage < curStageIndex) 
                Broadcast.BroadcastMsg.Instance.Broadcast<int>(MSG_HUD.ON_STAGE_COMPLETE.ToString(), BattleScene.Instance.currHeroStage + 1);
            }
            //提示继续
            else if (curStageIndex<questStageTargets.Length)
            {
                // Otherwise the go prompt is broadcast every frame while the hero is short of the
                // border.
                Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.SHOW_GO.ToString());
            }
        }
    }

    //僵尸波次计数
    protected void StageCount()
    {
        stageCounter++;
        // When a wave's kill count is met, the next wave starts from zero, and on the last wave
        // the objective finishes instead. With {3, 5}, 3 kills move to index 1 and 5 more finish
        // it.
        if (stageCounter >= questStageTargets[curStageIndex])
        {
            if (curStageIndex != questStageTargets.Length - 1)
            {
                stageCounter = 0;
                curStageIndex++;
            }
            else
            {
                isFinished = true;
            }
        }
    }

    /// <summary>
    /// 广播僵尸波次完成后，调用
    /// </summary>
    /// <param name="stageId">当前时空轴</param>
    public virtual void OnKillStageComplete(int stageId)
    {
        int rangeX = camRanges[stageId, 0];
        float rangeY = camRanges[stageId, 1];

        CameraManager.Instance.CameraFollower.rangeX = new Vector2(rangeX, rangeY);

        // The hero's limits extend 3.6 past each camera edge, plus a one-time correction that is
        // then cleared. Span [20,40] with no correction gives 16.4 to 43.6, and partners receive
        // the hero's range.
        BattleScene.Instance.hero.moveRange.xMin = rangeX - 3.6f + BattleScene.Instance.heroMoveRangeCorrrect.x;
        BattleScene.Instance.hero.moveRange.xMax = rangeY + 3.6f + BattleScene.Instance.heroMoveRangeCorrrect.y;
        BattleScene.Instance.heroMoveRangeCorrrect = new Vector2(0, 0);
        foreach (Character p in BattleScene.Instance.partner)
        {
            p.moveRange = BattleScene.Instance.hero.moveRange;
        }
        BattleScene.Instance.currHeroStage = stageId;
        _stageSpawnDelayTimeTemp = stageSpawnDelayTIme; //重置波段延迟

        // A stage needing zero kills is skipped at once, clamped to the last index.
        if (questStageTargets[stageId] == 0)
        {
            curStageIndex++;
            curStageIndex = Mathf.Clamp(curStageIndex, 0, questStageTargets.Length - 1);
        }
    }

    /// <summary>
    /// 判断英雄是否到达当前关卡波次的起始位置
    /// </summary>
    /// <returns></returns>
    public bool IsHeroArriveBorder()
    {
        //当前为最后阶段，直接返回true
        if (BattleScene.Instance.currHeroStage == questStageTargets.Length - 1)
        {
            // On the last stage there is no next span to reach.
            return true;
        }
        //如果下一波次的起始位置与当前的起始位置相同，返回true
        if (camRanges[BattleScene.Instance.currHeroStage + 1, 0] == camRanges[BattleScene.Instance.currHeroStage, 0])
        {
            return true;
        }
        else
        {
            //判断英雄是否到达下一关卡波次起始位置
            return BattleScene.Instance.hero.transform.position.x >= camRanges[BattleScene.Instance.currHeroStage + 1, 0];
        }
    }

    public virtual void OnEvent(Character param)
    {
        if (param.IsZombie())
        {
            Zombie zm = param as Zombie;
            if (Util.GetOriginalID(zm.id) == 41)
            {
                return;  //排除二代拉玛神移速僵尸
            }
            if (isFinished)
            {
                return;
            }
            StageCount();
        }

    }

}
