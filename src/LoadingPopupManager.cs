using System.Collections.Generic;

/// <summary>
/// Holds the screen blocked behind the loading popup while any block is held. There is no
/// loading art here: it keeps the ids of the blocks held.
/// </summary>
public static class LoadingPopupManager
{
    private static readonly HashSet<int> blocks = new HashSet<int>();
    private static int lastId;

    /// <summary>Takes a block; its id releases it.</summary>
    public static int Block()
    {
        blocks.Add(++lastId);
        Log.Debug("Loading popup blocks ({0} held)", blocks.Count);
        return lastId;
    }

    /// <summary>Releases the block with this id.</summary>
    public static void Unblock(int id)
    {
        blocks.Remove(id);
        Log.Debug("Loading popup unblocks ({0} held)", blocks.Count);
    }
}
