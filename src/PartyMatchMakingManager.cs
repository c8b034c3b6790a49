using System.Collections.Generic;
using System.Collections.ObjectModel;

using MarvelProtocol;
using MarvelProtocol.DataModel;
using MarvelProtocol.FriendsMatchmaking;
using MarvelProtocol.Profile;

using UnityEngine;

/// <summary>
/// This class manages matchmaking for a group of players, a "party", where one
/// player is the party "leader" and all other players are "members".
/// </summary>
public class PartyMatchMakingManager : MonoBehaviour
{

    /// <summary>
    /// Some details about a party invite sent by another player.
    /// </summary>
    public struct PartyInviteInfo
    {
        public long leaderId;
        public string missionId;
        public float arrivalTime;
    }

    /// <summary>
    /// The maximum number of players allowed in a party.
    /// </summary>
    public readonly int MaxMemberCount = 4;

    [Tooltip("How many seconds to wait before considering a party invite expired.")]
    public float partyInviteTimeout = 30f;

    // Called when a party invite was sent successfully.
    private System.Action _onSuccess;

    // Called when a party invite was NOT sent successfully.
    private System.Action _onFail;

    // Used to block network messages when the user is sending a party invite.
    private int _blockerId;

    // Identifies the mission that local player and any friends will play, if they are in a party together.
    private string _missionId = string.Empty;

    // Lists all the players in the local player's party.
    // Not intended for use from outside this class;
    // public consumers should use "members" property.
    private readonly List<PlayerDetails> _members = new List<PlayerDetails>();

    // Whether this local player clicked "PLAY" to start a mission, and the server has sent
    // a game start message for that mission.
    private bool _didGameStart = false;

    // Prevents sending multiple invite requests in a row. Also allows us
    // to update the player friends list accordingly, after the server responds to invite request
    private FriendsManager.ServerRequestStatus _inviteRequestStatus;

    // Keeps track of the pending party invites this local player has received.
    private List<PartyInviteInfo> _partyInvites = new List<PartyInviteInfo>();

    // Singleton.
    public static PartyMatchMakingManager Instance { get; private set; }

    // Returns "true" when the local player has clicked "PLAY" and the server agreed to start the game.
    public bool didGameStart { get { return _didGameStart; } }

    [HideInInspector]
    public string missionId { get { return _missionId; } private set { _missionId = value; } }

    [HideInInspector]
    public long leaderId
    {
        get;
        private set;
    }

    /// <summary>
    /// Fired when the membership in the local player's Friend's Party changes
    /// </summary>
    public event PartyMembershipChangedDelegate PartyMembershipChanged = (ReadOnlyCollection<PlayerDetails> a) => { };

    /// <summary>
    /// Fired when the local player has received a FriendsMatchmaking.PartyInvite.
    /// </summary>
    public event ReceivedPartyInviteDelegate ReceivedPartyInvite = (PartyInviteInfo a) => { };

    /// <summary>
    /// Fired when the local player has accepted a FriendsMatchmaking_PartyInvite.
    /// </summary>
    public event AcceptedPartyInviteDelegate AcceptedPartyInvite = (long a) => { };

    /// <summary>
    /// Fired when the local player has attempted to accept a FriendsMatchmaking_PartyInvite,
    /// but the request failed for some reason.
    /// </summary>
    public event System.Action AcceptPartyInviteFailed = () => { };

    /// <summary>
    /// Fired when the local player has declined a FriendsMatchmaking.PartyInvite.
    /// </summary>
    public event DeclinedPartyInviteDelegate DeclinedPartyInvite = (long a) => { };

    /// <summary>
    /// Fired when another player has joined the local player's Friends Matchmaking Party.
    /// </summary>
    public event MemberJoinedDelegate MemberJoined = (PlayerDetails a) => { };

    /// <summary>
    /// Fired when another player has left or been removed from the local player's Friends Matchmaking Party.
    /// </summary>
    public event MemberLeftDelegate MemberLeft = (PlayerDetails a) => { };

    /// <summary>
    /// Fired when the game starts for the current matchmaking party.
    /// NOTE: this is identical in functionality to GameResponseProcessor.PartyInitializing,
    /// but allows us to handle this message earlier -- and may be removed in favor of using
    /// GameResponseProcessor.PartyInitializing.
    /// </summary>
    public event PartyMatchStartingDelegate PartyMatchStarting = () => { };

