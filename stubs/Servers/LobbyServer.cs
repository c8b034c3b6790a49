// Stand-in for the game's lobby server (a game's server; not rebuilt): answers each request of the
// signed-in player from the world it holds.
using System;
using MarvelProtocol;
using MarvelProtocol.Profile;

namespace Servers
{
    public partial class LobbyServer : Server
    {
        public readonly World world;
        public WorldPlayer player;

        private readonly long startTs = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        private readonly float startedAt = UnityEngine.Time.realtimeSinceStartup;

        /// <summary>The servers' time in ms: the wall clock when this server started plus the engine's time since.</summary>
        public long Now
        {
            get { return startTs + (long)((UnityEngine.Time.realtimeSinceStartup - startedAt) * 1000); }
        }

        public LobbyServer()
        {
            world = World.Load();
            Lobby = this;
        }

        private void Handle(LoginRequest login)
        {
            player = world.Player(login.UserId);
            Send(CoreConstants.moduleId, MessageType.LoginResponse, new LoginResponse
            {
                Success = player != null,
                Profile = player != null ? player.Profile : null,
                Model = world.DataModel,
                ServerTs = Now
            });
        }

        /// <summary>Sends the signed-in player's profile as it now stands.</summary>
        public void SendProfile()
        {
            Send(ProfileConstants.moduleId, MessageType.ProfileUpdate, new ProfileUpdate { Profile = player.Profile });
        }
    }
}
