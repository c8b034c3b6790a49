/*
 * Maps five hamburger-menu scenes to navigation entries that, when shown, record themselves as the
 * last used tab and bring up that tab before the base subscreen behavior runs. The static class
 * allocates these entries, recognizes them by exact type and destroys any live instances of the
 * five controllers.
 */
using UnityEngine;

public static class HamburgerSubscreen
{
    /// <summary>
    /// Returns null for any scene outside the five listed, so callers must check the result.
    /// </summary>
    public static NavStack.Handler Alloc(SceneRegistry.Scene scene)
    {
        switch (scene)
        {
            case SceneRegistry.Scene.ProfileManageScene:
                return new HamburgerSubscreen<ProfileManageController>.NavEntry { myScene = scene };
            case SceneRegistry.Scene.QuestsScene:
                return new HamburgerSubscreen<QuestsController>.NavEntry { myScene = scene };
            case SceneRegistry.Scene.SettingsScene:
                return new HamburgerSubscreen<SettingsController>.NavEntry { myScene = scene };
            case SceneRegistry.Scene.HelpScene:
                return new HamburgerSubscreen<HelpController>.NavEntry { myScene = scene };
            case SceneRegistry.Scene.ForumsScene:
                return new HamburgerSubscreen<ForumsController>.NavEntry { myScene = scene };
        }
        return null;
    }

    /// <summary>
    /// Starts at the quests scene and is overwritten each time an entry is shown.
    /// </summary>
    public static SceneRegistry.Scene lastUsedSubscreen = SceneRegistry.Scene.QuestsScene;

    /// <summary>
    /// Matches exact types only, so a subclass of one of these entries returns false; a null
    /// handler throws on GetType.
    /// </summary>
    public static bool IsAHamburgerSubscreen(NavStack.Handler handler)
    {
        if (handler.GetType() == typeof(HamburgerSubscreen<ProfileManageController>.NavEntry)) return true;
        if (handler.GetType() == typeof(HamburgerSubscreen<QuestsController>.NavEntry)) return true;
        if (handler.GetType() == typeof(HamburgerSubscreen<SettingsController>.NavEntry)) return true;
        if (handler.GetType() == typeof(HamburgerSubscreen<HelpController>.NavEntry)) return true;
        if (handler.GetType() == typeof(HamburgerSubscreen<ForumsController>.NavEntry)) return true;
        return false;
    }

    /// <summary>
    /// Object.Destroy is deferred to the end of the current frame.
    /// </summary>
    public static void DestroyAll()
    {
        if (Subscreen<ProfileManageController>.Instance != null)
            Object.Destroy(Subscreen<ProfileManageController>.Instance.gameObject);
        if (Subscreen<QuestsController>.Instance != null)
            Object.Destroy(Subscreen<QuestsController>.Instance.gameObject);
        if (Subscreen<SettingsController>.Instance != null)
            Object.Destroy(Subscreen<SettingsController>.Instance.gameObject);
        if (Subscreen<HelpController>.Instance != null)
            Object.Destroy(Subscreen<HelpController>.Instance.gameObject);
        if (Subscreen<ForumsController>.Instance != null)
            Object.Destroy(Subscreen<ForumsController>.Instance.gameObject);
    }
}

public class HamburgerSubscreen<T> : MySubscreen<T> where T: MonoBehaviour
{
    new public class NavEntry : MySubscreen<T>.BaseNavEntry
    {
        public override void Show(NavStack.Situation situation)
        {
            // The tab is recorded and shown before base.Show runs.
            HamburgerSubscreen.lastUsedSubscreen = myScene;
            HomeController.ShowHamburgerTab(myScene);
            base.Show(situation);
        }
    }
}
