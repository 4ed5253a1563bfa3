/*
 * Counts boss-type zombie deaths toward the target, optionally limited to one zombie id. When one
 * kill remains, it attaches the shared boss health and armor bars to a living matching enemy.
 */
using UnityEngine;

public class QuestObjective_Boss : QuestObjective_Kill
{
    public override string GetStatusText()
    {
        // A single named boss shows its name from the zombie data instead of a number.
        if (target == 1 && zombieId > 0)
        {
            return DataManager.Zombies.GetObject(zombieId).Name;
        }
        else
        {
            return base.GetStatusText();
        }
    }

    public override void OnEvent(Character param)
    {
        if (isFinished) return;
        if (!param.IsZombie()) return;
        Zombie zm = param as Zombie;
        // A zombieId of 0 accepts any boss; otherwise only the configured id counts.
        if (this.zombieId == 0 || zm.id == this.zombieId)
        {
            if (zm.type == (int)CharacterType.BossZombie)
            {
                counter++;
                if (counter >= target)
                {
                    CameraManager.Instance.SlowAndZoomIn(0.2f, zm.transform.position, 1.5f, 3f, 2f);
                    isFinished = true;
                }
                // This window holds only when exactly one kill is left, e.g. target 3 after the
                // second kill leaves 1.
                if (target - counter < 1.5f && target - counter > 0.5f)
                {
                    Character[] enemies = BattleScene.Instance.GetEnemies();
                    foreach (Character c in enemies)
                    {
                        // Binds the boss bars to the first living zombie that passes the id
                        // filter; the break stops after that one.
                        if (c.Dying) continue;
                        if (!(c is Zombie)) continue;
                        if (this.zombieId != 0 && ((Zombie)c).id != this.zombieId) continue;
                        c.lifeBar.subsidiaryLifebar = BattleUIController.Instance._bossBlood;
                        BattleUIController.Instance._bossBlood.ShowBossBlood(((Zombie)c).data);
                        c.UpdateLifeBar();

                        (c as Zombie).armorBar = BattleUIController.Instance._bossBlood._bossArmor;
                        (c as Zombie).armorBar.ShowBossBlood(1);
                        (c as Zombie).UpdateArmorBar();
                        break;
                    }
                }
            }
        }
    }
}
