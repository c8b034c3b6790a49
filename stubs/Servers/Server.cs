// Stand-in for the game's servers (a game's server; not rebuilt): what the lobby server and the game
// server share. A server runs in process; a client connects with the function that takes its
// messages, and sends it requests as objects; each request goes to the server's Handle method for
// its type (sections add theirs in partial files).
using System.Collections.Generic;
using System.Reflection;
using MarvelProtocol;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace Servers
{
    public abstract class Server
    {
        private System.Action<MessageRegistry.Message> client;

        /// <summary>What crosses the wire: the data members, not the values computed from them.</summary>
        private static readonly JsonSerializerSettings Wire = new JsonSerializerSettings { ContractResolver = new DataOnly() };

        private class DataOnly : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(System.Type type)
            {
                return base.GetSerializableMembers(type).FindAll(m => !(m is PropertyInfo) || ((PropertyInfo)m).CanWrite);
            }
        }

        /// <summary>The running server of each kind, for the host to reach.</summary>
        public static LobbyServer Lobby { get; protected set; }
        public static GameServer Game { get; protected set; }

        public void Connect(System.Action<MessageRegistry.Message> deliver)
        {
            client = deliver;
        }

        public void Receive(object request)
        {
            MethodInfo handle = GetType().GetMethod("Handle", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic,
                null, new[] { request.GetType() }, null);
            if (handle == null)
                UnityEngine.Debug.LogWarning(GetType().Name + ": no handler for " + request.GetType().Name);
            else
                handle.Invoke(this, new[] { request });
        }

        /// <summary>Sends a message to the connected client: a copy of the body, as a network would give it.</summary>
        public void Send(int module, MessageType type, object body)
        {
            object copy = JsonConvert.DeserializeObject(JsonConvert.SerializeObject(body, Wire), body.GetType(), Wire);
            client(new MessageRegistry.Message(module, type, copy));
        }
    }
}
