// Stand-in for the game's lobby server (a game's server; not rebuilt): the rewards inbox.
using MarvelProtocol;
using MarvelProtocol.DataModel;
using MarvelProtocol.Profile;

namespace Servers
{
    public partial class LobbyServer
    {
        /// <summary>
        /// Clears the signed-in player's notifications of these ids, credits their rewards other than
        /// suits to the balances, sends the new profile and answers success.
        /// </summary>
        private void Handle(ClearNotificationsRequest request)
        {
            Profile profile = player.Profile;
            foreach (string id in request.Ids)
            {
                Notification notification;
                if (!profile.Notifications.TryGetValue(id, out notification))
                    continue;
                profile.Notifications.Remove(id);
                Reward reward = notification.Reward;
                if (reward.RewardType != RewardType.Suit)
                    profile.Currencies[reward.RewardId] = profile.GetCurrency((CurrencyId)reward.RewardId) + reward.RewardValue;
            }
            SendProfile();
            Send(ProfileConstants.moduleId, MessageType.ClearNotificationsResponse, new ClearNotificationsResponse { Success = true });
        }
    }
}