    /// <summary>
    /// Fired when the local player leaves the party, or the party is disbanded by the leader.
    /// </summary>
    public event PartyDisbandedDelegate PartyDisbanded = (long a, bool b) => { };

    public delegate void PartyMembershipChangedDelegate(ReadOnlyCollection<PlayerDetails> members);

    public delegate void ReceivedPartyInviteDelegate(PartyInviteInfo invite);

    public delegate void AcceptedPartyInviteDelegate(long leaderId);

    public delegate void DeclinedPartyInviteDelegate(long leaderId);

    public delegate void MemberJoinedDelegate(PlayerDetails player);

    public delegate void MemberLeftDelegate(PlayerDetails player);

    public delegate void PartyMatchStartingDelegate();

    public delegate void PartyDisbandedDelegate(long leaderId, bool wasDisbandedByLeader);

    // Set initial variables, check for obvious errors
    private void Awake()
    {
        // Only the first instance becomes Instance. A later one logs an error and keeps running,
        // but it is never reachable through Instance.
        if (Instance != null)
        {
            Log.Error("Too many {0} instances: {1} failed.", typeof(PartyMatchMakingManager).Name, this.name);
            return;
        }
        Instance = this;
    }

    // Add listeners, callbacks
    private void Start()
    {
        // Handlers are registered only after startup completes, because the session's lobby and
        // game response processors are reached through SessionManager.
        Singleton<StartupManager>.Instance.Callback(() =>
        {
            LobbyResponseProcessor lrp = Singleton<SessionManager>.Instance.lobbyResponseProcessor;
            lrp.AddHandler(FriendsMatchmakingConstants.moduleId, MessageType.CreatePartyResponse, HandleCreateParty);
            lrp.AddHandler(FriendsMatchmakingConstants.moduleId, MessageType.InviteResponse, HandlePartyInviteReponse);
            lrp.AddHandler(FriendsMatchmakingConstants.moduleId, MessageType.Status, HandlePartyStatus);
            lrp.AddHandler(FriendsMatchmakingConstants.moduleId, MessageType.PartyInvite, HandleIncomingPartyInvite);
            lrp.AddHandler(FriendsMatchmakingConstants.moduleId, MessageType.AcceptInviteResponse, HandlePartyInviteAccepted);
            lrp.AddHandler(FriendsMatchmakingConstants.moduleId, MessageType.StartGameResponse, HandleStartGame);
            lrp.AddHandler(FriendsMatchmakingConstants.moduleId, MessageType.GameStarting, HandleGameStarting);
            lrp.AddHandler(FriendsMatchmakingConstants.moduleId, MessageType.PartyDestroyed, HandlePartyDestroyed);

            Singleton<SessionManager>.Instance.gameResponseProcessor.MissionEnded += HandleMissionEnded;
        });
    }

    // Remove listeners
    private void OnDestroy()
    {
        // The processors may already be gone during shutdown, so each one is null-checked before
        // its handlers are removed.
        LobbyResponseProcessor lrp = Singleton<SessionManager>.Instance.lobbyResponseProcessor;
        if (lrp != null)
        {
            lrp.RemoveHandler(FriendsMatchmakingConstants.moduleId, MessageType.CreatePartyResponse, HandleCreateParty);
            lrp.RemoveHandler(FriendsMatchmakingConstants.moduleId, MessageType.InviteResponse, HandlePartyInviteReponse);
            lrp.RemoveHandler(FriendsMatchmakingConstants.moduleId, MessageType.Status, HandlePartyStatus);
            lrp.RemoveHandler(FriendsMatchmakingConstants.moduleId, MessageType.PartyInvite, HandleIncomingPartyInvite);
            lrp.RemoveHandler(FriendsMatchmakingConstants.moduleId, MessageType.AcceptInviteResponse, HandlePartyInviteAccepted);
            lrp.RemoveHandler(FriendsMatchmakingConstants.moduleId, MessageType.StartGameResponse, HandleStartGame);
            lrp.RemoveHandler(FriendsMatchmakingConstants.moduleId, MessageType.GameStarting, HandleGameStarting);
            lrp.RemoveHandler(FriendsMatchmakingConstants.moduleId, MessageType.PartyDestroyed, HandlePartyDestroyed);
        }
        GameResponseProcessor grp = Singleton<SessionManager>.Instance.gameResponseProcessor;
        if (grp != null)
        {
            grp.MissionEnded -= HandleMissionEnded;
        }
    }

