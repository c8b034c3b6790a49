using System.Collections.Generic;
using MarvelProtocol.Profile;

namespace MarvelProtocol.FriendsMatchmaking
{
    /// <summary>
    /// Module id of the party match-making messages.
    /// </summary>
    public static class FriendsMatchmakingConstants
    {
        public const int moduleId = 3;
    }

    /// <summary>
    /// A party member as the lobby server reports it.
    /// </summary>
    public class FriendStatus
    {
        public enum StatusEnum
        {
            Active
        }

        public PlayerDetails Player;
        public StatusEnum Status;
    }

    /// <summary>
    /// A request about the party that a leader leads for a planet.
    /// </summary>
    public abstract class PartyRequest
    {
        public string PlanetId;
        public long LeaderId;

        protected PartyRequest(string planetId, long leaderId)
        {
            PlanetId = planetId;
            LeaderId = leaderId;
        }
    }

    /// <summary>
    /// Asks to create a party, led by the sender, for a planet.
    /// </summary>
    public class CreateParty : PartyRequest
    {
        public CreateParty(string planetId) : base(planetId, 0) { }
    }

    /// <summary>
    /// Whether the party was created.
    /// </summary>
    public class CreatePartyResponse
    {
        public bool Success;
    }

    /// <summary>
    /// Asks for the party's members; answered by a Status.
    /// </summary>
    public class GetStatus : PartyRequest
    {
        public GetStatus(string planetId, long leaderId) : base(planetId, leaderId) { }
    }

    /// <summary>
    /// The party's members.
    /// </summary>
    public class Status
    {
        public bool Success;
        public List<FriendStatus> Party;
    }

    /// <summary>
    /// Leaves the party; a leader leaving destroys it.
    /// </summary>
    public class LeaveParty : PartyRequest
    {
        public LeaveParty(string planetId, long leaderId) : base(planetId, leaderId) { }
    }

    /// <summary>
    /// Holds the invite request, which the client names FriendsMatchmaking.Invite.
    /// </summary>
    public static class FriendsMatchmaking
    {
        /// <summary>
        /// Invites a friend to the leader's party; PlayerId 0 invites every online friend.
        /// </summary>
        public class Invite
        {
            public string PlanetId;
            public long LeaderId;
            public long PlayerId;
        }
    }

    /// <summary>
    /// Whether the invite was taken.
    /// </summary>
    public class InviteResponse
    {
        public bool Success;
    }

    /// <summary>
    /// Sent to a player whom a leader invited.
    /// </summary>
    public class PartyInvite
    {
        public long LeaderId;
        public string PlanetId;
    }

    /// <summary>
    /// Accepts a leader's invite.
    /// </summary>
    public class AcceptInvite : PartyRequest
    {
        public AcceptInvite(string planetId, long leaderId) : base(planetId, leaderId) { }
    }

    /// <summary>
    /// Whether the player joined, and the party then.
    /// </summary>
    public class AcceptInviteResponse
    {
        public bool Success;
        public Status Status;
    }

    /// <summary>
    /// Declines a leader's invite.
    /// </summary>
    public class DeclineInvite : PartyRequest
    {
        public DeclineInvite(string planetId, long leaderId) : base(planetId, leaderId) { }
    }

    /// <summary>
    /// The leader asks to start the party's game.
    /// </summary>
    public class StartGame : PartyRequest
    {
        public StartGame(string planetId, long leaderId) : base(planetId, leaderId) { }
    }

    /// <summary>
    /// Whether the game starts.
    /// </summary>
    public class StartGameResponse
    {
        public bool Success;
    }

    /// <summary>
    /// Tells every member that the party's game is starting.
    /// </summary>
    public class GameStarting
    {
    }

    /// <summary>
    /// Tells the members that the leader destroyed the party.
    /// </summary>
    public class PartyDestroyed
    {
        public long LeaderId;
    }
}
