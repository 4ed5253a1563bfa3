/*
 * Sets up the start menu. Awake fixes the time scale, a 30 fps target and no screen sleep, then
 * loads saved data. A negative CurrLevel wipes PlayerPrefs and drops the loaded instance. Awake
 * also loads battle tables and registers three prefabs in the pool's lists without duplicates.
 * Start runs the logo guide once on non-iOS devices, or else calls Init directly. The GUIDE_OVER
 * broadcast also reaches Init with a zone id. Invoke_StartGame sends a negative-progress player
 * straight to battle level 0, and everyone else to the level scene.
 */
using System;
using Broadcast;
using UnityEngine;

public class MainmenuUIControler : MonoBehaviour
{
	private bool canExit = true;

	private void Awake()
	{
		TimeManager.SetTimeScale(1f);
		Application.targetFrameRate = 30;
		// -1 is SleepTimeout.NeverSleep, so the screen stays on.
		Screen.sleepTimeout = -1;
		Environment.SetEnvironmentVariable("MONO_REFLECTION_SERIALIZER", "yes");
		GameRunningData.Load();
		if (GameRunningData.Instance.CurrLevel < 0)
		{
			clearData();
			GameRunningData.Instance = null;
		}
		DataManager.LoadCsvBattle();
		GameObject gameObject = Resources.Load<GameObject>("Prefab/Guide/Logo2");
		if (gameObject != null && !PoolManager.Instance.destroyPrefab.Contains(gameObject))
		{
			PoolManager.Instance.destroyPrefab.Add(gameObject);
		}
		GameObject gameObject2 = Resources.Load<GameObject>("Hud/PanelLoading");
		if (gameObject2 != null && !PoolManager.Instance.dontDestroyPrefab.Contains(gameObject2))
		{
			PoolManager.Instance.dontDestroyPrefab.Add(gameObject2);
		}
		GameObject gameObject3 = Resources.Load<GameObject>("Hud/PanelGuide");
		if (gameObject3 != null && !PoolManager.Instance.dontDestroyPrefab.Contains(gameObject3))
		{
			PoolManager.Instance.dontDestroyPrefab.Add(gameObject3);
		}
	}

	private void Start()
	{
		if (PGIAPManager.sharedInstance.MobileType != PGIAPManager.Mobile_Type.IOS && PGIAPManager.sharedInstance.ShowLogo)
		{
			// -1 is removed from the finished guides so the logo guide can run again.
			GameRunningData.Instance.FinishedGuideZoneID.Remove(-1);
			Util.OpenGuide(-1);
			PGIAPManager.sharedInstance.ShowLogo = false;
		}
		else
		{
			Init();
		}
	}

	/// <summary>
	/// The default -100 means a plain start, while -1 comes from the logo guide and also plays the
	/// logo movie.
	/// </summary>
	private void Init(int zoneID = -100)
	{
		if (zoneID == -1)
		{
			Debug.Log("logo.mp4");
			Handheld.PlayFullScreenMovie("logo.mp4", Color.black, FullScreenMovieControlMode.CancelOnInput);
		}
		AudioManager.Instance.PlayMusic(AudioManager.LogoBgMusicFilePath, 0f);
		RefreshUI();
	}

	private void OnEnable()
	{
		BroadcastMsg.Instance.AddListener(MSG_HUD.SPECIFICFUNTION_CONN_SUCCESS.ToString(), RefreshUI);
		BroadcastMsg.Instance.AddListener<int>(MSG_HUD.GUIDE_OVER.ToString(), Init);
	}

	private void OnDisable()
	{
		BroadcastMsg.Instance.ReleaseListener(MSG_HUD.SPECIFICFUNTION_CONN_SUCCESS.ToString(), RefreshUI);
		BroadcastMsg.Instance.ReleaseListener<int>(MSG_HUD.GUIDE_OVER.ToString(), Init);
	}

	private void RefreshUI()
	{
		CallJavaManager.Instance.SetPushSwitch((!SpecificFunction.Instance.getSpecificFunction(QYSpecificFunction.Push)) ? 0 : 1);
	}

	private void Update()
	{
		// The canExit latch calls Exit once per hold of Escape, and re-arms only after the key is
		// released.
		if (Input.GetKey(KeyCode.Escape))
		{
			if (canExit)
			{
				CallJavaManager.Instance.Exit();
			}
			canExit = false;
		}
		else
		{
			canExit = true;
		}
	}

	public void clearData()
	{
		PlayerPrefs.DeleteAll();
	}

	public void Invoke_StartGame()
	{
		CollectInfoManager.OrdinaryEvent("Defined_Login", true);
		GameRunningData.Instance.LastResult = true;
		GameRunningData.Instance.EffectiveUser = false;
		AudioManager.PlaySound(AudioManager.ClickFilePath, 0.1f, 1f);
		if (GameRunningData.Instance.CurrLevel < 0)
		{
			GameRunningData.Instance.LevelId = 0;
			CollectInfoManager.LevelStart(new string[1] { GameRunningData.Instance.LevelId.ToString() });
			Loading loading = HudManager.Instance.OpenHud(HudType.PanelLoading).BaseWin as Loading;
			loading.ApplicationLoadLevel(SceneName.Battle);
		}
		else
		{
			// In the other case, LevelId is set to -100 before the level scene loads.
			GameRunningData.Instance.LevelId = -100;
			Loading loading2 = HudManager.Instance.OpenHud(HudType.PanelLoading).BaseWin as Loading;
			loading2.ApplicationLoadLevel(SceneName.Level);
		}
	}

	private void OnApplicationPause(bool isPause)
	{
		// On resuming from pause, a camera refresh message is broadcast.
		if (!isPause)
		{
			BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_CAMERA.ToString());
		}
	}
}
