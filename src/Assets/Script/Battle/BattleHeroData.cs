/*
 * Serializable battle loadout records: a hero ID, weapon slots with ammo and ammo boxes, and an
 * equip index, where -1 keeps a partner out of battle.
 */
using UnityEngine;

[System.Serializable]
public class BattleWeapon
{
	[SerializeField]
	public int WeaponId;

	[SerializeField]
	public int Ammo;

	[SerializeField]
	public int AmmoBox;
}

[System.Serializable]
public class BattleHeroData
{
	[SerializeField]
	public int HeroId;

	[SerializeField]
	public BattleWeapon[] Weapons;

    [SerializeField]
    public int EquipIndex;
}
