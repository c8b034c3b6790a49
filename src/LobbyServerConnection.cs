using System.Collections.Generic;
using MarvelProtocol;
using Servers;
using UnityEngine;

/// <summary>
/// The client's connection to a server (the lobby server, or the game server). Requests go out at
/// once; each answer is handed on from the frame after the one in which it arrived.
/// </summary>
public class LobbyServerConnection
{
    private readonly Server server;
    private readonly List<KeyValuePair<float, MessageRegistry.Message>> inbox = new List<KeyValuePair<float, MessageRegistry.Message>>();

    public LobbyServerConnection(Server server)
    {
        this.server = server;
        server.Connect(Deliver);
    }

    public void SendServerMessageAsync(object message)
    {
        server.Receive(message);
    }

    private void Deliver(MessageRegistry.Message m)
    {
        inbox.Add(new KeyValuePair<float, MessageRegistry.Message>(Time.time, m));
    }

    /// <summary>
    /// Takes the messages that arrived before the current frame.
    /// </summary>
    public List<MessageRegistry.Message> TakeArrived()
    {
        List<MessageRegistry.Message> arrived = new List<MessageRegistry.Message>();
        while (inbox.Count > 0 && inbox[0].Key < Time.time)
        {
            arrived.Add(inbox[0].Value);
            inbox.RemoveAt(0);
        }
        return arrived;
    }
}
