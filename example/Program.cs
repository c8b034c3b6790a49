using System;
using UnityEngine;

/// <summary>
/// Does Unity's part and no more: gives the engine the content of the scenes the game opens, adds
/// the boot object with StartupManager, runs frames and prints what the screens show.
/// </summary>
public static class Program
{
    public static int Main()
    {
        Engine.AddScene("BackgroundSubscreen", () =>
        {
            GameObject background = new GameObject("Background");
            background.AddComponent<BackgroundController>();
            Child<UIWidget>(background, "Backdrop");
        });
        Engine.AddScene("HomeScene", () =>
        {
            GameObject home = new GameObject("Home");
            home.AddComponent<HomeController>().title = Child<UILabel>(home, "Title");
            home.GetComponent<HomeController>().title.text = "Home";
            foreach (string tab in new[] { "QuestsScene", "SettingsScene", "HelpScene", "ForumsScene", "ProfileManageScene" })
                Child<UIToggle>(home, tab);
        });

        new GameObject("Boot").AddComponent<StartupManager>();
        if (!RunUntil(() => HomeController.Instance != null))
            return Fail("the home screen did not open");

        var profile = SessionManager.Instance.UserProfile;
        Console.WriteLine("Signed in: {0} (player {1})", profile.GamerTag, profile.PlayerId);
        Console.WriteLine("Home screen: {0}", HomeController.Instance.title.text);
        foreach (UIToggle tab in HomeController.Instance.GetComponentsInChildren<UIToggle>())
            Console.WriteLine("  side menu: {0}", tab.name);
        return 0;
    }

    static T Child<T>(GameObject parent, string name) where T : Component
    {
        GameObject child = new GameObject(name);
        child.transform.parent = parent.transform;
        return child.AddComponent<T>();
    }

    static bool RunUntil(Func<bool> done)
    {
        for (int frame = 0; frame < 600 && !done(); frame++)
            Engine.Tick();
        return done();
    }

    static int Fail(string what)
    {
        Console.WriteLine("Example failed: " + what);
        return 1;
    }
}