    /// <summary>
    /// Tells server to create and initialize a new party.
    /// </summary>
    /// <param name="id">Identifies which mission will be started</param>
    /// <param name="onSuccess">Called when server successfully creates the party</param>
    /// <param name="onFail">Called when server failed to create a party</param>
    public void CreateParty(string id, System.Action onSuccess, System.Action onFail)
    {
        // A non-empty mission id means a party already exists, so a second create is refused and
        // onFail is called at once, without touching the stored callbacks.
        if (!string.IsNullOrEmpty(_missionId))
        {
            Log.Error("A party already exists for mission '{0}'", _missionId);
            if (onFail != null)
            {
                onFail();
            }
            return;
        }
        // Callbacks are stored before the request goes out, so HandleCreateParty can find them
        // when the response arrives.
        AssignCallbacks(onSuccess, onFail);
        SendCreatePartyRequest(id);

        // Leader and mission are set without waiting for the server. If creation fails,
        // HandleCreateParty disbands and resets them.
        leaderId = Singleton<SessionManager>.Instance.localPlayerId;
        _missionId = id;
    }

    /// <summary>
    /// Set local player vars to invalid values, clear local party.
    /// </summary>
    /// <param name="wasDisbandedByLeader">True if local player left party on own volition,
    /// false if one or more players were removed from the party by the leader.</param>
    private void DisbandLocalParty(bool wasDisbandedByLeader)
    {
        // Calling this with no party is harmless. It logs a warning and raises no event.
        if (string.IsNullOrEmpty(_missionId))
        {
            Log.Warning("No party exists to disband");
            return;
        }

        Log.Debug("qqq Disbanded local party for mission '{0}'", _missionId);

        // Keep the leader id before it is zeroed, so PartyDisbanded still reports which party
        // ended.
        long missionLeaderId = leaderId;

        leaderId = 0;

        _missionId = string.Empty;
        _members.Clear();

        // Raised only after the state is cleared, so listeners see no party left.
        PartyDisbanded(missionLeaderId, wasDisbandedByLeader);
    }

    /// <summary>
    /// Add a player to the local player's matchmaking party.
    /// </summary>
    /// <param name="player">Player to add</param>
    public void AddMember(PlayerDetails player)
    {
        _members.Add(player);
        Log.Debug("qqq Party '{0}' added member {1} (total members: {2})", _missionId, player.GamerTag, _members.Count);
    }

    /// <summary>
    /// Removes a player from the local player's matchmaking party.
    /// </summary>
    /// <param name="playerId">Player to remove</param>
    public void RemoveMember(long playerId)
    {
        // Removes only the first entry with this id. An unknown id logs a warning and changes
        // nothing.
        int idx = _members.FindIndex(item => item.PlayerId == playerId);
        if (idx < 0)
        {
            Log.Warning("No party member with id {0}", playerId);
            return;
        }
        _members.RemoveAt(idx);
        Log.Debug("qqq Removed member '{0}' from party '{1}' (total members: {2})", playerId, _missionId, _members.Count);
    }

    /// <summary>
    /// True when local player has invited no friends to this matchmaking party.
    /// </summary>
    public bool isPartyEmpty { get { return _members.Count == 0; } }

    /// <summary>
    /// True when the local player's matchmaking party is full,
    /// or local player has invited the maximum number of friends to this matchmaking party.
    /// </summary>
    public bool isPartyFull { get { return _members.Count >= MaxMemberCount; } }

    /// <summary>
    /// True if the local player is leader of the current matchmaking party.
    /// </summary>
    public bool isLocalPlayerPartyLeader
    {
        // With no party, leaderId is 0, so this is true only if the local player id is also 0.
        get { return leaderId == Singleton<SessionManager>.Instance.localPlayerId; }
    }

    /// <summary>
    /// The number of members in this party.
    /// </summary>
    public int memberCount { get { return _members.Count; } }

    /// <summary>
    /// True if local player can join a party.
    /// False if a party already exists, or there was an unresolved party invite.
    /// </summary>
    public bool canJoinParty
    {
        // Joining requires that the local player is not already a member and that no accept
        // request is waiting for the server.
        get { return !PartyContains(Singleton<SessionManager>.Instance.localPlayerId) && _inviteRequestStatus == FriendsManager.ServerRequestStatus.Ready; }
    }

