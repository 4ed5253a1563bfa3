/*
 * A weapon fire button. A press shrinks its icon, presses the input axis or button, and, if armor
 * breaking is ready, fires and switches the hero to Breaking. After a press, ten seconds counted
 * while the weapon's ammo is below capacity refill it. A REFRESH_WEAPON_BUTTON message carrying
 * this button's Index reloads the shown weapon, its bonus label and its icons.
 */
using System;
using UnityEngine;

public class WeaponButton : InputAxisButton
{
	public Transform weaponRoot;
	public Transform attributeRoot;
	public GameObject fullAmmoAnim;
	
	public bool canBreak;	//可冲破，如护甲
	public bool bossArmorTip;
	public Transform scaleRoot;
	public Transform canBreakLight;
	public float canBreakCoolDown;	//打破护甲一次后的冷却时间
	
	public WeaponData wd;
	
	public int Fighting;
	
	float scaleCorrection = 0.85f;
	
	public UILabel jiabei;//武器加倍倍数
	
	public int Index;

	public bool lockFlag;//是否开可用

	public GameObject lockMask;//禁用时黑色遮罩

	public override void OnEnable()
	{
		bossArmorTip = false;
		// Zero keeps the refill idle until the first press.
		mFullAmmoTimeTemp = 0;
		fullAmmoAnim.SetActive(false);
		base.OnEnable();
		
		Broadcast.BroadcastMsg.Instance.AddListener<int>(MSG_HUD.REFRESH_WEAPON_BUTTON.ToString(), RefreshUI);
	}
	
	public override void OnDisable()
	{
		base.OnDisable();
		
		Broadcast.BroadcastMsg.Instance.ReleaseListener<int>(MSG_HUD.REFRESH_WEAPON_BUTTON.ToString(), RefreshUI);
	}
	
	public override void Press()
	{
		// A locked button ignores presses entirely, including the shrink.
		if(lockFlag)
			return;
		
		scaleRoot.localScale = Vector3.one * scaleCorrection;
		
		// Without a weapon only the shrink happens, and no input is sent.
		if(wd == null)
			return;

		mFullAmmoTimeTemp = mFullAmmoTime;
        base.Press();
		if (canBreak)
		{
			BattleScene.Instance.GetHero().HandleFireButton(value,Vector3.zero);
			canBreak = false;
			// One press consumes breaking: the light is cleared, and the child named 3 is shown
			// again only when bossArmorTip is set.
			canBreakCoolDown = 0;
			TransformExtension.SetChildActive(canBreakLight, string.Empty);
			BattleScene.Instance.GetHero().ChangeState(HeroState.Breaking);
			if (bossArmorTip)
				TransformExtension.SetChildActive(canBreakLight, "3");
		}
	}
	
	public void SetLock(bool lockFlag)
	{
		if(lockMask == null)
			return;
		
		this.lockFlag = lockFlag;
		lockMask.SetActive(lockFlag);
	}
	
	float mFullAmmoTime = 10;
	float mFullAmmoTimeTemp;
	public override void Update()
	{
		base.Update();
		
		if(wd == null)
			return;
		
		if(canBreakCoolDown > 0)
		{
			canBreakCoolDown -= Time.deltaTime;
			
			if(canBreakCoolDown <= 0)
			{
				canBreak = false;
				canBreakCoolDown = 0;
				TransformExtension.SetChildActive(canBreakLight, string.Empty);
				if (bossArmorTip)
					TransformExtension.SetChildActive(canBreakLight, "3");
			}
		}
		
		if(mFullAmmoTimeTemp > 0)
		{
			// The slot is |value|. Time counts only while the weapon is short, and after each
			// refill the timer restarts at ten, so a partly empty weapon keeps refilling every ten
			// seconds.
			if(((BattleScene.Instance.hero as Hero).weapons[(int)Mathf.Abs(value)].Ammo) < wd.AmmoCapacity)
			{
				mFullAmmoTimeTemp -= Time.deltaTime;
				if(mFullAmmoTimeTemp <= 0)
				{
					(BattleScene.Instance.hero as Hero).weapons[(int)Mathf.Abs(value)].Ammo = wd.AmmoCapacity;
					mFullAmmoTimeTemp = mFullAmmoTime;
					BattleUIController.Instance.RefreshAmmotext();
					
					fullAmmoAnim.SetActive(false);
					// Turning the object off and then on restarts the refill animation.
					fullAmmoAnim.SetActive(true);
				}
			}
		}
	}
	
	public override void Release()
	{
		scaleRoot.localScale = Vector3.one;
		
		// Without a weapon, the axis or button is left as it was.
		if(wd == null)
			return;
		
        base.Release();
	}
	
	//type: 0:非开枪武器的换最后使用的武器， 如二段打破护甲，1:主武器 2:副武器
	public void RefreshUI(int _index)
	{
		// Activated before the index check, so every button becomes visible on any refresh
		// message.
		gameObject.SetActive(true);
		
		if(_index != Index)
			return;

		WeaponData _wd = ((BattleScene.Instance.hero as Hero)).GetWeaponData(Index);
		
		if(_wd == null)
		{
			TransformExtension.SetChildActive(transform, "Empty");
			TransformExtension.DestroyAllChild(weaponRoot);
			wd = null;
			
			canBreak = false;   //如刚刚赢取者武器打破了护甲，此时切枪，应重新变为不可冲破
			canBreakCoolDown = 0;
			TransformExtension.SetChildActive(canBreakLight, string.Empty);
			return;
		}

		string num = string.Empty;
		switch(Util.GetOriginalID(_wd.Id))
		{
		    case 29:
			case 48:
			case 57:
				if(BattleScene.Instance.levelData.Type == (int)Level_Type.Level_Endless)
				{
					BattleUIController.Instance.weaponjiaBei.gameObject.SetActive(true);
					jiabei.gameObject.SetActive(true);
				}
				// This uses integer division: 137 kills give 137 / 50 = 2, times 10, so the label
				// reads +20%. Other weapons get an empty label.
				num = "+" + BattleUIController.Instance.weaponjiaBei.KillNumber / 50 * 10 + "%";
				
				break;			
		}
		jiabei.text = num;
		
		// If the weapon is the one already shown, only the bonus label changes and the icon is
		// kept.
		if(wd != null && _wd.Id == wd.Id)
		{
			return;
		}

		TransformExtension.SetChildActive(transform, "AttackButton");
		
		wd = _wd;
		
		TransformExtension.DestroyAllChild(weaponRoot);

		Fighting = WeaponControler.Instance.GetCurDisplayFinalOveall(wd.Id, true);
		
		Transform weaponTransform = PoolManager.Instance.BorrowResource(wd.IconPrefab).transform;

		TransformExtension.AttachChild(weaponRoot, weaponTransform, true);
		
		TransformExtension.SetChildActive(attributeRoot, _wd.AttackType.ToString());
		
		weaponTransform.localPosition = Vector3.zero;
		weaponTransform.localScale = Vector3.one;
		
		weaponTransform.GetComponent<Weapon>().updateUI(wd, null);
		
		canBreak = false;   //如刚刚赢取者武器打破了护甲，此时切枪，应重新变为不可冲破
		canBreakCoolDown = 0;
		TransformExtension.SetChildActive(canBreakLight, string.Empty);
	}
}
