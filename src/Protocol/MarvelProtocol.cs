// The scripts name MessageType and MessageRegistry without importing this namespace.
global using MarvelProtocol;
using System;
using System.Collections.Generic;

namespace MarvelProtocol
{
    /// <summary>
    /// Every message type of the lobby and game servers, whatever its module.
    /// </summary>
    public enum MessageType
    {
        LoginRequest,
        LoginResponse,
        ProfileUpdate,
        MissionEnded,
        GamerTagSetResponse,
        CreatePartyResponse,
        InviteResponse,
        Status,
        PartyInvite,
        AcceptInviteResponse,
        StartGameResponse,
        GameStarting,
        PartyDestroyed,
        ClearNotificationsResponse,
        MatchResult,
    }

    /// <summary>
    /// The envelope in which the servers' answers reach the client.
    /// </summary>
    public static class MessageRegistry
    {
        /// <summary>
        /// One message: the module that owns it, its type and its body.
        /// </summary>
        public class Message
        {
            public int module;
            public MessageType type;
            public object body;

            public Message(int module, MessageType type, object body)
            {
                this.module = module;
                this.type = type;
                this.body = body;
            }
        }
    }

    /// <summary>
    /// Module ids of the messages that belong to no feature module.
    /// </summary>
    public static class CoreConstants
    {
        public const int moduleId = 1;
    }

    /// <summary>
    /// Asks the lobby server to sign in the user whom the account service signed in.
    /// </summary>
    public class LoginRequest
    {
        public long UserId;
        public string AccessToken;
    }

    /// <summary>
    /// The lobby server's answer to a login: the player's profile, the game's data model and the
    /// server time in milliseconds.
    /// </summary>
    public class LoginResponse
    {
        public bool Success;
        public Profile.Profile Profile;
        public DataModel.Model Model;
        public long ServerTs;
    }
}