    /// <summary>
    /// Does a member of the party match the specified player id?
    /// </summary>
    /// <param name="playerId">Player to find</param>
    /// <returns>True if a member of the party matches playerId</returns>
    public bool PartyContains(long playerId)
    {
        if (_members.Count == 0)
        {
            return false;
        }

        int idx = _members.FindIndex(item => item.PlayerId == playerId);

        return (idx > -1);
    }

    /// <summary>
    /// Requests the latest matchmaking members list from the lobby server.
    /// This should be called often enough to keep the list fresh.
    /// </summary>
    public void RefreshPartyInfo()
    {
        if (string.IsNullOrEmpty(_missionId))
        {
            Log.Warning("No party exists, can't get party info");
            return;
        }

        GetStatus m = new GetStatus(_missionId, leaderId);
        Singleton<SessionManager>.Instance.SendLobbyMessage(m);
    }

    /// <summary>
    /// Invites all local player's online friends.
    /// </summary>
    public void InviteAllOnlineFriends()
    {
        SendPartyInvite(0);
    }

    /// <summary>
    /// Retrieves the list of PartyInviteInfo structures
    /// </summary>
    public ReadOnlyCollection<PartyInviteInfo> GetPendingPartyInvites()
    {
        // Invites that arrived before this time are expired. With a 30 s timeout at Time.time 100,
        // the cutoff is 70: an invite from 69.5 is dropped, one from 70 is kept and expires at
        // 100.
        float earliestValidInviteStart = Time.time - partyInviteTimeout;

        // Prune expired invites
        Log.Debug("qqq there are {0} pending party invites...", _partyInvites.Count);
        // Walk backwards so RemoveAt does not shift unvisited entries and skip one.
        for (int i = _partyInvites.Count - 1; i >= 0; --i)
        {
            PartyInviteInfo inviteInfo = _partyInvites[i];
            if (inviteInfo.arrivalTime < earliestValidInviteStart)
            {
                Log.Debug("qqq Discarding expired invite from #{0}, mission {1}", inviteInfo.leaderId, inviteInfo.missionId);
                _partyInvites.RemoveAt(i);
            }
        }

        foreach (PartyInviteInfo inviteInfo in _partyInvites)
        {
            float inviteExpiresAt = inviteInfo.arrivalTime + partyInviteTimeout;
            Log.Debug("qqq Current invite: #{0}, mission {1}, expires {2} secs",
                inviteInfo.leaderId,
                inviteInfo.missionId,
                inviteExpiresAt - Time.time);
        }

        // This is a read-only view of the live list, so later prunes or removals show through it.
        return _partyInvites.AsReadOnly();
    }

    /// <summary>
    /// Leave the matchmaking party.
    /// </summary>
    /// <param name="wasDisbandedByLeader"></param>
    public void LeaveParty(bool wasDisbandedByLeader)
    {
        if (string.IsNullOrEmpty(_missionId))
        {
            Log.Warning("Can't leave party--no mission id");
            return;
        }

        // Build the message before DisbandLocalParty, because that call clears the mission id and
        // leader id it needs.
        LeaveParty m = new LeaveParty(_missionId, leaderId);
        Singleton<SessionManager>.Instance.SendLobbyMessage(m);
        DisbandLocalParty(wasDisbandedByLeader);
        _didGameStart = false;
    }

    /// <summary>
    /// Call this at the end of a mission, to clean up state.
    /// </summary>
    public void MissionIsOver()
    {
        Log.Debug("qqq {0} - mission is over", this.name);

        _didGameStart = false;
    }

    /// <summary>
    /// Send a create party request to the server.
    /// </summary>
    /// <param name="missionId">Mission to create party for</param>
    private void SendCreatePartyRequest(string missionId)
    {
        Log.Debug("qqq Sending create party request for mission {0}", missionId);
        CreateParty m = new CreateParty(missionId);
        Singleton<SessionManager>.Instance.SendLobbyMessage(m);
    }

    /// <summary>
    /// Send a request to the server to leave the local player's party.
    /// </summary>
    private void SendLeavePartyRequest()
    {
        if (string.IsNullOrEmpty(_missionId))
        {
            Log.Warning("Can't leave party--invalid mission id");
            return;
        }

        LeaveParty m = new LeaveParty(_missionId, leaderId);
        Singleton<SessionManager>.Instance.SendLobbyMessage(m);
    }

