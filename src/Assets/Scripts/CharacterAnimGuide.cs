/*
 * Runs a Character's show states outside battle. Init sets ignoreUpdate so Character.Update does
 * nothing, then loads the show animation and states. This Update depth-sorts by y and executes the
 * current state. Remove restores the battle animation.
 */
using UnityEngine;

public class CharacterAnimGuide : MonoBehaviour
{
    Character character;

    public void Init(Character character, string states, string stateTriggers)
    { 
        this.character = character;
        character.ignoreUpdate = true;
        character.SetShowAnim();
        character.currState = null;
        character.InitState(states, stateTriggers);
    }

    void Update()
    {
        Vector3 _pos = transform.position;
        _pos.z = _pos.y * 1000;
        transform.position = _pos;
        if (character.currState != null)
        {
            character.currState.Execute();
        }
    }

    public void Remove()
    {
        character.SetBattleAnim();
        Destroy(this);
    }
}
