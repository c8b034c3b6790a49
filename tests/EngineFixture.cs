using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts on an empty engine (no objects, scenes, prefs, and the clock at zero), with no
/// data model and no server time.
/// </summary>
public abstract class EngineTest : IDisposable
{
    protected EngineTest()
    {
        Engine.Reset();
        MarvelProtocol.DataModel.Model.Instance = null;
        TimeUtility.ServerTs = 0;
    }

    public void Dispose()
    {
        Engine.Reset();
    }

    /// <summary>What the run writes to the console (the engine's log).</summary>
    protected static string Logged(Action run)
    {
        StringWriter log = new StringWriter();
        TextWriter console = Console.Out;
        Console.SetOut(log);
        try { run(); }
        finally { Console.SetOut(console); }
        return log.ToString();
    }

    protected static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
            Engine.Tick();
    }
}
