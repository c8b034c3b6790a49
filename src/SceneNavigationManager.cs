using System;
using UnityEngine;

/// <summary>
/// Moves the game to another scene, and runs the navigation entries' loads.
/// </summary>
public class SceneNavigationManager : Singleton<SceneNavigationManager>
{
    /// <summary>Raised by GoTo before the scene loads; the loaded subscreens listen.</summary>
    internal static event Action Transition;

    /// <summary>Destroys the subscreens that go during a transition and loads the scene.</summary>
    public void GoTo(SceneRegistry.Scene scene)
    {
        if (Transition != null)
            Transition();
        Application.LoadLevelAdditiveAsync(scene.ToString());
    }
}
