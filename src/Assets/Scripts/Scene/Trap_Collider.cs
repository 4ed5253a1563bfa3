/*
 * A trap variant damages the hero only when OnAttack(Character) is called from outside. It
 * replaces the base attack timer with a periodic clearing of its attacked-object list.
 */
using UnityEngine;
using System.Collections.Generic;

public class Trap_Collider : Trap {

    public List<GameObject> enemyAttack = new List<GameObject>();

    protected override void Update()
    {
        // This runs whatever _canAttack is. With an interval of 1, enemyAttack is cleared about
        // once per second.
        _damageInterval -= Time.deltaTime;
        if (_damageInterval <= 0)
        {
            enemyAttack.Clear();
            _damageInterval = damageInterval;
        }
    }

    public void OnAttack(Character c)
    {
        if(c != null && c.IsHero())
        {
            // Skill-type characters that count as heroes take a tenth of the hero damage.
            if (c.type == (int)CharacterType.Skill)
            {
                c.TakeDamage(_damageToHero * 0.1f);  
            }
            else
            {
                c.TakeDamage(_damageToHero);
            }
            
            if (attackSoundFilePath != null)
            {
                AudioManager.PlaySound(attackSoundFilePath);
            }
            
        }

    }

    public void OnPlaySound(string soundFilePath)
    {
        // The sound is skipped when the trap is more than 8 units from the camera along x.
        if(Mathf.Abs(transform.position.x - CameraManager.Instance.transform.position.x) > 8)
        {
            return;
        }
        AudioManager.PlaySound(soundFilePath);
    }

}