    /// <summary>
    /// Send a party invite to the specified player. When playerId is zero, sends
    /// party invites to all online friends.
    /// </summary>
    /// <param name="playerId">Player to invite, or zero to invite all online friends</param>
    private void SendPartyInvite(long playerId)
    {
        // The checks run in order: a party must exist, it must have room, and a specific target
        // must not already be a member. Zero skips only the membership check.
        if (string.IsNullOrEmpty(_missionId))
        {
            Log.Warning("Can't invite player #{0} to party when there's no party", playerId);
            return;
        }
        if (isPartyFull)
        {
            Log.Warning("Can't invite player #{0} to party: full!", playerId);
            return;
        }
        if (playerId != 0 && PartyContains(playerId))
        {
            Log.Warning("Can't invite player #{0} to party: already a member", playerId);
            return;
        }

        // Looks dumb but in case they change how userprofiles implements player id.
        long localPlayerId = Singleton<SessionManager>.Instance.UserProfile.PlayerId;

        FriendsMatchmaking.Invite m = new FriendsMatchmaking.Invite();
        m.PlanetId = _missionId;
        m.LeaderId = localPlayerId;
        // PlayerId is set only for a positive id. Zero leaves it unset, which the server treats as
        // inviting all online friends.
        if (playerId > 0)
        {
            m.PlayerId = playerId;
        }

        Singleton<AnalyticsReporting>.Instance.GameInviteEvent(_missionId, localPlayerId);
        Singleton<SessionManager>.Instance.SendLobbyMessage(m);
    }

    /// <summary>
    /// Send an AcceptInvite request to the server.
    /// </summary>
    /// <param name="missionId">Identifies the party to join</param>
    /// <param name="leaderId">Party leader</param>
    public void AcceptPartyInvite(string missionId, long leaderId)
    {
        // Only one accept can be in flight. The status returns to Ready only in
        // HandlePartyInviteAccepted, on success or failure.
        if (_inviteRequestStatus != FriendsManager.ServerRequestStatus.Ready)
        {
            Log.Debug("qqq Invite request is pending, can't send another one yet");
            return;
        }
        _inviteRequestStatus = FriendsManager.ServerRequestStatus.WaitingForAck;
        AcceptInvite m = new AcceptInvite(missionId, leaderId);
        Singleton<SessionManager>.Instance.SendLobbyMessage(m);
        // Leader and mission are adopted before the server replies, so a failed accept can be
        // undone through DisbandLocalParty.
        this.leaderId = leaderId;
        _missionId = missionId;
        // Every pending invite from this leader is dropped, not just the one for this mission.
        RemovePartyInvite(leaderId);
        AcceptedPartyInvite(leaderId);
        Singleton<AnalyticsReporting>.Instance.GameAcceptEvent(missionId, leaderId, "accept");
    }

    /// <summary>
    /// Send an DeclineInvite request to the server.
    /// </summary>
    /// <param name="missionId">Identifies invite to decline</param>
    /// <param name="leaderId">Party leader</param>
    public void DeclinePartyInvite(string missionId, long leaderId)
    {
        DeclineInvite m = new DeclineInvite(missionId, leaderId);
        Singleton<SessionManager>.Instance.SendLobbyMessage(m);
        RemovePartyInvite(leaderId);
        DeclinedPartyInvite(leaderId);
        Singleton<AnalyticsReporting>.Instance.GameAcceptEvent(missionId, leaderId, "decline");
    }

    /// <summary>
    /// Sent request to server to begin the mission.
    /// </summary>
    public void StartGameNow()
    {
        if (string.IsNullOrEmpty(_missionId))
        {
            Log.Warning("There's no mission to start");
            return;
        }

        // Leader 0 is the value DisbandLocalParty leaves, so it means there is no valid party to
        // start.
        if (leaderId == 0)
        {
            Log.Warning("There is no leader assigned for mission {0}", _missionId);
            return;
        }

        Log.Debug("qqq Sending game start request: mission={0}, leader={1} (local player is {2})",
            _missionId,
            leaderId,
            Singleton<SessionManager>.Instance.localPlayerId);

        StartGame m = new StartGame(_missionId, leaderId);
        Singleton<SessionManager>.Instance.SendLobbyMessage(m);
    }

