/*
 * Routes each lobby message to the delegate chain kept under its module and type pair, so several
 * handlers can share a key and run in the order they were added.
 */
using System.Collections.Generic;
using MarvelProtocol;

/// <summary>
/// Hands each answer of the lobby server to the handlers registered for its module and type.
/// </summary>
public class LobbyResponseProcessor
{
    public delegate void Handler(MessageRegistry.Message m);

    private readonly Dictionary<KeyValuePair<int, MessageType>, Handler> handlers = new Dictionary<KeyValuePair<int, MessageType>, Handler>();

    public void AddHandler(int module, MessageType type, Handler handler)
    {
        var key = new KeyValuePair<int, MessageType>(module, type);
        Handler existing;
        handlers.TryGetValue(key, out existing);
        // For a new key, TryGetValue leaves existing null, and null plus handler is just handler.
        // Adding the same handler twice makes it run twice.
        handlers[key] = existing + handler;
    }

    public void RemoveHandler(int module, MessageType type, Handler handler)
    {
        var key = new KeyValuePair<int, MessageType>(module, type);
        Handler existing;
        if (handlers.TryGetValue(key, out existing))
            handlers[key] = existing - handler;
    }

    public void Process(MessageRegistry.Message m)
    {
        Handler handler;
        // Removing the last handler leaves null under the key, which this check skips.
        if (handlers.TryGetValue(new KeyValuePair<int, MessageType>(m.module, m.type), out handler) && handler != null)
            handler(m);
    }
}
