// Stand-in for the TalkingData analytics SDK: logs what the game tells it; nothing is sent anywhere.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class TalkingDataGA
{
    public static void OnStart(string appId, string channelId) { Debug.Log("[TalkingData] OnStart " + appId + " " + channelId); }
    public static void OnEnd() { Debug.Log("[TalkingData] OnEnd"); }

    public static void OnEvent(string actionId, Dictionary<string, object> parameters)
    {
        Debug.Log("[TalkingData] OnEvent " + actionId + (parameters == null ? "" : " " + string.Join(",", parameters.Values)));
    }

    /// <summary>Made from this machine, as the SDK makes it from the device.</summary>
    public static string GetDeviceId()
    {
        string seed = Environment.MachineName + "/" + Environment.UserName;
        byte[] hash = System.Security.Cryptography.SHA1.HashData(System.Text.Encoding.UTF8.GetBytes(seed));
        return Convert.ToHexString(hash, 0, 8);
    }
}

public class TDGAAccount
{
    private readonly string _accountId;
    private TDGAAccount(string accountId) { _accountId = accountId; }

    public static TDGAAccount SetAccount(string accountId)
    {
        Debug.Log("[TalkingData] SetAccount " + accountId);
        return new TDGAAccount(accountId);
    }

    /// <summary>Takes the game's own AccountType enum.</summary>
    public void SetAccountType(Enum type) { Debug.Log("[TalkingData] SetAccountType " + _accountId + " " + type); }
    public void SetLevel(int level) { Debug.Log("[TalkingData] SetLevel " + _accountId + " " + level); }
}
