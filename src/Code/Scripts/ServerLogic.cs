/*
 * Wraps each game-server request. A public method asks GameServer.Instance for a reply, often
 * passing the ServerTime clock, and hands that reply to Send. Send queues a closure on one shared
 * ServerReplyDispatcher component. The dispatcher runs the closure in a later Update, which closes
 * the waiting mask and calls success or fail with the reply text.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ServerLogic
{
	private static ServerLogic _instance;

	public string serviceMailData = string.Empty;

	public string serviceBigWheelData = string.Empty;

	public string serviceActiveData = string.Empty;

	public string serviceUserData = string.Empty;

	public string serviceUpdateRankData = string.Empty;

	/// <summary>
	/// Created on the first Send and reused after that, so every reply waits in one queue and runs
	/// in the order it was sent.
	/// </summary>
	private ServerReplyDispatcher dispatcher;

	public static ServerLogic Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new ServerLogic();
			}
			return _instance;
		}
	}

	public void GetRndName(Action<string> success, Action<string> fail, bool showMask)
	{
		Send(GameServer.Instance.GetRndName(), success, fail, showMask);
	}

	public void Regist(string userName, string password, Action<string> success, Action<string> fail)
	{
		// Sends the user name with the current time and never shows the mask, like every method
		// here that has no showMask parameter.
		Send(GameServer.Instance.Regist(userName, ServerTime.Instance.GetTime()), success, fail, false);
	}

	public void GetMailLst(string uid, Action<string> success, Action<string> fail, bool showMask)
	{
		Send(GameServer.Instance.GetMailLst(uid), success, fail, showMask);
	}

	public void AcceptMailAward(string uid, string mailIds, Action<string> success, Action<string> fail)
	{
		Send(GameServer.Instance.AcceptMailAward(uid, mailIds), success, fail, false);
	}

	public void DeleteMail(string uid, string mailIds, Action<string> success, Action<string> fail)
	{
		Send(GameServer.Instance.DeleteMail(uid, mailIds), success, fail, false);
	}

	public void GetActivityCenterInfo(Action<string> success, Action<string> fail, bool showMask)
	{
		Send(GameServer.Instance.GetActivityCenterInfo(ServerTime.Instance.GetTime()), success, fail, showMask);
	}

	public void GetPKInfo(Action<string> success, Action<string> fail, bool showMask)
	{
		Send(GameServer.Instance.GetPKInfo(), success, fail, showMask);
	}

	public void PKLottery(string uid, TICKET_TYPE ticketType, int count, Action<string> success, Action<string> fail)
	{
		Send(GameServer.Instance.PKLottery(uid, ServerTime.Instance.GetTime()), success, fail, false);
	}

	public void UpdateRankInfo(RankBean bean, Action<string> success, Action<string> fail, bool showMask)
	{
		Send(GameServer.Instance.UpdateRankInfo(bean.UID, bean._name, bean._score, ServerTime.Instance.GetTime()), success, fail, showMask);
	}

	public void GetRankSeasonInfo(string uid, Action<string> success, Action<string> fail)
	{
		Send(GameServer.Instance.GetRankSeasonInfo(uid, ServerTime.Instance.GetTime()), success, fail, false);
	}

	public void GetRedeemCode(string code, Action<string> success, Action<string> fail)
	{
		// The account id comes from the saved UserAccount rather than from the caller.
		Send(GameServer.Instance.GetRedeemCode(UserAccount.Instance.UID, code), success, fail, false);
	}

	/// <summary>
	/// The request goes to the server now; its reply reaches success or fail from the main loop
	/// at the next frame, as a network reply would. showMask: show the waiting mask until then.
	/// </summary>
	private void Send(GameServer.Reply reply, Action<string> success, Action<string> fail, bool showMask)
	{
		// The mask opens only when asked for and when a HudManager exists; the queued reply still
		// broadcasts REQUEST_FINISH whenever showMask is set.
		if (showMask && HudManager.Instance != null)
		{
			HudManager.Instance.OpenHud(HudType.LoadingMask);
		}
		if (dispatcher == null)
		{
			// DontDestroyOnLoad keeps the dispatcher, and the replies queued on it, alive across
			// scene loads.
			GameObject go = new GameObject("ServerLogic");
			UnityEngine.Object.DontDestroyOnLoad(go);
			dispatcher = go.AddComponent<ServerReplyDispatcher>();
		}
		dispatcher.Add(delegate
		{
			if (showMask)
			{
				Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.REQUEST_FINISH.ToString());
			}
			// Ok picks the callback, and either one gets the reply text; a null callback drops the
			// reply.
			Action<string> callback = reply.Ok ? success : fail;
			if (callback != null)
			{
				callback(reply.Text);
			}
		});
	}
}

/// <summary>
/// Hands the replies to their callbacks in its Update, in the order the requests were sent: each
/// reply that has come in before this Update (never one that a callback's new request brings).
/// </summary>
public class ServerReplyDispatcher : MonoBehaviour
{
	private Queue<Action> replies = new Queue<Action>();

	public void Add(Action reply)
	{
		replies.Enqueue(reply);
	}

	private void Update()
	{
		// The count is read before the loop, so a callback that sends again queues behind it, and
		// a chain of requests cannot keep this Update from returning.
		int count = replies.Count;
		for (int i = 0; i < count; i++)
		{
			// If a callback throws, the replies after it stay queued and run in the next Update.
			replies.Dequeue()();
		}
	}
}
