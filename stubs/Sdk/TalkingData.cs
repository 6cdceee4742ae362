// Stand-in for the TalkingData analytics SDK (TDGAMission, TDGAAccount, TalkingDataGA; global namespace),
// written from the game's calls. Nothing is sent: each call prints one line.
using UnityEngine;

public static class TDGAMission
{
    public static void OnCompleted(string missionId)
    {
        Debug.Log("TalkingData mission completed: " + missionId);
    }

    public static void OnFailed(string missionId, string cause)
    {
        Debug.Log("TalkingData mission failed: " + missionId + " (" + cause + ")");
    }
}

public class TDGAAccount
{
    string accountId;

    public static TDGAAccount SetAccount(string accountId)
    {
        Debug.Log("TalkingData account: " + accountId);
        return new TDGAAccount { accountId = accountId };
    }

    public void SetLevel(int level)
    {
        Debug.Log("TalkingData account " + accountId + " level: " + level);
    }
}

public static class TalkingDataGA
{
    public static void OnEvent(string actionId, System.Collections.Generic.Dictionary<string, object> parameters)
    {
        Debug.Log("TalkingData event: " + actionId);
    }
}
