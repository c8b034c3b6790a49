using System;
using System.Collections.Generic;
using Library;
using MarvelProtocol;
using MarvelProtocol.DataModel;
using MarvelProtocol.Profile;
using Servers;

/// <summary>
/// The player's session with the lobby and game servers: logs in, keeps the profile and the data
/// model, and hands each server message to its processor.
/// </summary>
public class SessionManager : Singleton<SessionManager>
{
    public Profile UserProfile;
    public long localPlayerId;

    /// <summary>
    /// Raised with the new profile when the login or a profile update brings one.
    /// </summary>
    public event Action<Profile> ProfileUpdated;

    /// <summary>
    /// Raised with the data model when the login brings it.
    /// </summary>
    public event Action<Model> DatamodedUpdated;

    public readonly LobbyResponseProcessor lobbyResponseProcessor = new LobbyResponseProcessor();
    public readonly GameResponseProcessor gameResponseProcessor = new GameResponseProcessor();

    public LobbyServerConnection LobbyServerConnection { get; private set; }

    private LobbyServerConnection gameServerConnection;
    private readonly Dictionary<long, string> gamerTags = new Dictionary<long, string>();

    protected override void Awake()
    {
        base.Awake();
        LobbyServer lobby = new LobbyServer();
        LobbyServerConnection = new LobbyServerConnection(lobby);
        gameServerConnection = new LobbyServerConnection(new GameServer(lobby));
        lobbyResponseProcessor.AddHandler(CoreConstants.moduleId, MessageType.LoginResponse, HandleLogin);
        lobbyResponseProcessor.AddHandler(ProfileConstants.moduleId, MessageType.ProfileUpdate, HandleProfileUpdate);
    }

    /// <summary>
    /// Logs the user whom the account service signed in into the lobby server.
    /// </summary>
    public void Login(long userId, string accessToken)
    {
        SendLobbyMessage(new LoginRequest { UserId = userId, AccessToken = accessToken });
    }

    public void SendLobbyMessage(object message)
    {
        LobbyServerConnection.SendServerMessageAsync(message);
    }

    public void SendGameMessage(object message)
    {
        gameServerConnection.SendServerMessageAsync(message);
    }

    /// <summary>
    /// The gamer tag of a player whose profile this session has seen, or null.
    /// </summary>
    public string GetGamerTag(long playerId)
    {
        string tag;
        return gamerTags.TryGetValue(playerId, out tag) ? tag : null;
    }

    void Update()
    {
        foreach (MessageRegistry.Message m in LobbyServerConnection.TakeArrived())
            lobbyResponseProcessor.Process(m);
        foreach (MessageRegistry.Message m in gameServerConnection.TakeArrived())
            gameResponseProcessor.Process(m);
    }

    private void HandleLogin(MessageRegistry.Message m)
    {
        LoginResponse response = (LoginResponse)m.body;
        if (!response.Success)
        {
            Log.Error("Login refused by the lobby server");
            return;
        }
        Model.Instance = response.Model;
        TimeUtility.ServerTs = response.ServerTs;
        localPlayerId = response.Profile.PlayerId;
        if (DatamodedUpdated != null)
            DatamodedUpdated(response.Model);
        SetProfile(response.Profile);
    }

    private void HandleProfileUpdate(MessageRegistry.Message m)
    {
        SetProfile(((ProfileUpdate)m.body).Profile);
    }

    private void SetProfile(Profile profile)
    {
        UserProfile = profile;
        gamerTags[profile.PlayerId] = profile.GamerTag;
        if (ProfileUpdated != null)
            ProfileUpdated(profile);
    }
}
