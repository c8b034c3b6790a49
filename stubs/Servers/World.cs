// Stand-in for the game's lobby server (not rebuilt): the state it starts from, read from the JSON
// world file named by the environment variable LOBBY_WORLD, or world.json beside the assembly
// (stubs/Servers/world.json).
using System;
using System.Collections.Generic;
using System.IO;
using MarvelProtocol.DataModel;
using MarvelProtocol.Profile;
using Newtonsoft.Json;

namespace Servers
{
    public class World
    {
        public Model DataModel;
        public List<WorldPlayer> Players = new List<WorldPlayer>();

        public static World Load()
        {
            string path = Environment.GetEnvironmentVariable("LOBBY_WORLD");
            if (string.IsNullOrEmpty(path))
                path = Path.Combine(AppContext.BaseDirectory, "world.json");
            return JsonConvert.DeserializeObject<World>(File.ReadAllText(path));
        }

        public WorldPlayer Player(long playerId)
        {
            return Players.Find(p => p.Profile.PlayerId == playerId);
        }
    }

    /// <summary>A player the lobby server knows: the profile, whether online, and the friends' ids.</summary>
    public class WorldPlayer
    {
        public Profile Profile;
        public bool Online;
        public List<long> Friends = new List<long>();
        public PlayerDetails Details = new PlayerDetails();
    }
}