    /// <summary>
    /// Server has sent a game starting message to all party members. If local player is not leader, local
    /// player can start planting flags; if local player is leader, local player can start game.
    /// </summary>
    public void MatchMakingComplete()
    {
        // Local party state is cleared once matchmaking completes. PartyDisbanded fires with
        // wasDisbandedByLeader false.
        DisbandLocalParty(false);
    }

    /// <summary>
    /// Handle the response sent when a create party request completes.
    /// </summary>
    /// <param name="m">Contains a CreatePartyResponse message</param>
    private void HandleCreateParty(MessageRegistry.Message m)
    {
        CreatePartyResponse p = m.body as CreatePartyResponse;
        if (p.Success)
        {
            Log.Debug("qqq Party created for mission '{0}'", _missionId);

            // Eagerly fetch party info, avoiding waiting for the call to status
            RefreshPartyInfo();
        }
        else
        {
            Log.Debug("qqq Party create failed for {0}", _missionId);
            // Failure runs DisbandLocalParty first, so PartyDisbanded fires before onFail is
            // invoked below.
            DisbandLocalParty(false);
            _didGameStart = false;
        }

        // Invoked on both outcomes. Callbacks are then cleared, so each create reports exactly
        // once.
        InvokeCallback(p.Success);
    }

    /// <summary>
    /// Handles the message that's sent when a matchmaking party is destroyed.
    /// </summary>
    /// <param name="m">Contains a PartyDestroyed message</param>
    private void HandlePartyDestroyed(MessageRegistry.Message m)
    {
        PartyDestroyed p = m.body as PartyDestroyed;
        // Destroy messages for any other leader's party are ignored.
        if (p.LeaderId == leaderId)
        {
            DisbandLocalParty(true);

            _didGameStart = false;

            Log.Debug("qqq Party was DISBANDED by leader");
        }
    }

    /// <summary>
    /// Handle the response sent after a party invite is accepted by a player.
    /// </summary>
    /// <param name="m">Contains an InviteResponse message</param>
    private void HandlePartyInviteReponse(MessageRegistry.Message m)
    {
        InviteResponse p = m.body as InviteResponse;
        if (p.Success)
        {
            Log.Debug("qqq Party invite ACCEPTED");
        }
        else
        {
            Log.Debug("qqq Party invite accept - failed");

            // Analytics
            Singleton<AnalyticsReporting>.Instance.GameAcceptEvent(_missionId, leaderId, "fail");

            DisbandLocalParty(false);
            _didGameStart = false;
        }
    }

    /// <summary>
    /// Handle the status message from the server, telling us who is in the matchmaking party.
    /// </summary>
    /// <param name="m">Contains a Status message</param>
    private void HandlePartyStatus(MessageRegistry.Message m)
    {
        Status p = m.body as Status;
        if (p.Success)
        {
            UpdatePartyMembership(p.Party);
        }
    }

    /// <summary>
    /// Handle a party invite sent to the local player from another player.
    /// </summary>
    /// <param name="m">Contains a PartyInvite message</param>
    private void HandleIncomingPartyInvite(MessageRegistry.Message m)
    {
        PartyInvite p = m.body as PartyInvite;

        // Arrival is stamped with the local Time.time, which GetPendingPartyInvites uses to
        // measure expiry.
        PartyInviteInfo p2 = new PartyInviteInfo
        {
            leaderId = p.LeaderId,
            missionId = p.PlanetId,
            arrivalTime = Time.time
        };

        Log.Debug("qqq Got a party invite from player #{0} to play mission '{1}'", p.LeaderId, p.PlanetId);
        // Duplicate invites from the same leader are all kept. RemovePartyInvite later removes
        // them together.
        _partyInvites.Add(p2);

        ReceivedPartyInvite(p2);
    }

    /// <summary>
    /// Handles a successful party invite response initiated by the user
    /// </summary>
    /// <param name="m">Contains an AcceptInviteResponse message.</param>
    private void HandlePartyInviteAccepted(MessageRegistry.Message m)
    {
        AcceptInviteResponse p = m.body as AcceptInviteResponse;
        if (p.Success)
        {
            Log.Debug("qqq Party invite accepted...");
            UpdatePartyMembership(p.Status.Party);
        }
        else
        {
            Log.Debug("qqq Party invite failed...");

            DisbandLocalParty(false);
            AcceptPartyInviteFailed();
        }

        // Reset in both branches, so a new accept can be sent after any response.
        _inviteRequestStatus = FriendsManager.ServerRequestStatus.Ready;
    }

