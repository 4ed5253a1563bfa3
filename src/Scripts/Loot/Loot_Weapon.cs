/*
 * Weapon pickup: Start replaces its children with a pooled weapon light that shows the weapon's
 * name, a small tilted copy of the weapon prefab and a Trial marker. When no data exists for
 * weaponId, it flags the loot as dying instead. PickUp equips the weapon in battle and opens a
 * guide, skipping the base PickUp.
 */
using UnityEngine;

public class Loot_Weapon : Loot {

	public int weaponId;
	public	bool Trial = false;
	/// <summary>
	/// This is value times AmmoCapacity, truncated, so 0.5 with a capacity of 30 gives 15.
	/// </summary>
	public int	Ammo{ get{return (int)(value*DataManager.GetBaseWeaponData(weaponId).AmmoCapacity);}}
	protected override void Start ()
	{
		base.Start ();
		pickUpSound = AudioManager.WeaponSwitchFilePath;
		
		transform.DestroyAllChild();
		WeaponData wd = DataManager.GetBaseWeaponData(weaponId);
		
		if(wd !=null)
		{
			Transform tran = PoolManager.Instance.BorrowResource(PoolManager.WeaponLightFilePath).transform;
			this.transform.AttachChild(tran, true);
			tran.localPosition = Vector3.zero;
			tran.localRotation = Quaternion.identity;
			tran.localScale = Vector3.one;
			// The light prefab must hold a WeaponName text mesh, and its first child must hold
			// Weapon and Trial nodes.
			tran.Find("WeaponName").GetComponent<TextMesh>().text = wd.Name;
			GameObject weaponGo = PoolManager.Instance.BorrowResource(wd.PrefabPath);
			weaponGo.name =  wd.Id.ToString();
			Transform weaponTrans = weaponGo.transform;
			tran.GetChild(0).Find("Weapon").AttachChild(weaponTrans, true);
			tran.GetChild(0).Find("Trial").gameObject.SetActive(Trial);
			
			weaponTrans.localPosition = new Vector3(0,-0.1f,0);
			weaponTrans.localEulerAngles = new Vector3(0,0,15);
			weaponTrans.localScale = Vector3.one*0.5f;
			
			//武器子物体的偏移还原
			for(int i=0;i<weaponTrans.childCount;i++){
				weaponTrans.GetChild(i).localRotation=Quaternion.identity;
			}
			
			Weapon_Hero _weaponHero = weaponGo.GetComponent<Weapon_Hero>();
			if(_weaponHero != null)
			{
				_weaponHero.updateUI(wd,null);
			}
		}
		else
		{
			_dying = true;
		}
		
		
	}
	protected override void PickUp ()
	{ 
		if (value == 0) value = 1;
		WeaponControler.Instance.EquipWeqaponInBattle(weaponId);
		Util.OpenGuide(4);
	}
}
