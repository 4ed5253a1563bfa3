/*
 * Lays out one daily reward entry: the given transform is placed at height pos, and the child
 * matching the item type is shown. For characters, weapons and their fragments, a pooled preview
 * is attached under that child's Root and drawn above the slot's own sprites.
 */
using System;
using UnityEngine;

[Serializable]
public class DailyAwardsItem : ItemUIData
{
	public DailyAwardsItem(SlotData s) : base(s)
	{
	}
	
	public DailyAwardsItem(Item_Type type, int extraData, int num, int quality, float probability, string text) : base(type, extraData, num, quality, probability, text)
	{
	}
	
	public override Transform InitUI(Transform item_Transform, Transform parent, int pos)
	{
		// pos is used only as the y offset.
		item_Transform.localPosition = new Vector3(0, pos, 0);
		item_Transform.localScale = Vector3.one;
		item_Transform.localRotation = Quaternion.identity;
		
		string temp = string.Empty;
		switch(Type)
		{
		    case Item_Type.Gold:
			    temp = "SlotGold";
			    break;
			case Item_Type.Gem:
				temp = "SlotGem";
				break;
			case Item_Type.CharacterFragment:
				temp = "SlotCharacterFragment";
				break;
			case Item_Type.WeaponFragment:
				temp = "SlotWeaponFragment";
				break;
			case Item_Type.Character:
				temp = "SlotCharacter";
				break;
			case Item_Type.Weapon:
				temp = "SlotWeapon";
				break;
			case Item_Type.Experience:
				temp = "SlotExp";
				break;
			// Unknown types log a warning and fall back to the gold slot.
			default:
			    Debug.LogWarning("UnKnown Slot Type:" + Type);
				temp = "SlotGold";
			    break;
		}
		
		// SetChildActive returns the child it shows, which holds the Root that previews attach to.
		Transform root = item_Transform.SetChildActive(temp);
		
		switch(Type)
		{
		    case Item_Type.CharacterFragment:
			    // Fragments first map their ExtraData to a base id; whole characters and weapons
			    // use ExtraData directly.
			    int baseId = FragmentUtils.GetFragmentBaseID(ExtraData);
			    HeroData heroData = DataManager.GetBaseHeroData(baseId);

			    GameObject shadow = PoolManager.Instance.BorrowResource(heroData.PrefabHeadPath);
			    root.FindChild("Root").AttachChild(shadow.transform, true);
				shadow.transform.localScale = Vector3.one;
				
				UI2DSprite[] sps = shadow.GetComponentsInChildren<UI2DSprite>();
				foreach(UI2DSprite sp in sps)
				{
					// Raising the depth by 4 lifts every preview sprite above lower-depth sprites
					// of the slot.
					sp.depth += 4;
				}
			    break;
		    case Item_Type.WeaponFragment:
				int weaponBaseId = FragmentUtils.GetFragmentBaseID(ExtraData);
			    WeaponData weaponData = DataManager.GetBaseWeaponData(weaponBaseId);

			    GameObject weaponShadow = PoolManager.Instance.BorrowResource(weaponData.IconPrefab);
			    root.FindChild("Root").AttachChild(weaponShadow.transform, true);
				// Unlike heads, weapon previews are not reset to scale one here; updateUI fills
				// the icon from the weapon data.
				weaponShadow.GetComponent<Weapon>().updateUI(weaponData, null);

				UI2DSprite[] weaponSps = weaponShadow.GetComponentsInChildren<UI2DSprite>();
				foreach(UI2DSprite sp in weaponSps)
				{
					sp.depth += 4;
				}
			    break;
		    case Item_Type.Character:
			    HeroData heroData1 = DataManager.GetBaseHeroData(ExtraData);

			    GameObject shadow1 = PoolManager.Instance.BorrowResource(heroData1.PrefabHeadPath);
			    root.FindChild("Root").AttachChild(shadow1.transform, true);
				shadow1.transform.localScale = Vector3.one;
				
				UI2DSprite[] sps1 = shadow1.GetComponentsInChildren<UI2DSprite>();
				foreach(UI2DSprite sp in sps1)
				{
					sp.depth += 4;
				}
			    break;
		    case Item_Type.Weapon:
			    WeaponData weaponData1 = DataManager.GetBaseWeaponData(ExtraData);

			    GameObject weaponShadow1 = PoolManager.Instance.BorrowResource(weaponData1.IconPrefab);
			    root.FindChild("Root").AttachChild(weaponShadow1.transform, true);
				weaponShadow1.GetComponent<Weapon>().updateUI(weaponData1, null);

				UI2DSprite[] weaponSps1 = weaponShadow1.GetComponentsInChildren<UI2DSprite>();
				foreach(UI2DSprite sp in weaponSps1)
				{
					sp.depth += 4;
				}
			    break;
			// Gold, Gem and Experience show only the slot child, with no preview.
			default:
				break;
		}
		
		// Returns the same transform it was given.
		return item_Transform;
		
	}
}
