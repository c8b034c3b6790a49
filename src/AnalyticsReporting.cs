using UnityEngine;

/// <summary>
/// Reports the player's actions. There is no analytics service: each event is written to the log.
/// </summary>
public class AnalyticsReporting : Singleton<AnalyticsReporting>
{
    /// <summary>
    /// The screens whose opening is reported.
    /// </summary>
    public enum NavigationScenes
    {
        RewardsScene
    }

    public void GameInviteEvent(string missionId, long playerId)
    {
        Log.Debug("Analytics: game invite, mission {0}, player {1}", missionId, playerId);
    }

    public void GameAcceptEvent(string missionId, long leaderId, string result)
    {
        Log.Debug("Analytics: game accept, mission {0}, leader {1}, {2}", missionId, leaderId, result);
    }

    public void NavigationEvent(NavigationScenes scene)
    {
        Log.Debug("Analytics: navigation to {0}", scene);
    }

    public void SetBattleEnergyBoost(int choice)
    {
        Log.Debug("Analytics: battle energy boost {0}", choice);
    }

    public void ItemReceivedEvent(string eventName, string from, MarvelProtocol.Profile.Reward reward)
    {
        Log.Debug("Analytics: {0} from {1}, {2} {3} x{4}", eventName, from, reward.RewardType, reward.RewardId, reward.RewardValue);
    }
}
