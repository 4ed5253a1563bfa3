// Stand-in for the PG billing and sign-in SDK (not the SDK): it never takes money, so a purchase answers unpaid a frame
// later; only a test's own AnswerPaidForTests makes it answer paid. Sign-in succeeds. Remote flags as an Android release.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PGIAPManager
{
    public enum Mobile_Type
    {
        NONE,
        IOS,
    }

    public static PGIAPManager sharedInstance = new PGIAPManager();

    public static event EventResultWithPayItem OnBillingStart;
    public static event EventResultWithPayItemResult OnBillingFinished;
    public static event EventResultForLogin loginCallBack;

    /// <summary>Stand-in only, for tests: purchases and restores answer paid while it is set. The game never sets it.</summary>
    public static bool AnswerPaidForTests;

    /// <summary>The fail code of a purchase answered unpaid.</summary>
    public const string NotPaidCode = "NOT_PAID";

    public Mobile_Type MobileType = Mobile_Type.NONE;
    public int ShowOpenGift = 1;
    public int SuperShowOpenGift = 1;
    public int GiftBoxClilider = 1;
    public int ActiveDeclaration = 1;
    public bool ShowLogo = true;

    // What this store has answered paid: what a restore hands back.
    private readonly List<BuyData> m_Paid = new List<BuyData>();

    private static Answerer s_Answerer;

    public void BuyItemTrigger(int buyId, EventResultWithPayItem success, EventResultWithPayItem fail)
    {
        BuyData data = DataManager.GetBuyDataByID(buyId);
        bool paid = AnswerPaidForTests;
        OnBillingStart?.Invoke(data);
        NextFrame(() =>
        {
            if (paid) m_Paid.Add(data);
            OnBillingFinished?.Invoke(data, paid, paid ? string.Empty : NotPaidCode);
            (paid ? success : fail)(data);
        });
    }

    public void Restore(EventResultWithPayItem success, EventResultWithPayItem fail)
    {
        BuyData[] restored = AnswerPaidForTests ? m_Paid.ToArray() : new BuyData[0];
        NextFrame(() =>
        {
            if (restored.Length == 0) fail(null);
            foreach (BuyData data in restored) success(data);
        });
    }

    public void Login()
    {
        NextFrame(() => loginCallBack?.Invoke(true));
    }


    // A store answers later: the answer runs on the next frame, from a behaviour kept across scene loads.
    private static void NextFrame(Action answer)
    {
        if (s_Answerer == null)
        {
            GameObject go = new GameObject("PGIAPManager");
            UnityEngine.Object.DontDestroyOnLoad(go);
            s_Answerer = go.AddComponent<Answerer>();
        }
        s_Answerer.StartCoroutine(AfterOneFrame(answer));
    }

    private static IEnumerator AfterOneFrame(Action answer)
    {
        yield return null;
        answer();
    }

    private sealed class Answerer : MonoBehaviour
    {
    }
}
