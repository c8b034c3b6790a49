// Stand-in for the game server (a game's server; not rebuilt): the match of a party whose game
// started, and the players' boost requests.
using System.Collections.Generic;
using MarvelProtocol;
using MarvelProtocol.DataModel;
using MarvelProtocol.Game;
using MarvelProtocol.Matchmaking;

namespace Servers
{
    public partial class GameServer
    {
        /// <summary>The boost requests the player sent, in order.</summary>
        public readonly List<PlayerBoostRequest> Boosts = new List<PlayerBoostRequest>();

        /// <summary>
        /// Sends the match of a started party: the first mission of its planet, the player's
        /// mastery as reward bracket, and the warmup end (the setting warmupSeconds, 30 unless set).
        /// </summary>
        public void StartMatch(string planetId)
        {
            Model model = lobby.world.DataModel;
            foreach (KeyValuePair<string, Mission> mission in model.Missions)
            {
                if (mission.Value.PlanetId != planetId)
                    continue;
                Send(GameConstants.moduleId, MessageType.MatchResult, new MatchResult
                {
                    MissionId = mission.Key,
                    Stars = mission.Value.Stars,
                    BucketLevel = lobby.player.Profile.MissionMasteryLevel,
                    WarmupEndTs = lobby.Now + 1000L * model.GetIntSetting(Model.Setting.warmupSeconds, 30)
                });
                return;
            }
            UnityEngine.Debug.LogWarning("GameServer: no mission on planet " + planetId);
        }

        private void Handle(PlayerBoostRequest request)
        {
            Boosts.Add(request);
            UnityEngine.Debug.Log("GameServer: boost " + request.Choice);
        }
    }
}
