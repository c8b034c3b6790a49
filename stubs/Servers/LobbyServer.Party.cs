// Stand-in for the game's lobby server (a game's server; not rebuilt): the friends' parties. Only the
// signed-in player is a real client; the friends of the world file join at once when invited, and
// invite or leave when the host says. A started party's match comes from the game server.
using System.Collections.Generic;
using MarvelProtocol;
using MarvelProtocol.FriendsMatchmaking;

namespace Servers
{
    public partial class LobbyServer
    {
        private class Party
        {
            public string PlanetId;
            public long LeaderId;
            public bool InvitedMe;
            public readonly List<long> Members = new List<long>();
        }

        private const int MaxMembers = 4;
        private readonly List<Party> parties = new List<Party>();

        private long Me { get { return player.Profile.PlayerId; } }

        private Party LedBy(long leaderId)
        {
            return parties.Find(p => p.LeaderId == leaderId);
        }

        private void SendParty(MessageType type, object body)
        {
            Send(FriendsMatchmakingConstants.moduleId, type, body);
        }

        private Status StatusOf(Party party)
        {
            Status status = new Status { Success = party != null, Party = new List<FriendStatus>() };
            foreach (long id in party != null ? party.Members : new List<long>())
            {
                WorldPlayer member = world.Player(id);
                member.Details.PlayerId = id;
                member.Details.GamerTag = member.Profile.GamerTag;
                status.Party.Add(new FriendStatus { Player = member.Details, Status = FriendStatus.StatusEnum.Active });
            }
            return status;
        }

        private void Handle(CreateParty r)
        {
            bool success = LedBy(Me) == null;
            if (success)
                parties.Add(new Party { PlanetId = r.PlanetId, LeaderId = Me });
            SendParty(MessageType.CreatePartyResponse, new CreatePartyResponse { Success = success });
        }

        private void Handle(GetStatus r)
        {
            SendParty(MessageType.Status, StatusOf(LedBy(r.LeaderId)));
        }

        private void Handle(FriendsMatchmaking.Invite r)
        {
            Party party = LedBy(Me);
            bool success = party != null && party.Members.Count < MaxMembers && !party.Members.Contains(r.PlayerId);
            SendParty(MessageType.InviteResponse, new InviteResponse { Success = success });
            if (!success)
                return;
            foreach (long id in player.Friends)
            {
                if ((r.PlayerId == 0 || r.PlayerId == id) && world.Player(id).Online && !party.Members.Contains(id) && party.Members.Count < MaxMembers)
                    party.Members.Add(id);
            }
            SendParty(MessageType.Status, StatusOf(party));
        }

        /// <summary>Makes a friend lead a party for the planet and invite the signed-in player (the host's call).</summary>
        public void InviteFromFriend(long friendId, string planetId)
        {
            Party party = LedBy(friendId);
            if (party == null)
                parties.Add(party = new Party { LeaderId = friendId });
            party.PlanetId = planetId;
            party.InvitedMe = true;
            SendParty(MessageType.PartyInvite, new PartyInvite { LeaderId = friendId, PlanetId = planetId });
        }

        private void Handle(AcceptInvite r)
        {
            Party party = LedBy(r.LeaderId);
            bool success = party != null && party.InvitedMe && party.PlanetId == r.PlanetId && party.Members.Count < MaxMembers;
            if (success)
            {
                party.InvitedMe = false;
                party.Members.Add(Me);
            }
            SendParty(MessageType.AcceptInviteResponse, new AcceptInviteResponse { Success = success, Status = StatusOf(party) });
        }

        private void Handle(DeclineInvite r)
        {
            Party party = LedBy(r.LeaderId);
            if (party != null)
                party.InvitedMe = false;
        }

        private void Handle(LeaveParty r)
        {
            LeaveParty(Me, r.LeaderId);
        }

        /// <summary>
        /// Makes a player leave the leader's party (the host's call for a friend). A leader leaving
        /// destroys it and tells its members; a member leaving gives the leader the new status.
        /// </summary>
        public void LeaveParty(long playerId, long leaderId)
        {
            Party party = LedBy(leaderId);
            if (party == null)
                return;
            if (playerId == leaderId)
            {
                parties.Remove(party);
                if (party.Members.Contains(Me))
                    SendParty(MessageType.PartyDestroyed, new PartyDestroyed { LeaderId = leaderId });
            }
            else if (party.Members.Remove(playerId) && leaderId == Me)
                SendParty(MessageType.Status, StatusOf(party));
        }

        private void Handle(StartGame r)
        {
            Party party = LedBy(r.LeaderId);
            bool success = party != null && r.LeaderId == Me;
            SendParty(MessageType.StartGameResponse, new StartGameResponse { Success = success });
            if (!success)
                return;
            // The party becomes the match: its leader can lead a new party after it.
            parties.Remove(party);
            SendParty(MessageType.GameStarting, new GameStarting());
            Game.StartMatch(party.PlanetId);
        }
    }
}
