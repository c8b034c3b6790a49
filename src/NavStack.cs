using System.Collections.Generic;

/// <summary>
/// The stack of navigation entries: the top one is shown, and the screen it covers leaves where it
/// says so.
/// </summary>
public static class NavStack
{
    /// <summary>How an entry came to the top.</summary>
    public enum Situation
    {
        Push,
        Swap
    }

    /// <summary>An entry of the stack.</summary>
    public abstract class Handler
    {
        /// <summary>The entry's name for the log.</summary>
        public abstract string Name();

        /// <summary>Shows the entry, now at the top.</summary>
        public abstract void Show(Situation situation);

        /// <summary>Told that next now covers this entry.</summary>
        public abstract void Cover(Handler next);
    }

    private static readonly List<Handler> stack = new List<Handler>();

    /// <summary>The top entry, or null.</summary>
    public static Handler current
    {
        get { return stack.Count == 0 ? null : stack[stack.Count - 1]; }
    }

    /// <summary>Pushes the entry and shows it.</summary>
    public static void RequestPush(Handler handler)
    {
        Handler covered = current;
        stack.Add(handler);
        Enter(covered, handler, Situation.Push);
    }

    /// <summary>Replaces the top entry with this one and shows it.</summary>
    public static void Swap(Handler handler)
    {
        Handler replaced = current;
        if (replaced != null)
            stack.RemoveAt(stack.Count - 1);
        stack.Add(handler);
        Enter(replaced, handler, Situation.Swap);
    }

    private static void Enter(Handler old, Handler handler, Situation situation)
    {
        Log.Debug("NavStack {0} {1}", situation, handler.Name());
        if (old != null)
            old.Cover(handler);
        handler.Show(situation);
    }
}
