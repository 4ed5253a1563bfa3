/*
 * Runs scripted tutorial zones. A zone id selects every GuideData row with that ZoneId, sorted by
 * Id, and the rows are shown one step at a time. StartGuideZoneByID fills currZoneGuides and calls
 * ShowNextGuide, which advances GuideWhich, handles music and last-step bookkeeping, then calls
 * Show at once or after StartDelayTime. Show builds the step's visuals: copied buttons or pooled
 * prefabs, dialog, masks, pause, battle-hero mode, spawned characters and camera guidance. A step
 * ends through ShowGuideOver, reached by a copied button's click, a tap, simulated input or Space;
 * it then advances or broadcasts GUIDE_OVER and closes. In battle, Update also opens zones when
 * the hero passes positions collected in Start.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Broadcast;

/// <summary>
/// Guide Trigger Mode:
/// 1.Enter the EnterArea
/// 2.Click the CopyButton,The CopyButton which contains the guide of arrow.
/// </summary>
public class GuideUIControler : BaseWin
{
	/// <summary>
	/// 所有指定节点Button的复制体
	/// </summary>
	public Transform CopyButton;
	/// <summary>
	/// Pointer moved every frame by ShowArrow to follow ArrowT, the most recently copied button.
	/// </summary>
	public Transform Arrow;
	/// <summary>
	/// Enabled by ShowNextGuide for every step and disabled again only by CloseGuide.
	/// </summary>
	public GameObject Mask;
	/// <summary>
	/// Alpha is 0.04 while a step waits out StartDelayTime and 0.4 once Show runs.
	/// </summary>
	public UI2DSprite Bg;
	/// <summary>
	/// Parent of the dialog layouts; SetChildActive with the step's DialogType picks one, and an
	/// empty string hides them all.
	/// </summary>
	public Transform GirlSay;
	/// <summary>
	/// 当前开启的引导id
	/// </summary>
	public GuideData currGuide;
	UILabel girlText;
	UILabel girlName;
	/// <summary>
	/// 将要复制并显示的UIButtons Game Object.
	/// </summary>
	List<Transform> srcButton = new List<Transform>();
	/// <summary>
	/// Steps of the running zone in ascending Id order; GuideWhich indexes into this list.
	/// </summary>
	List<GuideData> currZoneGuides = new List<GuideData>();
	/// <summary>
	/// 战斗中心态横幅
	/// </summary>
	public GameObject borderMask;
	/// <summary>
	/// Switched off at the start of every Show and on again when a real button is copied or text is
	/// shown.
	/// </summary>
	public GameObject sceneMask;
	/// <summary>
	/// Visible only in battle levels with Id above 0, on a non-final step whose TouchScreen flag is
	/// set.
	/// </summary>
	public GameObject skipButton;
	public PlayAllTweenerWhenEnable bordermask_Top;
	public PlayAllTweenerWhenEnable bordermask_Bottom;	
	/// <summary>
	/// 场景引导中的角色集合
	/// 战斗引导中的角色集合
	/// </summary>
	List<CharacterBattleGuide> characterBattleGuides= new List<CharacterBattleGuide>();
	/// <summary>
	/// 当前剧情ID
	/// </summary>
	public int ZoneID;
	/// <summary>
	/// 第几条剧情
	/// </summary>
	public int GuideWhich;
	/// <summary>
	/// Because ContainsValue is checked first, each zone gets one entry, under the BattleHeroPos of
	/// the first matching row met.
	/// </summary>
	Dictionary<float,int> zoneidInThisLevel = new Dictionary<float, int>();//匹配_heropos与_zoneid
	List<float> zoneidInThisLevelHeroPos = new List<float>();//储存当前关卡中的Guide的x坐标
	/// <summary>
	/// Music that was playing before the first step with a MusicPath; restored and cleared by the
	/// next step that has none.
	/// </summary>
	string lastMusicPath = string.Empty;
	/// <summary>
	/// Added to the camera object on first use by GuideCamera and reused afterwards.
	/// </summary>
	public CameraGuide cameraGuide;
	/// <summary>
	/// Set when a Prefab CopyButton item carries a GuideStreetControler; disabled when a step's Id
	/// equals its guideFinishId, or by SkipGuide.
	/// </summary>
	public GuideStreetControler guideStreetControler;
	/// <summary>
	/// 开始某个剧情
	/// </summary>
	/// <returns><c>true</c>, if can start, <c>false</c> otherwise.</returns>
	public bool StartGuideZoneByID(int ZoneID)
	{
		// Only one zone runs at a time; a request while a step is active is refused, not queued.
		if(currGuide != null){
			return false;
		}
		currZoneGuides.Clear();
		foreach (GuideData w in DataManager.GuideDatas.Objects) {
			if (w.ZoneId == ZoneID) {
				currZoneGuides.Add (w);
			}
		}
		// An id with no rows is still recorded as finished and the UI is reset, so the caller gets
		// false with nothing shown.
		if (currZoneGuides == null || currZoneGuides.Count==0) {
			Debug.LogError ("Can't find GuideZone:" + ZoneID);
			GameRunningData.Instance.FinishedGuideZoneID.Add (ZoneID);

			CloseGuide();
			return false;
		}
		// Step order comes from Id, not table order: rows with Id 12, 10, 11 run as 10, 11, 12.
		currZoneGuides.Sort(delegate(GuideData w1, GuideData w2) {
			return w1.Id - w2.Id;
		});
		this.ZoneID = ZoneID;
		// Set to -1 so the increment at the top of ShowNextGuide lands on index 0.
		GuideWhich = -1;
		// Clearing the flag and hiding borderMask lets SetBorderMask(true) replay the opening
		// tweens for the new zone.
		mBorderFlag = false;
		borderMask.SetActive(false);
		ShowNextGuide();
		return true;

	}
	//初始化剧情
	void Start(){
		// Battle only: collects one trigger x position per zone for this level; rows with
		// BattleHeroPos of 0 or less are not position-triggered.
		if (BattleScene.Instance != null) {
			zoneidInThisLevel.Clear ();
			foreach (GuideData w in DataManager.GuideDatas.Objects) {
				if(w.OnlyInBattleLevel == BattleScene.Instance.levelData.Id){
					if(!zoneidInThisLevel.ContainsValue(w.ZoneId)){
						if(w.BattleHeroPos>0){
							zoneidInThisLevel.Add (w.BattleHeroPos,w.ZoneId);
							zoneidInThisLevelHeroPos.Add(w.BattleHeroPos);
						}
					}
				}
			}
			// Ascending order lets Update compare the hero only against element 0, the nearest
			// remaining trigger.
			zoneidInThisLevelHeroPos.Sort();
		}
	}

	/// <summary>
	/// Tears down a step's visuals: copies destroyed, arrow target and typewriter cleared, dialogs
	/// hidden, battle UI restored, border mask played out. It leaves currGuide alone, so callers
	/// ending a zone null it first.
	/// </summary>
	void CloseGuide(){
		CopyButton.DestroyAllChild();
		ArrowT = null;
		currTypewriter = null;
		Mask.SetActive(false);
		GirlSay.SetChildActive(string.Empty);
		SetBattleUI (true);
		SetBorderMask (false);
		skipButton.SetActive (false);
	}
	/// <summary>
	/// Time scale captured in ShowNextGuide and restored when a step that paused the game
	/// (TimeScale 0) ends.
	/// </summary>
	float beforeTime;
	/// <summary>
	/// Real time at which the step began; OnClick measures its tap delays from this.
	/// </summary>
	float startTime;

	/// <summary>
	/// Each frame: positions the arrow, checks battle position triggers, watches the step's
	/// simulated input, then handles Space.
	/// </summary>
	void Update(){
		ShowArrow ();
		//开启战斗剧情
		if(BattleScene.Instance!=null){
			if(currGuide==null){
				if(zoneidInThisLevelHeroPos.Count>0){
					// Once the hero's x passes the nearest trigger, that zone is opened and the
					// entry dropped whether or not it opened, so each trigger fires at most once.
					// Example: triggers at 5 and 12, hero at x 6 opens the zone at 5 and leaves 12
					// as next.
					if(BattleScene.Instance.hero.transform.position.x>zoneidInThisLevelHeroPos[0]){
						int _zoneid;
						if(zoneidInThisLevel.TryGetValue(zoneidInThisLevelHeroPos[0],out _zoneid) == true){
							Util.OpenGuide(_zoneid);
						}
						zoneidInThisLevel.Remove(zoneidInThisLevelHeroPos[0]);
						zoneidInThisLevelHeroPos.RemoveAt(0);
					}
				}
			}else{//第一关强制点击方向键
				// In level 0, while the step's SimInput is a substring of "Horizontal", SHOW_GO is
				// broadcast every frame.
				if(BattleScene.Instance.levelData.Id==0){
					if(!string.IsNullOrEmpty(currGuide.SimInput)){
						if("Horizontal".Contains(currGuide.SimInput)){
							Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.SHOW_GO.ToString());
						}
					}
				}
			}
		}
		if(currGuide != null){
			if(!string.IsNullOrEmpty(currGuide.SimInput)){
				// SimInput is a comma list of axis names; the first non-zero axis ends the step,
				// after every listed axis is zeroed.
				string[] _sims = currGuide.SimInput.Split(new char[]{','});
				foreach(string _sim in _sims){
					if(SimInput.GetAxis(_sim) != 0) {
						if(currGuide.SimInput.Contains("Horizontal")){
							// Horizontal steps also require the hero to be past x 3.6; before that
							// the input is left as it is and the step stays open.
							if(BattleScene.Instance.hero.transform.position.x < (3.6f)){
								return;
							}
						}
						foreach(string _simin in _sims){
							SimInput.SetAxis(_simin,0);
						}
						ShowGuideOver();
						return;
					}
				}
			}
		}
		//开启空格缺省点击
		if(UnityEngine.Input.GetKey(KeyCode.Space) && currGuide != null){
			if(canSpace){
				ShowGuideOver();
			}
			canSpace = false;
		}else{
			canSpace = true;
		}
	}
	/// <summary>
	/// Makes Space act on the press edge: holding the key ends at most one step until it is
	/// released.
	/// </summary>
	bool canSpace = false;
	/// <summary>
	/// Copies the target's world position, then applies the step offset: added to that local
	/// position when UseButtonPos, otherwise replacing it. Example: target local (100,50) with
	/// offset (0,40) gives (100,90) with UseButtonPos, else (0,40).
	/// </summary>
	private void ShowArrow(){
		if(ArrowT != null){
			Arrow.position = ArrowT.position;
			if(currGuide!=null){
				if(currGuide.UseButtonPos){
					Arrow.localPosition = Arrow.localPosition + new Vector3(currGuide.ShowArrowOffsetX,currGuide.ShowArrowOffsetY);
				}else{
					Arrow.localPosition = new Vector3(currGuide.ShowArrowOffsetX,currGuide.ShowArrowOffsetY);
				}
				Arrow.localEulerAngles = new Vector3(0,0,currGuide.ArrowEulerAngles);
				Transform arrowFinger = Arrow.FindChild("FingerAnim");
				if(arrowFinger != null){
					arrowFinger.gameObject.SetActive(currGuide.ShowFinger);
				}
				Transform arrowChild = Arrow.FindChild("ArrowChild");
				if(arrowChild != null){
					arrowChild.gameObject.SetActive(currGuide.ShowArrow);
				}
			}
		}else{
			// Without a target the arrow is moved to a fixed far position rather than disabled.
			Arrow.position = new Vector3(10000,10000);
		}
	}
	/// <summary>
	/// Requires GuideWhich + 1 to be a valid index into currZoneGuides; ShowGuideOver and
	/// SkipToGuide check this before calling.
	/// </summary>
	public void ShowNextGuide(){
		GuideWhich ++;
		currGuide = currZoneGuides[GuideWhich];
		//最后一个剧情强制禁止跳过
		if (BattleScene.Instance != null && BattleScene.Instance.levelData.Id > 0 && GuideWhich <  currZoneGuides.Count - 1) {
			skipButton.SetActive (currGuide.TouchScreen);
		} else {
			skipButton.SetActive (false);
		}
		// A step with MusicPath remembers the music playing before the first such step; the next
		// step without MusicPath switches back to it.
		if(string.IsNullOrEmpty(currGuide.MusicPath)) {
			if(!string.IsNullOrEmpty(lastMusicPath)) {
				AudioManager.Instance.PlayMusic(lastMusicPath,0);
				lastMusicPath = string.Empty;
			}
		} else {
			if(string.IsNullOrEmpty(lastMusicPath)) {
				lastMusicPath = AudioManager.Instance.currMusicPath;
			}
			AudioManager.Instance.PlayMusic(currGuide.MusicPath,0);
		}
		// The zone is recorded as finished and saved as soon as its last step starts, not when it
		// ends.
		if ( currZoneGuides.Count <= GuideWhich + 1)
		{
			GameRunningData.Instance.FinishedGuideZoneID.Add (ZoneID);
			GameRunningData.Save ();
		}
		
		startTime = UnityEngine.Time.realtimeSinceStartup;
		Mask.SetActive(true);
		CopyButton.DestroyAllChild();
		// Captured before Show may pause time, so ShowGuideOver can restore it.
		beforeTime = TimeManager.GetTimeScale();
		// With a start delay, a faint background and hidden dialog are shown while Invoke waits to
		// call Show.
		if(currGuide.StartDelayTime>0){
			Bg.color = new Color(1,1,1,0.04f);
			GirlSay.SetChildActive(string.Empty);
			this.Invoke("Show",currGuide.StartDelayTime);
		}else{
			this.Show ();
		}
		
		// A movie step plays fullscreen and the step is ended straight away.
		if(!string.IsNullOrEmpty(currGuide.MoviePath)){
			Handheld.PlayFullScreenMovie (currGuide.MoviePath, Color.black, FullScreenMovieControlMode.CancelOnInput);
			ShowGuideOver();
		}
	}
	/// <summary>
	/// Tracks whether the border tweens were played in, so SetBorderMask only plays tweens on a
	/// change.
	/// </summary>
	bool mBorderFlag = false;
	void Show(){
		sceneMask.SetActive(false);
		if(currGuide == null){
			CloseGuide();
			return;
		}
		//在取消遮罩前，需要在SetBtnMask做判断与操作的光要写在这里
		GuideBreak_SetBtnMask ();
		// The border mask is shown only in battle and only when no real button gets copied below.
		bool borderMaskShow = true;
		//BattleMask
		if(BattleScene.Instance == null){
			borderMaskShow = false;
		}
		// Battle HUD is hidden by default and turned back on below when a real button is copied.
		SetBattleUI(false);
		//-------------village-modify--------
		//当前village有引导且workbench按钮恢复状态后取消当前街景中的引导
		if(guideStreetControler != null && guideStreetControler.guideFinishId == currGuide.Id){
			guideStreetControler.Guide_Disable();
			guideStreetControler = null;
		}
		Bg.color = new Color(1,1,1,0.4f);
		// Each comma item is either a Prefab resource path borrowed from the pool or a path under
		// this transform to a button to copy. A prefab carrying GuideStreetControler is placed at
		// the camera's x, y and enabled; other prefabs become children of CopyButton with reset
		// transform.
		if(!string.IsNullOrEmpty(currGuide.CopyButton)){
			string[] curButtons = currGuide.CopyButton.Split(new char[]{','});
			foreach(string button in curButtons){
				var buttonT = transform.Find(button);
				GuideStreetControler _guideStreetControler;
				//prefab类型的引导
				if(button.StartsWith("Prefab")){
					var prefab = PoolManager.Instance.BorrowResource(button).transform;
					_guideStreetControler = prefab.GetComponent<GuideStreetControler>();
					if(_guideStreetControler == null){
						CopyButton.AttachChild(prefab);
						prefab.localPosition = Vector3.zero;
						prefab.localEulerAngles = Vector3.zero;
						prefab.localScale = Vector3.one;
					} else {
						var cameraPos = CameraManager.Instance.Camera.transform.position;
						prefab.position = new Vector3(cameraPos.x,cameraPos.y,0);
						guideStreetControler = _guideStreetControler;
						//copyButton赋值后显示引导炒作按钮
						guideStreetControler.Guide_Enable(currGuide.ReturnBattleGuideId );
					}
				}else if(buttonT != null){					
					SetBattleUI(true);
					CopyButtonGameObject(buttonT);
					borderMaskShow = false;//显示按钮的时候取消战斗界面遮罩
					sceneMask.SetActive(true);
				}else{
					// Unknown names only log; the step is switched to TouchScreen so a tap can
					// still end it.
					Debug.LogError(currGuide.CopyButton+" is not find!!!");
					currGuide.TouchScreen = true;//为了能让策划直接跳转
				}
			}
			// Originals are hidden while their copies sit above them; ShowGuideOver reactivates
			// them.
			foreach(Transform t in srcButton){
				t.gameObject.SetActive(false);
			}
		} else {
			// No buttons listed: the arrow has no target and ShowArrow parks it.
			ArrowT = null;
		}
		// Dialog children are matched by exact name; GirlText gets the typewriter restarted with
		// the step text.
		if(!string.IsNullOrEmpty(currGuide.Text)){
			sceneMask.SetActive (true);
			Transform dialog = GirlSay.SetChildActive(currGuide.DialogType);

			for(int i=0;i< dialog.childCount;i++){
				var childT = dialog.GetChild(i);
				if(childT.name.Equals("GirlText")){
					currTypewriter = childT.GetComponent<GuideTextTypewriterEffect>();
					childT.GetComponent<UILabel>().text = string.Empty;
					currTypewriter.enabled = true;
					currTypewriter.Reset(currGuide.Text);
				}else if(childT.name.Equals("GirlNme")){
					childT.GetComponent<UILabel>().text = currGuide.NPCName;
				}else if(childT.name.Equals("NPC")){
					// Uses the existing head matching NPCGameObject if SetChildActive finds one;
					// otherwise one is borrowed from the pool under the NPCHead prefab folder.
					Transform currNpcHead = childT.SetChildActive(currGuide.NPCGameObject);
					if(!string.IsNullOrEmpty(currGuide.NPCGameObject)){
						if(currNpcHead == null){
							currNpcHead = PoolManager.Instance.BorrowResource(
								"Prefab/Guide/NPCHead/" + currGuide.NPCGameObject).transform;
						}
						childT.AttachChild(currNpcHead);
						currNpcHead.transform.localPosition = Vector3.zero;
					}
				}else if(childT.name.Equals("NPC2")){
					Transform currNpc2Head = childT.SetChildActive(currGuide.NPC2GameObject);
					if(!string.IsNullOrEmpty(currGuide.NPC2GameObject)){
						if(currNpc2Head == null){
							currNpc2Head = PoolManager.Instance.BorrowResource(
								"Prefab/Guide/NPCHead/" + currGuide.NPC2GameObject).transform;
						}
						childT.AttachChild(currNpc2Head.transform);
						currNpc2Head.transform.localPosition = Vector3.zero;
						//控制npc2head颜色
						var _uis = currNpc2Head.GetComponentsInChildren<UI2DSprite>();
						foreach(var _ui in _uis){
							// The second speaker is tinted to 40 percent grey.
							_ui.color = new Color(0.4f,0.4f,0.4f);
						}
					}
				}else if(childT.name.Equals("CenterBG")){
					// Background width follows text length: 20 characters give (20+2)*30 = 660.
					childT.GetComponent<UI2DSprite>().width = (currGuide.Text.Length+2) * 30;
				}
			}
			dialog.localPosition = new Vector3(currGuide.NPCPositionX,currGuide.NPCPositionY);
		}else{//其他类型
			GirlSay.SetChildActive(string.Empty);
		}
		SetBorderMask(
			borderMaskShow
			);
		//播放声音
		AudioManager.PlaySound (currGuide.SoundPath);
		//暂停游戏
		if(currGuide.TimeScale == 0){
			// Only a TimeScale of 0 is applied; any other value leaves time running.
			TimeManager.SetTimeScale(currGuide.TimeScale);
		}
		//战斗角色变成引导角色
		if (BattleScene.Instance != null)
		{
			// BattleHeroState -1 puts heroes into guide mode, 1 releases them, and 0 only waits
			// one frame.
			StartCoroutine(BattleHero(currGuide.BattleHeroState,null));
		}
		//spawn guide chracters
		if(!string.IsNullOrEmpty(currGuide.GuideCharacterId)) {
			// Ids with no GuideCharacterData row are logged and skipped; the others are spawned.
			int[] _characterIdArr = Util.GetIntArrayFromString(currGuide.GuideCharacterId, ',');
			foreach(int _characterId in _characterIdArr) {
				GuideCharacterData _guideCharacterData = DataManager.GuideCharacterDatas.GetObject(_characterId);
				if(_guideCharacterData == null) {
					Debug.LogError("The characterId in guideData is Wrong:currGuide.id=" + currGuide.Id);
					continue;
				}
				SpawnCharacter(_guideCharacterData);
			}
		}
		//当前引导开启摄像机引导
		GuideCamera(currGuide.GuideCameraId);
	}
	/// <summary>
	/// Ends the current step: reactivates hidden originals and, when SrcButtonTouch is set, fires
	/// their click handlers; then restores time and either advances or finishes the zone.
	/// </summary>
	public void ShowGuideOver(){
		if(currGuide == null){return;}
		if(srcButton != null && srcButton.Count > 0){
			foreach(Transform t in srcButton){
				t.gameObject.SetActive(true);
				if(currGuide.SrcButtonTouch){
					if(t.GetComponent<UIButton>()!=null){
						EventDelegate.Execute(t.GetComponent<UIButton>().onClick);
					}
					if(t.GetComponent<MainButton>()!=null){
						t.GetComponent<MainButton>().OnClick();
					}
				}
			}
			srcButton.Clear();
		}
		//恢复游戏
		if(currGuide.TimeScale == 0){
			TimeManager.SetTimeScale(beforeTime);
		}
		// Last step: broadcasts, clears currGuide, closes the UI, then opens any linked zone.
		if ( currZoneGuides.Count <= GuideWhich + 1)
		{
			int linkGuideNextGuide = currGuide.LinkNextGuide;//避免关闭引导清空数据
			if(currGuide.LevelEnd != -100){//-100为针对初始化SkipToGuide时，处理关卡结束
				BroadcastMsg.Instance.Broadcast (MSG_HUD.BATTLE_COMPLETE.ToString());
			}
			BroadcastMsg.Instance.Broadcast <int> (MSG_HUD.GUIDE_OVER.ToString(),currGuide.ZoneId);
			currGuide = null;
			CloseGuide ();
			//关联剧情
			if (linkGuideNextGuide > 0) {
				Util.OpenGuide (linkGuideNextGuide);
			}
		}else{
			ShowNextGuide();
		}
	}

	//由最后一条SkipGuide送达的指令
	public void ShowZoneGuideOver(){
		if(currGuide == null){return;}
		//剧情按钮
		if(srcButton != null && srcButton.Count > 0){
			foreach(Transform t in srcButton){
				t.gameObject.SetActive(true);
				if(currGuide.SrcButtonTouch){
					if(t.GetComponent<UIButton>()!=null){
						EventDelegate.Execute(t.GetComponent<UIButton>().onClick);
					}
					if(t.GetComponent<MainButton>()!=null){
						t.GetComponent<MainButton>().OnClick();
					}
				}
			}
			srcButton.Clear();
		}
		//恢复游戏
		if(currGuide.TimeScale == 0){
			TimeManager.SetTimeScale(beforeTime);
		}
		// Unlike ShowGuideOver, this ends the whole zone at once, dropping remaining steps, and
		// also broadcasts GUIDE_LEVELSTART_OVER with the hero id when LevelStart is 0 or above in
		// a level above 0.
		currZoneGuides.Clear();
		if(currGuide.LevelEnd != -100){//-100为针对初始化SkipToGuide时，处理关卡结束
			BroadcastMsg.Instance.Broadcast (MSG_HUD.BATTLE_COMPLETE.ToString());
		}
		if(currGuide.LevelStart>=0 && GameRunningData.Instance.LevelId>0){
			BroadcastMsg.Instance.Broadcast(MSG_HUD.GUIDE_LEVELSTART_OVER.ToString(),BattleScene.Instance.hero.id);
		}
		BroadcastMsg.Instance.Broadcast <int> (MSG_HUD.GUIDE_OVER.ToString(),currGuide.ZoneId);
		currGuide = null;
		CloseGuide ();
	}


	/// <summary>
	/// 跳过引导关回调
	/// </summary>
	/// <param name="index">目录值</param>
	public void SkipToGuide(int index){
		// Same cleanup as ShowGuideOver, then jumps: GuideWhich becomes index, so step index + 1
		// shows next. Example: index 3 in a 10-step zone shows step 4; index 9 or more ends the
		// zone.
		if (currGuide == null) {
			return;
		}
		if (srcButton != null && srcButton.Count > 0) {
			foreach (Transform t in srcButton) {
				t.gameObject.SetActive (true);
				if (currGuide.SrcButtonTouch) {
					if (t.GetComponent<UIButton> () != null) {
						EventDelegate.Execute (t.GetComponent<UIButton> ().onClick);
					}
					if (t.GetComponent<MainButton> () != null) {
						t.GetComponent<MainButton>().OnClick ();
					}
				}
			}
			srcButton.Clear ();
		}
		//恢复游戏
		if(currGuide.TimeScale == 0){
			TimeManager.SetTimeScale(beforeTime);
		}
		//设置引导位置
		GuideWhich = index;
		if ( currZoneGuides.Count <= GuideWhich + 1)
		{
			//面对类似SkipToGuide(9);引导最后一条指令为GuideStreet中的按钮的情况
			//SkipToGuide时，最后一条为GuideStreet引导按钮为0，会BATTLE_COMPLETE结束
			if(currGuide.LevelEnd != -100){//-100为针对初始化SkipToGuide时，处理关卡结束
				BroadcastMsg.Instance.Broadcast (MSG_HUD.BATTLE_COMPLETE.ToString());
			}
			if(currGuide.LevelStart>=0 && GameRunningData.Instance.LevelId>0){
				BroadcastMsg.Instance.Broadcast(MSG_HUD.GUIDE_LEVELSTART_OVER.ToString(),BattleScene.Instance.hero.id);
			}
			BroadcastMsg.Instance.Broadcast <int> (MSG_HUD.GUIDE_OVER.ToString(),currGuide.ZoneId);
			currGuide = null;
			CloseGuide ();
		}else{
			ShowNextGuide();
		}
		
	}
	/// <summary>
	/// Target the arrow follows; set to the last copied button.
	/// </summary>
	Transform ArrowT;
	/// <summary>
	/// 复制相关节点按钮
	/// </summary>
	/// <param name="_srcButton">Source button.</param>
	private void CopyButtonGameObject(Transform _srcButton){
		_srcButton.gameObject.SetActive(true);
		srcButton.Add(_srcButton);
		Transform newButton = Instantiate(_srcButton) as Transform;
		CopyButton.AttachChild(newButton);
		newButton.position = _srcButton.position;
		newButton.rotation = _srcButton.rotation;
		newButton.localScale = _srcButton.localScale;
		newButton.name = _srcButton.name;
		var uibutton = newButton.gameObject.GetComponentInChildren<UIButton>();
		if(uibutton == null && !currGuide.TouchScreen){
			uibutton = NGUITools.AddMissingComponent<UIButton>(newButton.gameObject);
		}
		if(uibutton != null){
			List<EventDelegate> onClicks = uibutton.onClick;
			EventDelegate.Add(onClicks,new EventDelegate(this,"ShowGuideOver"));
		}
		ArrowT = newButton;
	}
	/// <summary>
	/// 触屏
	/// </summary>
	GuideTextTypewriterEffect currTypewriter;
	/// <summary>
	/// A tap first completes a typing dialog; later taps end the step only once both delays have
	/// passed and only if TouchScreen is set. Example: StartDelayTime 1 and TouchScreenDelayTime
	/// 0.5 ignore taps for 1.5 s of real time.
	/// </summary>
	public void OnClick(){
		if(currTypewriter != null && currTypewriter.isActive){
			currTypewriter.Finish();
			return;
		}
		if((UnityEngine.Time.realtimeSinceStartup - startTime ) < (currGuide.TouchScreenDelayTime + currGuide.StartDelayTime)){
			return;
		}
		if(currGuide.TouchScreen){
			ShowGuideOver();
		}
	}
	/// <summary>
	/// 场景引导中的角色
	/// 战斗引导中的角色
	/// </summary>
	/// <param name="guideCharacterData">Guide character data.</param>
	private void SpawnCharacter(GuideCharacterData guideCharacterData) {
		Transform characterT = null;
		Character character = null;
		//非英雄obj
		if(!guideCharacterData.IsHero) {
			ZombieData _zombieData = DataManager.Zombies.GetObject(guideCharacterData.CharacterId);
			GameObject _characterGo = PoolManager.Instance.BorrowResource(_zombieData.PrefabPath);
			character = _characterGo.GetComponent<Character>();
			if(character != null && character is Zombie) {
				character.id = _zombieData.Id;
				(character as Zombie).attackMode = ZombieAttackMode.Attacking;
				character.Init(PoolManager.Instance._resourcePool[_zombieData.PrefabPath]);
				character.Flipped = guideCharacterData.Flipped;
			}
			characterT = _characterGo.transform;
		} else {
			HeroData _characterData = DataManager.GetBaseHeroData(guideCharacterData.CharacterId);
			GameObject _characterGo = PoolManager.Instance.BorrowResource(_characterData.UIPrefabPath);
			character = _characterGo.GetComponent<Character>();
			#region guide改code#1----------------------------------------------
			bool isNeedWeapon = false;
			BattleWeapon _bw = null;
			if(guideCharacterData.CharacterWeaponId>0){
				_bw = new BattleWeapon() { WeaponId = guideCharacterData.CharacterWeaponId};
				isNeedWeapon = true;
			}
			// Only the first slot can be filled; null or zero-id entries are skipped, and
			// weaponIndex becomes the first filled slot or stays -1.
			BattleWeapon[] _weapons = new BattleWeapon[] { _bw, null,null};
			#endregion
			character.id = _characterData.Id;
			character.ignoreUpdate = true;
			character.Init(null);
			//guide改code#2----------------------------------------------
			if(character is Hero) {
				Hero _char = character as Hero;
				_char.weaponMount.DestroyAllChild();
				#region guide改code#2.2 英雄武器栏guidepve
				_char.weaponIndex = -1;
				_char.weapons = new BattleWeapon[3];
				int _weaponIndex = 0;
				for(int i = 0; i < _weapons.Length; i ++) {
					BattleWeapon _w = _weapons[i];
					if(_w == null) { continue; }
					if(_w.WeaponId == 0) { continue; }
					WeaponData _baseWeaponData = DataManager.GetBaseWeaponData(_w.WeaponId);
					_char.weapons[_weaponIndex] = new BattleWeapon() { WeaponId = _w.WeaponId, Ammo = _baseWeaponData.AmmoCapacity, AmmoBox = 1};
					if(_char.weaponIndex < 0) { _char.weaponIndex = _weaponIndex;}
					_weaponIndex ++;
				}
				if(isNeedWeapon) {
					//不创建子弹
					_char.UpdateWeapon(null,false);
				}
				#endregion
			}
			characterT = _characterGo.transform;
			character.Flipped = guideCharacterData.Flipped;
		}
		// For both kinds the life bar is hidden, the character placed at SpawnX, SpawnY and driven
		// by CharacterAnimGuide with the configured state and trigger.
		character.lifeBar.gameObject.SetActive(false);
		characterT.position = new Vector3(guideCharacterData.SpawnX, guideCharacterData.SpawnY);
		CharacterAnimGuide _characterAnimGuide = characterT.gameObject.AddMissingComponent<CharacterAnimGuide>();
		_characterAnimGuide.Init(character, guideCharacterData.State, guideCharacterData.StateTrigger);
	}
	/// <summary>
	/// Does nothing outside battle; each call also resets simulated input.
	/// </summary>
	private void SetBattleUI(bool show){
		if(BattleUIController.Instance != null){
				BattleUIController.Instance.heroUI.SetActive(show);
				BattleUIController.Instance.otherUI.SetActive(show);
				BattleUIController.Instance.ResetSiminput();
		}
	}
	
	/// <summary>
	/// Plays the top and bottom tweens only when the requested state differs from mBorderFlag;
	/// hiding plays tweens but leaves borderMask active.
	/// </summary>
	private void SetBorderMask(bool show){
		if(show && !mBorderFlag){
			borderMask.SetActive(show);
			bordermask_Top.Play(4);
			bordermask_Bottom.Play(4);
			mBorderFlag = true;
			return;
		}else if(!show && mBorderFlag){
			bordermask_Top.Play(5);
			bordermask_Bottom.Play(5);
			mBorderFlag = false;
			return;
		}
	}
	/// <summary>
	/// 场景中各种角色上下左右
	/// 战斗中各种角色上下左右
	/// gametime
	/// </summary>
	/// <param name="battleHeroState"></param>
	/// <param name="guideData"></param>
	/// <returns></returns>
	private IEnumerator BattleHero(int battleHeroState,GuideData guideData = null){
		// With state 0 the coroutine only yields one frame; the branches below match neither -1
		// nor 1.
		if(battleHeroState == 0){
			yield return null;
		}
		if(guideData == null){
			guideData = currGuide;
		}
		Character _hero = BattleScene.Instance.hero;
		List<Character> _partners = BattleScene.Instance.partner;
		//进入引导模式
		if(battleHeroState == -1){
			//速度慢的怪物攻击的时候需要等待一段时间再停止
			float timeYield = guideData.Id == 1 ? 0 : 0.5f * TimeManager.GetTimeScale();
			// Guide Id 1 waits no time; others wait 0.5 times the current time scale.
			yield return new WaitForSeconds(timeYield);
			// Guide components are added only while the list is empty; later -1 states keep the
			// existing ones.
			if(characterBattleGuides.Count == 0){
				if(_hero != null && !_hero.Dying && _hero.gameObject.activeSelf){
					CharacterBattleGuide battleGuide = _hero.gameObject.AddComponent<CharacterBattleGuide>();
					characterBattleGuides.Add(battleGuide);
					battleGuide.GuideMode_Enable(_hero);
				}
				foreach(Character partner in _partners){
					if(partner != null && !partner.Dying && partner.gameObject.activeSelf){
						CharacterBattleGuide battleGuide = _hero.gameObject.AddComponent<CharacterBattleGuide>();
						characterBattleGuides.Add(battleGuide);
						battleGuide.GuideMode_Enable(partner);
					}
				}
			}
			//隐藏战斗怪物
			BattleScene.Instance.enemiesRoot.gameObject.SetActive(false);
		}else if(battleHeroState == 1){//退出引导模式
			// After half a second every guide component is disabled, the list cleared and enemies
			// shown again.
			yield return new WaitForSeconds(0.5f);
			foreach(CharacterBattleGuide battleGuide in characterBattleGuides){
				battleGuide.GuideMode_Diable();
			}
			characterBattleGuides.Clear();
			//出现战斗怪物
			BattleScene.Instance.enemiesRoot.gameObject.SetActive(true);
		}
	}
	/// <summary>
	/// 摄像机引导start
	/// </summary>
	/// <param name="guideCameraId"></param>
	public void GuideCamera(int guideCameraId){
		//camera guide
		if(guideCameraId>0){
			//guidecamera init
			if(cameraGuide==null){
				// Only ids above 0 reach here; the component is added once and kept for later
				// steps.
				cameraGuide = CameraManager.Instance.gameObject.AddMissingComponent<CameraGuide>();
			}
			cameraGuide.Guide_Enable();
			//guide其它行为
			GuideCameraData _prauseData = DataManager.GuideCameraDatas.GetObject(guideCameraId);
			// Active rows confine following to the two-value CF_RangeX; any other length logs and
			// returns. Inactive rows return the camera to battle state.
			if(_prauseData.CF_Active){
				float[] _rangeXArr = Util.GetFloatArrayFromString (_prauseData.CF_RangeX, ',');
				if(_rangeXArr.Length!=2){
					Debug.LogError("The length of rangXArr is Wrong!GuideCameraData.id="+ _prauseData.Id);
					return;
				}
				Vector2 _rangeX = new Vector2(_rangeXArr[0],_rangeXArr[1]);
				cameraGuide.CameraFollow_InitGuide(_rangeX,_prauseData.CF_Now,_prauseData.AutoNextGuide);
			}else{
				cameraGuide.CameraFollow_ReturnBattleState(_prauseData.AutoNextGuide);
			}
			
		}
	}
	/// <summary>
	/// 引导提前结束，跳跃引导 -- 点击最后【一个按钮】时结束
	/// </summary>
	public void SkipGuide(){
		// Hides the button, broadcasts GUIDE_SKIP when steps remain, then moves GuideWhich past
		// steps with only prefab or empty items, stopping before the first that copies a real
		// button or has a BlackTransitions item. Example: from 3, with steps 4 and 5 prefab-only
		// and 6 copying a button, GuideWhich becomes 5 and step 6 shows.
		skipButton.SetActive (false);
		if(GuideWhich < currZoneGuides.Count - 1)
		{
			Broadcast.BroadcastMsg.Instance.Broadcast (MSG_HUD.GUIDE_SKIP.ToString());
		}
		for (int i = GuideWhich+1; i < currZoneGuides.Count; i++) {
			var _guide = currZoneGuides[i];
			//指定目录表与提示文字不进行跳跃处理，其他直接清除
			bool isCopy = false;
			bool isShowEffect = false;
			string[] copys = _guide.CopyButton.Split (new char[]{ ',' });
			foreach (var copy in copys) {
				if (!string.IsNullOrEmpty (copy) && !copy.StartsWith ("Prefab")) {
					isCopy = true;
				} else if (copy.Contains ("BlackTransitions")) {
					isShowEffect = true;
				}
			}
			if (isCopy || isShowEffect) {
				GuideWhich = i - 1;
				break;
			} else {
				GuideWhich = i;//清空引导
			}
		}
		//箭头指引#2 引导模式移除
		ShowGuideOver ();
		//character guide
		if(characterBattleGuides.Count!=0){
			// Releases guide-mode heroes, disables any street guide and returns the camera
			// follower to battle state.
			StartCoroutine(BattleHero(1,null));
		}
		////GuideStreet 移除
		if (guideStreetControler != null) {
			guideStreetControler.Guide_Disable ();
			guideStreetControler = null;
		}
		//camera guide
		CameraManager.Instance.CameraFollower.ReturnBattleState ();
	}
	/// <summary>
	/// 引导Break模式设置按钮mask
	/// </summary>
	public void GuideBreak_SetBtnMask(){
		// Per-zone lock setup for the first attack button and dao button; other zones leave locks
		// unchanged. Runs at the start of every Show and needs BattleUIController for these zones.
		if(currGuide.ZoneId==8){
			BattleUIController.Instance.attackButtons[0].SetLock(false);
			BattleUIController.Instance.daoButton.SetLock(true);
		}else if(currGuide.ZoneId==90){
			BattleUIController.Instance.attackButtons[0].SetLock(true);
			BattleUIController.Instance.daoButton.SetLock(false);
		}else if(currGuide.ZoneId==85){//冲刀
			BattleUIController.Instance.attackButtons[0].SetLock(false);
			BattleUIController.Instance.daoButton.SetLock(false);
		}
	}
}
