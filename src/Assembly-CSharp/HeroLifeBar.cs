/*
 * A life bar for the battle's hero that fills a sprite instead of scaling a transform, and prints
 * the hero's current and maximum life as whole numbers.
 */
using UnityEngine;

public class HeroLifeBar : LifeBar
{
	public UI2DSprite lifeui;
	public UILabel lifeText;
	
	public Character mHero;
	
	public override void Init(int defenceType)
	{
		mHero = BattleScene.Instance.hero;
		
		UpdateLifeBar(1);
	}

	public override void UpdateLifeBar(float lifeScale)
	{
		lifeui.fillAmount = Mathf.Clamp(lifeScale, 0, 1);
		if(mHero != null)
		{
			double tempLife = mHero.life;
			
			tempLife = Mathf.Clamp((float)tempLife, 0, mHero.lifeMax);
			
			lifeText.text = string.Format(GlobalText.LevelText, (int)tempLife, (int)mHero.lifeMax);
		}
		else
		{
		}
	}
	
	/// <summary>
	/// The empty overrides here and in HideBlood stop the base class from toggling attribute icons
	/// or deactivating the bar.
	/// </summary>
	public override void UpdateAttribute(int defenceType)
	{
	}
	
	public override void HideBlood()
	{
	}
}