    /// <summary>
    /// Handle the response sent after we request the game to start.
    /// NOTE: Although this handler does not appear to do much, the Party Match Making Manager is now
    /// subscribed to this so it will have a chance to setup before any other party members receive
    /// the go signal. Do not remove this.
    /// </summary>
    /// <param name="m"></param>
    private void HandleStartGame(MessageRegistry.Message m)
    {
        Log.Debug("qqq Game Start request successful");
    }

    /// <summary>
    /// Handle the response sent when the server tells all party members that
    /// the game is about to start and they should all load the selected mission.
    /// </summary>
    /// <param name="m">Contains a GameStarting message</param>
    private void HandleGameStarting(MessageRegistry.Message m)
    {
        // Set before the event, so listeners can already read didGameStart as true.
        _didGameStart = true;
        PartyMatchStarting();
    }

    /// <summary>
    /// Handle the notification that the mission ended.
    /// </summary>
    /// <param name="didWin">Did the player complete the mission</param>
    private void HandleMissionEnded(bool didWin)
    {
        Log.Debug("qqq {0} got Mission END", this.name);

        MissionIsOver();
    }

    /// <summary>
    /// Compares the current party membership with this update, triggering events which
    /// reflect differences.
    /// </summary>
    /// <param name="friends">The current set of party members</param>
    private void UpdatePartyMembership(List<FriendStatus> friends)
    {
        // Copy the old list before clearing, so joins and leaves can be found by comparing ids.
        List<PlayerDetails> oldMembers = new List<PlayerDetails>(_members);

        _members.Clear();
        foreach (FriendStatus entry in friends)
        {
            // Only Active entries become members. A friend whose status is anything else is
            // treated as having left.
            if (entry.Status == FriendStatus.StatusEnum.Active)
            {
                AddMember(entry.Player);
                // Example: old {A,B}, update {B active, C active, A inactive}. C fires
                // MemberJoined here, A fires MemberLeft below, then PartyMembershipChanged
                // receives {B,C}.
                if (oldMembers.FindIndex(member => member.PlayerId == entry.Player.PlayerId) < 0)
                {
                    Log.Debug("qqq {0} [joined]", entry.Player.GamerTag);
                    MemberJoined(entry.Player);
                }
            }
        }

        foreach (PlayerDetails oldMember in oldMembers)
        {
            if (_members.FindIndex(member => member.PlayerId == oldMember.PlayerId) < 0)
            {
                Log.Debug("qqq {0} [left]", oldMember.GamerTag);
                MemberLeft(oldMember);
            }
        }

        // Fired on every successful status update, even when nothing changed.
        PartyMembershipChanged(_members.AsReadOnly());
    }

    /// <summary>
    /// Looks in the list of pending invites for any with a matching leader id, then deletes those from the list.
    /// </summary>
    /// <param name="leaderId">The leader to identify invites by</param>
    private void RemovePartyInvite(long leaderId)
    {
        Log.Debug("qqq RemovePartyInvite (there are {0} invites)", _partyInvites.Count);

        // Backwards, so removing several invites in one pass skips none.
        for (int i = _partyInvites.Count - 1; i >= 0; --i)
        {
            PartyInviteInfo inviteInfo = _partyInvites[i];
            if (inviteInfo.leaderId == leaderId)
            {
                _partyInvites.RemoveAt(i);
                Log.Debug("qqq Removing invite from player #{0} for mission '{1}'", inviteInfo.leaderId, inviteInfo.missionId);
            }
        }
    }

    /// <summary>
    /// Calls the success or fail callback, then clears both callbacks.
    /// </summary>
    /// <param name="isSuccess">True to invoke success, false to invoke fail</param>
    private void InvokeCallback(bool isSuccess)
    {
        if (isSuccess)
        {
            if (_onSuccess != null)
            {
                _onSuccess();
            }
        }
        else
        {
            if (_onFail != null)
            {
                _onFail();
            }
        }
        // Cleared after invoking, so a late or repeated response finds no callback to call.
        ClearCallbacks();
    }

    // Completely re-assign callbacks
    private void AssignCallbacks(System.Action onSuccess, System.Action onFail)
    {
        _onSuccess = onSuccess;
        _onFail = onFail;
    }

    // Completely clear callbacks
    private void ClearCallbacks()
    {
        _onSuccess = null;
        _onFail = null;
    }
}
