/*
 * Makes the linked trap hit each character once per overlap. The trap's enemyAttack list records
 * who has been hit: entering or staying attacks and records a character, leaving forgets it, and
 * enabling clears the list so everyone can be hit again.
 */
using UnityEngine;

public class Trap_AnimCollider : MonoBehaviour
{

    public Trap_Collider trap;
    void OnEnable()
    {
        trap.enemyAttack.Clear();
    }
    public void OnTriggerEnter2D(Collider2D collider)
    {
        Character character = collider.gameObject.GetComponent<Character>();
        if (character != null)
        {
            if (!trap.enemyAttack.Contains(collider.gameObject))
            {
                trap.OnAttack(character);
                trap.enemyAttack.Add(collider.gameObject);
            }
        }
    }

    /// <summary>
    /// Repeats the entry check so that a character already overlapping when the list was cleared is
    /// still hit, once.
    /// </summary>
    public void OnTriggerStay2D(Collider2D collider)
    {
        Character character = collider.gameObject.GetComponent<Character>();
        if (character != null)
        {
            if (!trap.enemyAttack.Contains(collider.gameObject))
            {
                trap.OnAttack(character);
                trap.enemyAttack.Add(collider.gameObject);
            }
        }
    }

    public void OnTriggerExit2D(Collider2D collider)
    {
        Character character = collider.gameObject.GetComponent<Character>();
        if (character != null)
        {
            if (trap.enemyAttack.Contains(collider.gameObject))
            {
                trap.enemyAttack.Remove(collider.gameObject);
            }
        }

    }

}
