/*
 * Shows a pooled warning over the battle UI while pausing the game. On finishing, it restores the
 * time scale saved at start and returns the object to the pool.
 */
using UnityEngine;
using Broadcast;

public class Warning : MonoBehaviour 
{
	private float timeBefore;
	public void WarningStart()
	{
		gameObject.SetActive(true);
		transform.parent = BattleUIController.Instance.uiCamera.transform.parent;
		transform.localPosition = Vector3.zero;
		transform.localScale = Vector3.one;
		
		AudioManager.PlaySound(AudioManager.warningFilePath, 0.1f, 1);
		
		// The scale is saved before pausing; saving it after would store 0, and WarningFinish
		// would then not resume the game.
		timeBefore = TimeManager.GetTimeScale();
		
		TimeManager.SetTimeScale(0);
	}
	
	public void WarningFinish()
	{
		TimeManager.SetTimeScale(timeBefore);
		PoolManager.Instance.ReturnResource(PoolManager.WarningFilePath, this.gameObject);
	}
	
	public static void ShowWarning()
	{
		if(TimeManager.GetTimeScale() == 0)
		{
			return;
		}
		GameObject go = PoolManager.Instance.BorrowResource(PoolManager.WarningFilePath);
		go.GetComponent<Warning>().WarningStart();
	}
}
