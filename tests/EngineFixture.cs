using System;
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

    protected static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
            Engine.Tick();
    }
}
