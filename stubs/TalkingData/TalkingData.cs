// Stand-in for the TalkingData game analytics SDK (not the SDK): it accepts the calls the game makes and keeps nothing.
using System.Collections.Generic;
using UnityEngine;

public static class TalkingDataGA
{
    public static void OnStart(string appId, string channelId)
    {
    }

    public static void OnEnd()
    {
    }

    public static void OnEvent(string actionId, Dictionary<string, string> parameters)
    {
    }

    public static string GetDeviceId()
    {
        return SystemInfo.deviceUniqueIdentifier;
    }
}

public class TDGAAccount
{
    public static TDGAAccount SetAccount(string accountId)
    {
        return new TDGAAccount();
    }

    public void SetAccountType(AccountType type)
    {
    }
}

public static class TDGAMission
{
    public static void OnBegin(string missionId)
    {
    }

    public static void OnCompleted(string missionId)
    {
    }

    public static void OnFailed(string missionId, string cause)
    {
    }
}

public static class TDGAVirtualCurrency
{
    public static void OnChargeRequest(string orderId, string iapId, double currencyAmount, string currencyType, double virtualCurrencyAmount, string paymentType)
    {
    }

    public static void OnChargeSuccess(string orderId)
    {
    }
}
