using System;
using System.Collections;
using System.Collections.Generic;
using MarvelProtocol.DataModel;

/// <summary>
/// The game's start: its object holds the persistent managers. Once the account service has a
/// user, it logs in; when the profile and the data model are in, it runs the queued callbacks and
/// loads the background and home screens.
/// </summary>
public class StartupManager : Singleton<StartupManager>
{
    private readonly List<Action> callbacks = new List<Action>();
    private bool ready;

    protected override void Awake()
    {
        base.Awake();
        DontDestroyOnLoad(gameObject);
        gameObject.AddComponent<TranslateManager>();
        gameObject.AddComponent<LCDManager>();
        // Before the session: on destroy it still finds the session to remove its handlers.
        gameObject.AddComponent<PartyMatchMakingManager>();
        gameObject.AddComponent<GameManager>();
        gameObject.AddComponent<SessionManager>();
        gameObject.AddComponent<AnalyticsReporting>();
        gameObject.AddComponent<SceneNavigationManager>();
    }

    IEnumerator Start()
    {
        while (LCDManager.Instance.User == null)
            yield return null;
        SessionManager.Instance.Login(LCDManager.Instance.User.userId, LCDManager.Instance.AccessToken);
        while (SessionManager.Instance.UserProfile == null || Model.Instance == null)
            yield return null;

        ready = true;
        foreach (Action action in callbacks)
            action();
        callbacks.Clear();

        yield return StartCoroutine(BackgroundController.Load());
        yield return StartCoroutine(MySubscreen<HomeController>.Load(SceneRegistry.Scene.HomeScene));
    }

    /// <summary>
    /// Runs the action once start-up is over: queued until then, at once after.
    /// </summary>
    public void Callback(Action action)
    {
        if (ready)
            action();
        else
            callbacks.Add(action);
    }
}
