/*
 * Counts zombie deaths while enabled and shows progress toward the next 50. At every fiftieth
 * kill, it asks both weapon buttons to refresh their bonus and plays a pooled effect under the UI
 * root.
 */
using UnityEngine;
using Broadcast;

public class WeaponJiaBei : MonoBehaviour
{
	public UILabel zombieCount;
	
	public int KillNumber;

	// Use this for initialization
	void OnEnable ()
	{
		BroadcastMsg.Instance.AddListener<Character>(MSG_HUD.CHARACTER_DIE.ToString(), OnKillZombie);
		
		zombieCount.text = KillNumber % 50 + "/50";
	}
	
	void OnDisable ()
	{
		BroadcastMsg.Instance.ReleaseListener<Character>(MSG_HUD.CHARACTER_DIE.ToString(), OnKillZombie);
	}
	
	void OnKillZombie(Character zombie)
	{
		if(zombie.IsZombie())
		{
			KillNumber ++;
			// KillNumber is never reset here, so 99 kills show 49/50, and the hundredth kill shows
			// 0/50 and triggers the refresh.
			zombieCount.text = KillNumber % 50 + "/50";
			
			if(KillNumber % 50 == 0)
			{
				BroadcastMsg.Instance.Broadcast<int>(MSG_HUD.REFRESH_WEAPON_BUTTON.ToString(), (int)ButtonIndex.MainWeapon);
				BroadcastMsg.Instance.Broadcast<int>(MSG_HUD.REFRESH_WEAPON_BUTTON.ToString(), (int)ButtonIndex.SubWeapon);
				GameObject go = PoolManager.Instance.BorrowResource(PoolManager.GJJBFilePath);
				go.GetComponent<PlayOnceAnimation>().pool = PoolManager.Instance._resourcePool[PoolManager.GJJBFilePath];
				go.transform.parent = BattleUIController.Instance.uiCamera.transform.parent;
				go.transform.localScale = Vector3.one;
			}
		}
	}
	
}
