using UnityEngine;

/// <summary>
/// The screen that opens a web site.
/// </summary>
public class SiteController : MySubscreen<SiteController>
{
    /// <summary>Shows the site screen for one site.</summary>
    new public class NavEntry : BaseNavEntry
    {
        /// <summary>The site's translation key, whose text is its local address.</summary>
        public string siteCode;

        /// <summary>The address used where siteCode has no translation.</summary>
        public string defaultAddress;

        public NavEntry()
        {
            myScene = SceneRegistry.Scene.SiteScene;
        }
    }

    void OnReady()
    {
        NavEntry entry = NavStack.current as NavEntry;
        Application.OpenURL(Singleton<TranslateManager>.Instance.Get(entry.siteCode, entry.defaultAddress));
    }
}
