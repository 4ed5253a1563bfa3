/*
 * On OK, finds the normal levels whose rewards include lottery loot and opens the quest panel on
 * the one chosen below, then closes.
 */
using UnityEngine;
using System.Collections.Generic;

public class DialogGetLottery : DialogBean
{
    public override void OnOkClick()
    {
        List<LevelRewardData> listData = new List<LevelRewardData>();
        foreach (LevelRewardData levelRewardData in DataManager.LevelRewads.Objects)
        {
            LevelData levelData = DataManager.Levels.GetObject(levelRewardData.LevelId);
            if (levelData.Type != (int)Level_Type.Level_normal)
            {
                //剧情关卡
                continue;
            }
            // Keeps table order.
            if (levelRewardData.LootLotteryAmount > 0)
            {
                listData.Add(levelRewardData);
            }
        }

        if (listData != null && listData.Count > 0)
        {
            // Defaults to the first entry and takes the last one with LevelId at or below
            // CurrLevel. For entries 3, 8 and 15 with CurrLevel 10, it picks 8; with CurrLevel 1,
            // it stays at 3.
            int id = listData[0].LevelId;
            for (int i = 0; i < listData.Count; i++)
            {
                if (listData[i].LevelId <= GameRunningData.Instance.CurrLevel)
                {
                    id = listData[i].LevelId;//id最大已经开启
                }
            }

            LevelData levelData = DataManager.Levels.GetObject(id);
            (HudManager.Instance.OpenHud(HudType.PanelQuest, false).BaseWin as QuestUIControler).InitData(levelData);
        }
        // Closes after the quest panel opens.
        base.OnOkClick();
    }
}
