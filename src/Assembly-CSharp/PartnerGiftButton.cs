/*
 * Opens the partner gift purchase dialog and, once the purchase succeeds, loads the bought hero
 * into the running battle at this button's slot (index). OnClick stores the gift's hero id in
 * heroId, which BuyGiftSuccess later reads to find the matching partner.
 */
using UnityEngine;

public class PartnerGiftButton : MonoBehaviour
{
	public int heroId;//英雄Id
	public int index;//英雄出现位置

	public void OnClick()
	{
		GiftData data = DataManager.GiftDatas.GetObject((int)GiftData.Gift_ID.HUOBAN_GIFT);
		// Set before the ownership check, so heroId is updated even when the click returns early.
		heroId = data.Gift1ExtraData;
		
		//已经拥有该英雄
		if(Util.IsHaveHero(data.Gift1ExtraData)) return;
		
		GiftControler.Instance.ShowGiftDialog(data, BuyGiftSuccess, BuyGiftFail);
		
		CollectInfoManager.Click_GiftIAP_BattleRole(new string[]{data.TalkingDataID});
	}
	
	private void BuyGiftSuccess()
	{
		Debug.Log("BuyGiftSuccess");
		//查找已经拥有的角色
		foreach( BattleHeroData battleHero in GameRunningData.Instance.BattleAllPartners)
		{
			if(battleHero.EquipIndex != -1 && Util.GetOriginalIDEqual(battleHero.HeroId, heroId))
			{
				BattleScene.Instance.LoadHero(battleHero.HeroId, battleHero.Weapons, index);
				BattleUIController.Instance.partner2LifeBar_empty.SetActive(false);
				
				//对战加队友模式，有可能会被误伤
				foreach(Character partner in BattleScene.Instance.partner)
				{
					if(Util.GetOriginalIDEqual(partner.id, heroId))	//Id扰动计算后变小，为区分分身和真身
					{
						Vector3 targetPos = partner.transform.position;
						// A partner more than 4 units from the hero on x is moved 1 unit left of
						// the hero. For example, with the hero at x 10 and the partner at 2, the
						// gap is 8, so the partner moves to x 9.
						if(Mathf.Abs(BattleScene.Instance.hero.transform.position.x - targetPos.x) > 4.0f)
						{
							targetPos.x = BattleScene.Instance.hero.transform.position.x - 1.0f;
							partner.transform.position = targetPos;
						}
					}
				}
			}
		}
	}
	
	private void BuyGiftFail()
	{
	}
}
