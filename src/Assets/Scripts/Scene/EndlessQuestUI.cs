/*
 * Fills the endless-mode quest panel after base setup with fighting power, current stage, score
 * and two attribute selections read from saved preferences.
 */
using UnityEngine;

public class EndlessQuestUI : QuestUI
{
	public UILabel mCeng;

	public UILabel mScore;

	public Transform Attribute1;

	public Transform Attribute2;

	public override void InitData(LevelData levelData)
	{
		base.InitData(levelData);
		m_curFighting.text = FightingControler.GetAllFighting().ToString();
		// If the objective is not endless-type, the cast yields null and the next line throws.
		QuestObjective_EndLess questObjective_EndLess = BattleScene.Instance.quest.objectives as QuestObjective_EndLess;
		mCeng.text = questObjective_EndLess.currStage.ToString();
		mScore.text = questObjective_EndLess.score.ToString();
		string stringSetting = GameRunningData.LoadData(Pref_Key.EndlessAttributes.ToString(), string.Empty);
		if (string.IsNullOrEmpty(stringSetting))
		{
			// With no saved setting, attributes 1 and 2 are used.
			stringSetting = "1,2";
		}
		// Only the first two values are read, and a string with fewer than two values throws.
		int[] intArrayFromString = Util.GetIntArrayFromString(stringSetting, ',');
		Attribute1.SetChildActive(intArrayFromString[0].ToString());
		Attribute2.SetChildActive(intArrayFromString[1].ToString());
	}
}
