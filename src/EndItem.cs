/*
 * Builds the reward display for one end-of-level item. InitUI clears the parent, instantiates the
 * item template under it, activates the slot child that matches the item type, and fills in its
 * label, picture and quality marker. Fragments and whole characters or weapons borrow a head or
 * icon prefab from the pool and raise its sprites above the slot. Gold, gems and experience show
 * only a count. Item data comes from the base constructors, built either from a SlotData or from
 * the individual fields.
 */
using System;
using UnityEngine;

[Serializable]
public class EndItem : ItemUIData
{
    public EndItem(SlotData s)
        : base(s)
    {
    }

    public EndItem(Item_Type type, int extraData, int num, int quality, float probability, string text)
        : base(type, extraData, num, quality, probability, text)
    {
    }

    public override Transform InitUI(Transform item_Transform, Transform parent, int pos)
    {
        // Any previous item under the parent is removed first, so the parent holds only this one.
        parent.DestroyAllChild();
        Transform temp = GameObject.Instantiate(item_Transform) as Transform;
        temp.parent = parent;
        // pos sets only the vertical offset; rotation and scale are reset.
        temp.localPosition = new Vector3(0, pos, 0);
        temp.localScale = Vector3.one;
        temp.localRotation = Quaternion.identity;
        // The instance is named after the item's Text.
        temp.name = Text;
        UILabel name = null;
        string whichSlot = string.Empty;
        switch (Type)
        {
            case Item_Type.Gold:
                whichSlot = "SlotGold";
                break;
            case Item_Type.Gem:
                whichSlot = "SlotGem";
                break;
            case Item_Type.CharacterFragment:
                whichSlot = "SlotCharacterFragment";
                break;
            case Item_Type.WeaponFragment:
                whichSlot = "SlotWeaponFragment";
                break;
            case Item_Type.Character:
                whichSlot = "SlotCharacter";
                break;
            case Item_Type.Weapon:
                whichSlot = "SlotWeapon";
                break;
            case Item_Type.Experience:
                whichSlot = "SlotExp";
                break;
            // Unknown types log a warning and fall back to the gold slot.
            default:
                Debug.LogWarning("UnKnown Slot Type:" + Type);
                whichSlot = "SlotGold";
                break;
        }

        Transform slot = temp.SetChildActive(whichSlot);
        name = slot.GetComponent<UILabel>();
        // Count label, for example "X5"; character and weapon types overwrite it with the item
        // name below.
        name.text = "X" + Num;
        switch (Type)
        {
            case Item_Type.CharacterFragment:
                // Fragment ExtraData is converted to the base hero id before the data lookup,
                // while whole characters use ExtraData as the id directly.
                int baseid = FragmentUtils.GetFragmentBaseID(ExtraData);
                HeroData heroData = DataManager.GetBaseHeroData(baseid);
                GameObject character = PoolManager.Instance.BorrowResource(heroData.PrefabHeadPath);
                slot.FindChild("Root").AttachChild(character.transform);
                character.transform.localScale = Vector3.one;
                foreach (UI2DSprite spirte in character.GetComponentsInChildren<UI2DSprite>())
                {
                    // Adding 20 to each borrowed sprite's depth draws the picture above the slot's
                    // own sprites.
                    spirte.depth += 20;
                }
                name.text = heroData.Name;
                // The fragment count goes in the separate Text label, while the main label shows
                // the hero name.
                slot.FindChild("Text").GetComponent<UILabel>().text = "碎片X" + Num;
                name.text = heroData.Name; 
            	break;
            case Item_Type.WeaponFragment:
                int baseid1 = FragmentUtils.GetFragmentBaseID(ExtraData);
                WeaponData weaponData = DataManager.GetBaseWeaponData(baseid1);
                GameObject weapon = PoolManager.Instance.BorrowResource(weaponData.IconPrefab);
                slot.FindChild("Root").AttachChild(weapon.transform);
                // The icon prefab's Weapon component is filled in from the weapon data.
                weapon.GetComponent<Weapon>().updateUI(weaponData);
                foreach (UI2DSprite spirte in weapon.GetComponentsInChildren<UI2DSprite>())
                {
                    spirte.depth += 20;
                }
                Transform which = slot.FindChild("Which");
                // The Which child gets the fragment number from FragmentUtils.GetWhichFragment as
                // text.
                which.SetChildActive(FragmentUtils.GetWhichFragment(ExtraData).ToString());
                name.text = weaponData.Name;
                slot.FindChild("Text").GetComponent<UILabel>().text = "碎片X" + Num;
                name.text = weaponData.Name; 
            	break;
            case Item_Type.Character:
                HeroData heroData1 = DataManager.GetBaseHeroData(ExtraData);
                GameObject character1 = PoolManager.Instance.BorrowResource(heroData1.PrefabHeadPath);
                slot.FindChild("Root").AttachChild(character1.transform);
                character1.transform.localScale = Vector3.one;
                foreach (UI2DSprite spirte in character1.GetComponentsInChildren<UI2DSprite>())
                {
                    spirte.depth += 20;
                }
                name.text = heroData1.Name;
                break;
            case Item_Type.Weapon:
                WeaponData weaponData1 = DataManager.GetBaseWeaponData(ExtraData);
                GameObject weapon1 = PoolManager.Instance.BorrowResource(weaponData1.IconPrefab);
                slot.FindChild("Root").AttachChild(weapon1.transform);
                weapon1.GetComponent<Weapon>().updateUI(weaponData1);
                foreach (UI2DSprite spirte in weapon1.GetComponentsInChildren<UI2DSprite>())
                {
                    spirte.depth += 20;
                }
                name.text = weaponData1.Name;
                break;
        }
        // Every type ends with the Quality child set from the item's quality.
        slot.FindChild("Quality").SetChildActive(Quality.ToString());
        return temp;
    }
}
