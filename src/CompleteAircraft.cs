/*
 * Completion trigger: the first hero-type character to enter it finishes the level and also marks
 * an escape objective as done.
 */
using UnityEngine;

public class CompleteAircraft : MonoBehaviour
{
    private bool hasZombie=false;

    private void OnEnable()
    {
        // In auto battle the collider's height is set to 10 while its width stays the same.
        if (BattleScene.Instance.GetHero().autoBattle)
        {
            //自动刷关时候 修改原来的碰撞
            BoxCollider2D b2d = GetComponent<BoxCollider2D>();
            Vector2 size = b2d.size;
            size.y = 10;
            b2d.size = size;
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        // Once the scene is complete, later entries are ignored; disabling the collider below also
        // stops repeats.
        if (BattleScene.Instance.isComplete == true)
        {
            return;
        }

        Character character = other.GetComponent<Character>();

        if (character != null && character.type == (int)CharacterType.ZhuJue)
        {
            if (BattleScene.Instance.quest.objectives is QuestObjective_Escape)
            {
                BattleScene.Instance.quest.objectives.isFinished = true;
            }
            BattleScene.Instance.isComplete = true;

            GetComponent<Collider2D>().enabled = false;
            BattleScene.Instance.Complete(true, 0f);
        }
    }
}
