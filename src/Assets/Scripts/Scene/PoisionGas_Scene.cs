/*
 * One screen-wide gas rides on the camera position. Every two seconds it takes 10% of the hero's
 * max life if the hero lags 3 or more units left of the camera. Nothing ticks while a guide is
 * active. OpenGas borrows a single instance from the pool and registers it on BattleScene, so
 * later calls return early.
 */
using UnityEngine;

public class PoisionGas_Scene : DirectionArror 
{
    float damageIntervalTemp = 0;

    float damageInterval = 2;

	protected override void Update ()
	{
        Vector3 cameraPos = CameraManager.Instance.transform.position;
        cameraPos.z = 0;
        transform.position = cameraPos;
        // While the guide panel holds a current guide, the cooldown does not tick and no damage is
        // dealt.
        if (HudManager.Instance.GetOpenHud(HudType.PanelGuide) != null && (HudManager.Instance.GetOpenHud(HudType.PanelGuide).BaseWin as GuideUIControler).currGuide != null)
            return;
        if (damageIntervalTemp > 0)
        {
            damageIntervalTemp -= Time.deltaTime;
            return;
        }
        else
        {
            if (BattleScene.Instance.hero.Dying)
            {
                return;
            }
            float fOffX = BattleScene.Instance.hero.transform.position.x - cameraPos.x;
            // With the camera at x=10, a hero at x=6.5 gives -3.5 and is damaged, while a hero at
            // 7.5 gives -2.5 and is left alone. The cooldown restarts only after a hit, so the
            // check repeats every frame until one lands.
            if (fOffX <= -3)
            {
                BattleScene.Instance.hero.TakeDamage(BattleScene.Instance.hero.lifeMax * 0.1f, 0);
                damageIntervalTemp = damageInterval;
            }
 
        }

	}

    public static void OpenGas()
    {
        // This guard keeps a single gas per battle.
        if (BattleScene.Instance.scenePoisionGas_Scene != null)
            return;
        ZombieData data = DataManager.Zombies.GetObject((int)ZombieDataId.PoisionGas_Scene);
        Transform gas = PoolManager.Instance.BorrowResource(data.PrefabPath).transform;
        gas.GetComponent<PoisionGas_Scene>().Init(PoolManager.Instance._resourcePool[data.PrefabPath]);
        BattleScene.Instance.scenePoisionGas_Scene = gas.GetComponent<PoisionGas_Scene>();
        gas.parent = BattleScene.Instance.enemiesRoot;
        gas.localScale = Vector3.one;

    }

}
