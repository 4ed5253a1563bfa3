/*
 * Gem pickup: on collection it adds its value, truncated to int, to gems only, and while it is
 * near the camera it can be steered toward a given point.
 */
using UnityEngine;

public class Loot_Gem : Loot
{
	

	protected override void Start()
	{
		base.Start();
		pickUpSound = AudioManager.SpendGemFilePath;
	}

	protected override void PickUp()
	{
        base.PickUp();
		BattleScene.Instance.AddGoldAndGem(0, (int)value);
	}

	public void GemInScreen(UnityEngine.Vector3 pos,float _attachDistance)
	{
		if(Mathf.Abs(transform.position.x - CameraManager.Instance.transform.position.x) <= 4.2f) {
			HeroIsTarget = false;
			targetPos = pos;
			attachDistance = _attachDistance;
		}
	}

    public override void StartAppearAnim()
    {
		StartCoroutine(AppearAnim(3, 0.5f, 1, 8, 0.1f, 12));
    }
}
