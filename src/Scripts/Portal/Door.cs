/*
 * An endless-mode door driven by ENDLESS_MSG_CHANGELEVEL broadcasts, which it listens to only
 * while enabled. Its trigger broadcasts OPENDOOR when the main hero touches it after a level is
 * finished; the handler then puts the hero and live partners into EndLessRun and plays UP.
 * OPENCENG opens the curtain only once every auto-forward runner is in range. BUILDINGSTREET
 * clears the poison gas and rebuilds the street, which ends by broadcasting level finish.
 */
using UnityEngine;

public class Door : Portal {

	public Animator animator;

	void OnEnable(){
		// This is paired with the release in OnDisable so that a disabled door stops reacting.
		Broadcast.BroadcastMsg.Instance.AddListener<int>(MSG_HUD.ENDLESS_MSG_CHANGELEVEL.ToString(), GetMSG_CHANGELEVEL);
	}

	void OnDisable(){
		Broadcast.BroadcastMsg.Instance.ReleaseListener<int>(MSG_HUD.ENDLESS_MSG_CHANGELEVEL.ToString(), GetMSG_CHANGELEVEL);
	}

	void GetMSG_CHANGELEVEL(int msg){
		switch (msg) {
		case Broadcast.EndLessChangeScense.UP:
			animator.Play("UP");
			break;
		case Broadcast.EndLessChangeScense.DOWN:
			animator.Play("DOWN");
			break;
		case Broadcast.EndLessChangeScense.OPENDOOR:
			BattleScene.Instance.GetHero().ChangeState(HeroState.EndLessRun);
			foreach(Character _partner in BattleScene.Instance.partner){	//战友也切换到无尽模式
				if(_partner==null ||_partner.Dying || !_partner.gameObject.activeSelf)continue;
				_partner.ChangeState(HeroState.EndLessRun);
			}
			animator.Play("UP");
			break;
		case Broadcast.EndLessChangeScense.OPENCENG:	//打开幕布
			bool _canOpen=true;
			// Only a runner in HeroAutoForwardState with moveRangeFlag1 false blocks the curtain;
			// any other state counts as ready.
			if(BattleScene.Instance.GetHero().currState is HeroAutoForwardState && !(BattleScene.Instance.GetHero().currState as HeroAutoForwardState).moveRangeFlag1 )_canOpen=false;
			foreach(Character _partner in BattleScene.Instance.partner){	//战友也需到位
				if(_partner==null ||_partner.Dying || !_partner.gameObject.activeSelf)continue;
				if(_partner.currState is HeroAutoForwardState && !(_partner.currState as HeroAutoForwardState).moveRangeFlag1)_canOpen=false;
			}
			if(_canOpen){
				animator.SetTrigger("up");
				Ceng.ShowCeng(true);
			}
			break;
		case Broadcast.EndLessChangeScense.BUILDINGSTREET:
			if(BattleScene.Instance.scenePoisonGas!=null){
				BattleScene.Instance.scenePoisonGas.OnDead();
				BattleScene.Instance.scenePoisonGas=null;
			}
			BuildStreet();
			break;
		default:
			break;
		}
	}


	public override void BuildStreet ()
	{
		animator.Play("DOWN");

		// The hero restarts at x -7.5, the partners one unit behind at -8.5, and the camera at 0.
		BattleScene.Instance.hero.transform.SetX(-7.5f);
		foreach(Character _partner in BattleScene.Instance.partner){	//战友位置重置
			if(_partner==null ||_partner.Dying || !_partner.gameObject.activeSelf)continue;
			_partner.transform.SetX(-8.5f);
		}
		CameraManager.Instance.transform.SetX(0);
		streetDate.OffsetX = 0; // 新场景出生位置
		StreetControl.Instance.BuildStreet(this, streetDate);
		Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.ENDLESS_LEVEL_FINISH.ToString());
	}

	public override void OnTriggerEnter2D (Collider2D other)
	{
		if(BattleScene.Instance.quest.objectives_stage is QuestObjective_StageForEndless && (BattleScene.Instance.quest.objectives_stage as QuestObjective_StageForEndless).oneLevelFinish){
			Character c=other.GetComponent<Character>();
			// The EndLessRun check stops repeat broadcasts, since Stay reruns this test on every
			// physics step after OPENDOOR has switched the hero's state.
			if(c!=null && c.type == (int)CharacterType.ZhuJue && c.currState.stateID!=(int)HeroState.EndLessRun){
				Broadcast.BroadcastMsg.Instance.Broadcast<int>(MSG_HUD.ENDLESS_MSG_CHANGELEVEL.ToString(), Broadcast.EndLessChangeScense.OPENDOOR);
			}
		}

	}
	/// <summary>
	/// Stay and Exit reuse the enter test, so the door still opens when the level finishes while
	/// the hero is already inside.
	/// </summary>
	void OnTriggerStay2D(Collider2D other){
		OnTriggerEnter2D(other);
	}
	void OnTriggerExit2D(Collider2D other){
		OnTriggerEnter2D(other);
	}

	void StartChange()
	{
		Debug.Log ("StartChange");
		
		BattleScene.Instance.GetHero().ChangeState(BattleScene.Instance.GetHero().lastStateId);
		foreach(Character _partner in BattleScene.Instance.partner){	//战友恢复上一个状态
			if(_partner==null ||_partner.Dying || !_partner.gameObject.activeSelf)continue;
			_partner.ChangeState(_partner.lastStateId);
		}

		playTweener.Play(3);
	}
}
