// Stand-in for the game server (a game's server; not rebuilt): takes the player's game messages and
// tells the player when the mission ends.
using MarvelProtocol;
using MarvelProtocol.Game;

namespace Servers
{
    public partial class GameServer : Server
    {
        public readonly LobbyServer lobby;

        public GameServer(LobbyServer lobby)
        {
            this.lobby = lobby;
            Game = this;
        }

        /// <summary>Ends the running mission (the host's call).</summary>
        public void EndMission(bool didWin)
        {
            Send(GameConstants.moduleId, MessageType.MissionEnded, new MissionEnded { DidWin = didWin });
        }
    }
}
