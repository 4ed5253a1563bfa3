/*
 * Plays showcase animations on the Hero component of the same object, either on a randomly
 * alternating timer or when clicked. Init picks the mode. Init(true) shrinks the BoxCollider2D to
 * zero and lets Update fire a random trigger every few seconds. Init(false) gives the collider a
 * clickable area and leaves playback to OnClick.
 */
using UnityEngine;

public class HeroAnimShow :MonoBehaviour {
	private Hero _mHero;
	private bool mAutoRandom = false;
	private float mShowRandomTimeTemp = 0;
	private float mShowRandomTime = 5;

	Hero mHero
	{
		get
		{
			if (_mHero == null) {
				_mHero = gameObject.GetComponent<Hero> ();
			}
			return _mHero;
		}
	}

	public void Init(bool autoRandom){
		mAutoRandom = autoRandom;
		if(!autoRandom)
		{
			// Click mode sizes the box 2 wide and 4 tall with its centre 2 units up, so its bottom
			// edge sits at the pivot.
			BoxCollider2D box = GetComponent<BoxCollider2D>();
			box.size = new Vector2(2.0f,4.0f);
			box.offset = new Vector2(0,2.0f);
		}
		else
		{
			BoxCollider2D box = GetComponent<BoxCollider2D> ();
			box.size = Vector2.zero;
		}
	}

	void Update(){
		if (mAutoRandom) {
			RandomShowAct();
		}
	}

	void RandomShowAct(){
		if (mShowRandomTimeTemp > mShowRandomTime) {
			// Random.Range with int bounds excludes 2, so index is 0 or 1, an even split.
			int index = Random.Range (0, 2);
			if (index == 1) {
				Show ("tap", 3);
			} else {
				Show ("levelup", 3);
			}
			mShowRandomTimeTemp = 0;
			return;
		}
		mShowRandomTimeTemp += Time.deltaTime;
	}

	void OnClick(){
		string[] arr = Util.GetStringArrayFromString (mHero.heroData.ShowClickSounds, ',');
		if (arr!=null&&arr.Length>0) {
			AudioManager.PlaySound (arr[Random.Range(0,arr.Length)]);
		}
		LevelUpAnim ();
	}

	public void Show(string key,float timeD = 3){
		if (gameObject.activeInHierarchy) {
			mHero.animator.SetTrigger (key);
			Invoke ("ShowOver", timeD);
		}
	}

	public void ShowOver(){
		if (gameObject.activeInHierarchy) {
		}
	}

	public void LevelUpAnim(){
		mHero.AddHitEffect (PoolManager.LevelUpPath, mHero.footEffectpos);
	}
}
