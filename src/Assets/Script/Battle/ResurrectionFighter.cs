// The bomber run bought with a revive: it bombs the screen from left to right, each bomb hurting the zombies in its
// stretch, then revives the hero (BattleScene.Rseurrection) and goes back to its pool.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ResurrectionFighter : MonoBehaviour
{
    GameObjectPool pool;

    public void Init(GameObjectPool pool)
    {
        this.pool = pool;
    }

    /// <summary>bombs bombs, the first after delay seconds, then one every interval seconds, each dealing damage.</summary>
    public void Show(int bombs, float delay, float interval, float damage)
    {
        StartCoroutine(Run(bombs, delay, interval, damage));
    }

    IEnumerator Run(int bombs, float delay, float interval, float damage)
    {
        Camera cam = CameraManager.Instance.Camera;
        float halfWidth = cam.orthographicSize * Screen.width / Screen.height;
        float left = cam.transform.position.x - halfWidth;
        float stretch = 2 * halfWidth / bombs;
        float y = (BattleScene.Instance.moveRangeYMin + BattleScene.Instance.moveRangeYMax) / 2;
        transform.position = new Vector3(cam.transform.position.x, y, 0);
        List<GameObject> dropped = new List<GameObject>();

        yield return new WaitForSeconds(delay);
        for (int i = 0; i < bombs; i++)
        {
            float x = left + stretch * (i + 0.5f);
            GameObject bomb = PoolManager.Instance.BorrowResource(PoolManager.ResurrectionBaozhaFilePath);
            BattleScene.Instance.enemiesRoot.AttachChild(bomb.transform, false);
            bomb.transform.position = new Vector3(x, y, 0);
            dropped.Add(bomb);
            AudioManager.PlaySound(AudioManager.Big_BoomFilePath);
            foreach (Character enemy in BattleScene.Instance.GetEnemies())
            {
                if (enemy is Zombie && !enemy.Dying && Mathf.Abs(enemy.transform.position.x - x) <= stretch / 2)
                    enemy.TakeDamage(damage);
            }
            yield return new WaitForSeconds(interval);
        }

        BattleScene.Instance.Rseurrection();
        foreach (GameObject bomb in dropped)
            PoolManager.Instance.ReturnResource(PoolManager.ResurrectionBaozhaFilePath, bomb);
        pool.Return(gameObject);
    }
}
