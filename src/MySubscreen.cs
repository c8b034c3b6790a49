using System.Collections;
using UnityEngine;

/// <summary>
/// A screen that loads from its own scene and takes part in navigation: its entries load it and
/// send it OnReady, and it leaves when navigation or a scene transition moves on.
/// </summary>
public class MySubscreen<T> : Subscreen<T> where T : MonoBehaviour
{
    /// <summary>A navigation entry for this screen: shows the scene myScene.</summary>
    public class BaseNavEntry : NavStack.Handler
    {
        /// <summary>The scene that holds the screen.</summary>
        public SceneRegistry.Scene myScene;

        /// <summary>The scene's name.</summary>
        public override string Name()
        {
            return myScene.ToString();
        }

        /// <summary>Loads the scene unless the screen is there, then sends the screen OnReady.</summary>
        public override void Show(NavStack.Situation situation)
        {
            Singleton<SceneNavigationManager>.Instance.StartCoroutine(LoadAndReady());
        }

        /// <summary>
        /// Destroys the screen when the entry that covers it shows another screen and the screen
        /// says so.
        /// </summary>
        public override void Cover(NavStack.Handler next)
        {
            MySubscreen<T> screen = Instance as MySubscreen<T>;
            if (screen != null && !(next is BaseNavEntry) && screen.ShouldDestroyOnTransitionOut())
                Object.Destroy(screen.gameObject);
        }

        private IEnumerator LoadAndReady()
        {
            yield return Singleton<SceneNavigationManager>.Instance.StartCoroutine(Load(myScene));
            if (Instance != null)
                Instance.SendMessage("OnReady");
        }
    }

    /// <summary>The plain entry for this screen.</summary>
    public class NavEntry : BaseNavEntry
    {
    }

    /// <summary>Loads the scene additively unless the screen is already loaded, and waits for it.</summary>
    public static IEnumerator Load(SceneRegistry.Scene scene)
    {
        if (Instance != null)
            yield break;
        yield return Application.LoadLevelAdditiveAsync(scene.ToString());
    }

    /// <summary>Registers the screen as Instance.</summary>
    public virtual void Awake()
    {
        Instance = this as T;
        SceneNavigationManager.Transition += OnSceneTransition;
    }

    /// <summary>Clears Instance when it is this screen.</summary>
    public virtual void OnDestroy()
    {
        SceneNavigationManager.Transition -= OnSceneTransition;
        if (Instance == this)
            Instance = null;
    }

    /// <summary>Whether SceneNavigationManager.GoTo destroys this screen.</summary>
    public virtual bool DestroyDuringTransition()
    {
        return true;
    }

    /// <summary>Whether the screen goes when a navigation entry covers it.</summary>
    protected virtual bool ShouldDestroyOnTransitionOut()
    {
        return true;
    }

    private void OnSceneTransition()
    {
        if (DestroyDuringTransition())
            Destroy(gameObject);
    }
}
