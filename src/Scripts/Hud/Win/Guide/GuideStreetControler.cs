/*
 * Street guide step. After 0.5 seconds, Guide_Enable hides the enemies and the street root and
 * collapses otherObjectRoot to zero scale, saving the old scale. After 0.5 seconds, Guide_Disable
 * restores all of that and destroys this object.
 */
using UnityEngine;
using System.Collections;

public class GuideStreetControler : GuideStoryControler
{
	public int guideFinishId = 0;

	public void Guide_Enable(int guideFinishId)
	{
		this.guideFinishId = guideFinishId;
		// The coroutines are started by name, so renaming them breaks these calls with no compile
		// error.
		StartCoroutine ("IE_GuideStart");
	}

	public void Guide_Disable()
	{
		StartCoroutine ("IE_GuideFinish");
	}

	IEnumerator IE_GuideFinish()
	{
		yield return new WaitForSeconds (0.5f);
		BattleScene.Instance.enemiesRoot.gameObject.SetActive (true);
		// mDefaultScale is set only by IE_GuideStart. If Guide_Disable runs before a start has
		// finished, the restored scale is the zero vector.
		BattleScene.Instance.otherObjectRoot.transform.localScale = mDefaultScale;
		BattleUIController.Instance.streetRoot.SetActive (true);
		Destroy (gameObject);
	}

	IEnumerator IE_GuideStart()
	{
		yield return new WaitForSeconds (0.5f);
		mDefaultScale = BattleScene.Instance.otherObjectRoot.transform.localScale;
		BattleScene.Instance.enemiesRoot.gameObject.SetActive (false);
		BattleScene.Instance.otherObjectRoot.transform.localScale = Vector3.zero;
		BattleUIController.Instance.streetRoot.SetActive (false);
	}

	Vector3 mDefaultScale;
}
