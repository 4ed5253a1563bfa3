/*
 * Shows the endless mode's current stage number in a TextMesh, refreshing on enable and on each
 * ENDLESS_LEVEL_FINISH broadcast.
 */
using UnityEngine;

public class StreetCengShu : MonoBehaviour 
{
    public TextMesh text;

    void OnEnable()
    {
        Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.ENDLESS_LEVEL_FINISH.ToString(), Refresh);
        Refresh();
    }
    void OnDisable()
    {
        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.ENDLESS_LEVEL_FINISH.ToString(), Refresh);
    }
    void Refresh()
    {
        if (text == null)
        {
            text = GetComponent<TextMesh>();
        }
        // Other level types leave the text as it is; the number is currStage at the moment of the
        // call.
        if (text != null && BattleScene.Instance != null && BattleScene.Instance.levelData.Type == (int)Level_Type.Level_Endless)
        {
            text.text = (BattleScene.Instance.quest.objectives as QuestObjective_EndLess).currStage.ToString();
        }
    }
}
