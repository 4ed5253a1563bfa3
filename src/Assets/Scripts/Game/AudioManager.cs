/*
 * Central audio controller kept as one persistent object: a single looping AudioSource on it
 * carries background music, while short effects are played through NGUITools.PlaySound. Instance
 * builds the "Sound" object on first use, and Awake registers it and discards duplicates. Effect
 * clips are loaded from Resources into a shared static cache and rate-limited per path by their
 * last play time. Music clips are loaded straight onto the source and swapped either at once or
 * through a fade-out/fade-in coroutine. Music and effect volumes are stored in GameRunningData,
 * and a music volume of 0.5 or lower keeps the music paused.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
using System;
using System.Collections;

//
// 声音控制，所有关卡和大厅音乐集中在这里处理
//
public class AudioManager : MonoBehaviour
{
		public static AudioManager Instance {
				get {

						if (m_pIns == null) {
								// The AudioSource is added before the AudioManager so that it
								// already exists when Awake and later GetComponent<AudioSource>()
								// calls run. Adding the manager runs Awake, which sets m_pIns, so
								// later calls take the else branch.
								GameObject g = new GameObject ();
								g.name = "Sound";

								AudioSource source = g.AddComponent<AudioSource>();

								source.loop = true; 
								source.playOnAwake = false;

								source.bypassReverbZones = true;

								return g.AddComponent<AudioManager> ();
						} else {
								return m_pIns;
						}
				}
		}

		void Awake ()
		{
				// A second AudioManager, such as one placed in a loaded scene, destroys its whole
				// GameObject. This keeps a single persistent music source.
				if (m_pIns != null) {
						if (m_pIns != this) {
								Destroy (this.gameObject);
						}
						return;
				}

				m_pIns = this;

				DontDestroyOnLoad (this.gameObject);
		}

		void Start ()
        {		
			MuteFlag = false;
				if (CallJavaManager.Instance.isMusicOn () == 0) {
						UpdateMusicVolume (0);
						UpdateSoundVolum (0);
				} else if (CallJavaManager.Instance.isMusicOn () == 1) {	
						UpdateMusicVolume (1);
						UpdateSoundVolum (1);
				}
        		GetComponent<AudioSource>().volume = GameRunningData.Instance.musicVolume;

		}

		//
		// 设置音乐音量
		//
		public void UpdateMusicVolume (float _volume)
		{
				// The volume is stored before the AudioSource check, so the setting survives even
				// when no source is present.
				GameRunningData.Instance.musicVolume = _volume;
				
				if (null == GetComponent<AudioSource>()) {
						return;
				}
				
				// 0.5 acts as the on/off threshold. Above it the music is unpaused, and at or
				// below it the music is paused, while the source volume is still set to the given
				// value.
				if (_volume > 0.5f) {
						if (GetComponent<AudioSource>().GetComponent<AudioSource>() == null) {
								PlayMusic (LogoBgMusicFilePath);
						} else {
								PauseMusic (false);
						}
				} else {
						PauseMusic (true);
				}

				GetComponent<AudioSource>().volume = _volume;
		}

		//
		// 设置音效音量
		//
		public void UpdateSoundVolum (float _volume)
		{
				GameRunningData.Instance.soundVolume = _volume;
				// NGUITools.PlaySound scales by this global volume, so setting it to 0 silences
				// every effect played by PlaySound.
				NGUITools.soundVolume = _volume;
		}

		//
		// 预加载声音
		//
		static public void InitSound (string filePath)
		{
				AudioClip aug = null;
				bool isFind = AudioClipPool.TryGetValue (filePath, out aug);
				// A missing resource is logged and not cached, so the load is tried again on each
				// later call.
				if (!isFind) {
						Util.ShowTime ();
						aug = Resources.Load (filePath) as AudioClip;
						Util.ShowTime ("InitSound:" + filePath);
						if (aug == null) {
								Debug.LogError ("PlaySound " + filePath + " is not exist!");
								return;
						}
						AudioClipPool.Add (filePath, aug);
				}
		}

		//
		// 延迟播放声音
		//
		public void PlaySoundDealyTime (string filePath, float dealyTime, float Interval = 0.1f)
		{
				// WaitForSeconds counts scaled time and would never finish while the game is
				// paused. At time scale 0 the sound plays at once, with an interval of 0 so it is
				// never rate-limited.
				if (TimeManager.GetTimeScale () == 0) {
						PlaySound (filePath, 0f);
				} else {
						StartCoroutine (PlaySoundForDealyTime (filePath, dealyTime, Interval));
				}

		}

		private IEnumerator PlaySoundForDealyTime (string filePath, float dealyTime, float Interval)
		{
				yield return new WaitForSeconds (dealyTime);
				PlaySound (filePath, Interval);
		}

		//
		// 播放声音
		//
		static public void PlaySound (string filePath, float Interval = 0.1f, float acVolume = 1)
		{
				// Only effects check MuteFlag. Music is controlled through the music volume
				// instead.
				if (MuteFlag) {
						return;
				}
  
				if (string.IsNullOrEmpty (filePath)) {
						return;
				}
                
				AudioClip aug = null;

				bool isFind = AudioClipPool.TryGetValue (filePath, out aug);
				// A clip that is loaded for the first time here is played without the interval
				// check. A clip cached by InitSound but never played has no timestamp yet, so it
				// also plays.
				if (!isFind) {
						Util.ShowTime ();
						aug = Resources.Load (filePath) as AudioClip;
						Util.ShowTime ("PlaySound:" + filePath);
						if (aug == null) {
								Debug.LogError ("PlaySound " + filePath + " is not exist!");
								return;
						}
						AudioClipPool.Add (filePath, aug);
				} else {
						if (LastSoundPlayTime.ContainsKey (filePath)) {
								// Example: with Interval 0.1, a last play at 5.00 and a call at
								// 5.05, the call returns because 0.1 > 0.05. The timestamp is left
								// unchanged, so a call at 5.11 plays. Time.time stops while the
								// time scale is 0, so the check is skipped then to allow repeats.
								if (TimeManager.GetTimeScale () != 0 && Interval > Time.time - LastSoundPlayTime [filePath]) {
										return;
								}
                               
								// The entry is removed and then re-added at the current time,
								// which avoids a duplicate-key Add.
								LastSoundPlayTime.Remove (filePath);
						}
				}

				LastSoundPlayTime.Add (filePath, Time.time);

				NGUITools.PlaySound (aug, acVolume);
		}

		//
		// 暂停和启动背景音乐播放
		//
		public void PauseMusic (bool pause)
		{
				AudioSource aus = GetComponent<AudioSource>();
				
				if (pause) {
						// The isPlaying checks keep pause and resume idempotent when they are
						// called repeatedly.
						if (aus.isPlaying) {
								aus.Pause ();
						}
				} else {
						if (!aus.isPlaying) {
								aus.Play ();
						}
				}
		}

		//
		// 设置背景音乐
		//
		public string currMusicPath = string.Empty;

		private void setAudio (string filePath)
		{

				// The clip is only reloaded when the path changes. currMusicPath is updated
				// whether or not the load returned a clip.
				if (!currMusicPath.Equals (filePath)) {
						Util.ShowTime ();
            AudioClip aug = Resources.Load(filePath) as AudioClip;
						GetComponent<AudioSource>().clip = aug;
						Util.ShowTime ("PlaySound:" + filePath);
				}

				currMusicPath = filePath;
		}

		public void PlayMusic (string filePath, float musicFadeOutTime = 0f)
		{
				// Below 0.5 the clip is assigned without playing, so a later UpdateMusicVolume
				// above 0.5 resumes the selected track.
				if (GameRunningData.Instance.musicVolume < 0.5f) {
						setAudio (filePath);
						return;
				}

				// Fade times under 0.1 swap the clip at once and force the volume to 1, not to the
				// stored musicVolume.
				if (musicFadeOutTime < 0.1f) {
						setAudio (filePath);
						GetComponent<AudioSource>().volume = 1f;
						if (!GetComponent<AudioSource>().isPlaying) {
								GetComponent<AudioSource>().Play ();
						}
				} else {
						// A track that is playing fades to 0 over musicFadeOutTime, and only then
						// is the new clip loaded and faded in over the same time. With a value of
						// 1, the switch takes about 2 seconds in total.
						if (GetComponent<AudioSource>().isPlaying) {
								StartCoroutine (FadeAudio (0f, musicFadeOutTime, () => {
										PlayMusicClip (filePath, musicFadeOutTime);
								}));
						} else {
								PlayMusicClip (filePath, musicFadeOutTime);
						}
				}
		}

		private void PlayMusicClip (string filePath, float musicFadeOutTime)
		{
				setAudio (filePath);
				GetComponent<AudioSource>().volume = 0f;
				GetComponent<AudioSource>().Play ();
				StartCoroutine (FadeAudio (1f, musicFadeOutTime));
		}

		private IEnumerator FadeAudio (float volumeTo, float time, Action callback = null)
		{
				// The rate comes from the current volume. Example: going from 0.8 to 0 over 2 s
				// gives -0.4 per second.
				float speed = (volumeTo - GetComponent<AudioSource>().volume) / time;
				// The loop stops early when the time scale is 0. The volume then snaps to the
				// target and the callback still runs, so a fade finishes at once during a pause.
				while (time > 0 && TimeManager.GetTimeScale () != 0) {
						GetComponent<AudioSource>().volume += speed * Time.deltaTime;
						yield return new WaitForFixedUpdate ();
						time -= Time.deltaTime;
				}
				
				GetComponent<AudioSource>().volume = volumeTo;
				if (callback != null) {
						callback ();
				}
		}


		//
		// 声音列表
		//
		public static bool MuteFlag = false;
		public static string BackFilePath = "Sounds/UINew/Back"; //返回界面声音
		public static string TextFilePath = "Sounds/Guide/Text";
		public static string StarFilePath = "Sounds/UI/Common/star";
		public static string Switch1FilePath = "Sounds/UINew/Switch1";
		public static string Switch2FilePath = "Sounds/UINew/Switch2";
		public static string SelectFilePath = "Sounds/UINew/Switch1";
		public static string GainGemsFilePath = "Sounds/UINew/GainGems";
		public static string ClickFilePath = "Sounds/UINew/Click";
		public static string PowerAddFilePath = "Sounds/PowerAdd";
		public static string GainGoldFilePath = "Sounds/UINew/GainGold";
		public static string SpendGoldFilePath = "Sounds/SpendGold";
		public static string SpendGemFilePath = "Sounds/UI/Shop/GainGems";
		public static string StarUpFilePath = "Sounds/UINew/StarUp";
		public static string OpenFilePath = "Sounds/UINew/Open";
		public static string LevelUpFilePath = "Sounds/UINew/LevelUp";
		public static string ChangeWeaponFilePath = "Sounds/UINew/ChangeWeapon";
		public static string CharacterOffFilePath = "Sounds/UINew/CharacterOff";
		public static string CharacterOnFilePath = "Sounds/UINew/CharacterOn";
		public static string WheelScrollPath = "Sounds/UI/Common/Big_Wheel";
		public static string WeaponSwitchFilePath = "Sounds/WeaponSwitch"; //切换枪战的声音
		public static string EvoultionSuccessFilePath = "Sounds/UINEW/EvoultionSuccess";
		public static string CloseDoorFilePath = "Sounds/CloseDoor";
		public static string PlayFilePath = "Sounds/04_ZBro_SkillA";
		public static string GoldAddFilePath = "Sounds/GoldAdd";
		public static string ResurrectionFilePath = "Sounds/Resurrection";
		public static string warningFilePath = "Sounds/warning";
		public static string healFilePath = "Sounds/heal";
		public static string boomFilePath = "Sounds/boom";
		public static string BossNotBreakHitFilePath = "Sounds/Zombies/Hurt/EnemyShield"; //boss无法破防 的声音

		public static string NBombFilePath = "Sounds/NBomb";
		public static string NBombWaringFilePath = "Sounds/Waring";
		public static string GoFilePath = "Sounds/Go";

		public static string BossFilePath = "Music/Boss";
		public static string ExtraRewardFilePath = "Music/Battle1"; //进入额外奖励关卡的背景音乐
		/// <summary>
		/// Three tracks are listed twice, giving six entries.
		/// </summary>
		public static string[] BattleBgMusicFilePath = new string[]{
				"Music/Battle1",
				"Music/Battle2",
				"Music/Battle3",
				"Music/Battle1",
				"Music/Battle2",
				"Music/Battle3"}; //战斗场景，无尽模式循环的背景音乐

		public static string EndlessBossFilePath = "Music/ENDLESS_BOSS_BGM"; //生化危机的背景音乐

		public static string[] EndlessBgMusicFilePath = new string[]{
				"Music/ENDLESS_NOMALE_BGM"};

		public static string EndlessQuestFilePath = "Sounds/UINew/EndlessQuest";     //任务可领取的音效
		public static string MenuBgMusicFilePath = "Music/Map"; //菜单背景音乐

		public static string LogoBgMusicFilePath = "Music/Logo";

		public static string GameLoseFilePath = "Sounds/GameLose";
		public static string GameWinFilePath = "Sounds/GameWin";
		public static string GainGoodFilePath = "Sounds/UI/Shop/GainGood";
		public static string FireFilePath = "Sounds/Fire";

		public static string Big_BoomFilePath = "Sounds/Mech/big_boom";

		public static string changeWeaponAmmoSound = "Sounds/WeaponReload"; //换弹音效

		public static string BreakSound = "Sounds/Break"; //破防音效

		public static string Hit_BeiKe = "Sounds/Zombies/Hurt/Hit_BeiKe"; //抵挡

		public static string Hit_Kezhi = "Sounds/Zombies/Hurt/Hit_Kezhi"; //克制

		public static string HeroRoll = "Sounds/Heros/wind"; //风声
		public static string Breaking_NormalexplodeSoundFilePath = "Sounds/AnimationSound/Breaking_Normalexplode"; //爆炸开始

		//
		// 声音缓存及上一次播放时间
		//
		public static Dictionary<string,AudioClip> AudioClipPool = new Dictionary<string,AudioClip> ();
		/// <summary>
		/// Keyed by clip path. The value is the scaled Time.time of the last play, used by the
		/// interval check in PlaySound.
		/// </summary>
		private static Dictionary<string,float> LastSoundPlayTime = new Dictionary<string, float> ();

		private static AudioManager m_pIns = null;
	
}
