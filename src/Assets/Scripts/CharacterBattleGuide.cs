/*
 * Hides a Character at zero scale and marks it Dying, which stops its Update and damage handling;
 * disabling restores the saved scale and removes this component.
 */
using UnityEngine;

public class CharacterBattleGuide : MonoBehaviour
{
    public Character character;
    Vector3 mDefaultScale;
    public void GuideMode_Enable(Character character)
    {
        this.character = character;
        mDefaultScale = character.transform.localScale;
        character.transform.localScale = Vector3.zero;
        character.Dying = true;
    }

    public void GuideMode_Diable()
    {
        character.transform.localScale = mDefaultScale;
        character.Dying = false;
        Destroy(this);
    }
}
