/*
 * This Roadblock variant repeats the base data setup but does not assign knockDistanceScale, so
 * the car-spawn roadblock keeps whatever knockback scale it already had.
 */
using UnityEngine;

public class Roadblock_CarSpawn : Roadblock
{
    public override void InitData()
    {
        data = DataManager.Zombies.GetObject(id);
        if (data == null)
        {
            throw new UnityException("Can't find zombie data by id:" + id);
        }
        defenceType = data.DefenceType;

        float lifeScale = 1;
        if (BattleScene.Instance != null && data.LevelControl)
        {
            lifeScale = BattleScene.Instance.levelData.LifeScale;
        }
        lifeMax = data.LifeMax * lifeScale;

        hitSound = data.HurtSoundPath;
        dieSound = data.DieSoundPath;
        transform.localScale = defaultlocalScale * data.PrefabScale;
    }
}
