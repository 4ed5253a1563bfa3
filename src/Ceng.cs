/*
 * Shows a floor counter with the current endless stage number and base level name. ShowCeng takes
 * the prefab from the pool, places it under the UI camera's parent with zero position and unit
 * scale, and starts it. LoadingStreet fills in both labels from the quest objectives, and
 * CengFinish destroys the object.
 */
using UnityEngine;

//电梯里面的楼层数
public class Ceng : MonoBehaviour
{
	private float timeBefore;
    public UILabel cengShu;
    public UILabel levelName;
    public bool loadingStreet=true;

	public Ceng () 
	{}

    public void CengStart()
    {
        if (!loadingStreet)
        {
            GetComponent<Animator>().Play("LouCengShu1");
        }
    }

    public void LoadingStreet()
    {
        if (loadingStreet)
        {
            Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.ENDLESS_MSG_CHANGELEVEL.ToString(), 4);
        }
        // Both casts expect endless objectives: with any other objectives, `as` gives null and the
        // property read throws.
        cengShu.text = (BattleScene.Instance.quest.objectives as QuestObjective_EndLess).currStage.ToString();
        levelName.text = DataManager.EndlessLevels.GetObject((BattleScene.Instance.quest.objectives_stage as QuestObjective_StageForEndless).baselevel).BaseLevelName;
    }

    public void CengFinish()
    {
        GameObject.Destroy(gameObject);
    }

    public static void ShowCeng(bool loadingStreet=true)
    {
        GameObject ceng = PoolManager.Instance.BorrowResource(PoolManager.DianTiCengFilePath);
        ceng.transform.parent = BattleUIController.Instance.uiCamera.transform.parent;
        ceng.transform.localPosition = Vector3.zero;
        ceng.transform.localScale = Vector3.one;
        ceng.GetComponent<Ceng>().loadingStreet = loadingStreet;
        ceng.GetComponent<Ceng>().CengStart();
    }
}
