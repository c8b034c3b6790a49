using UnityEngine;

/// <summary>
/// The home screen: the frame with the subscreen title and the side-menu tabs.
/// </summary>
public partial class HomeController : MySubscreen<HomeController>
{
    /// <summary>The subscreens that show their title on the home screen.</summary>
    public enum SubscreenName
    {
        MissionSelect,
        Inventory
    }

    /// <summary>The subscreen title.</summary>
    public UILabel title;

    /// <summary>Sets the title to the translation of "subscreen_&lt;name&gt;_title".</summary>
    public static void ShowSubscreenTitle(SubscreenName name)
    {
        if (Instance == null)
            return;
        string key = string.Format("subscreen_{0}_title", name.ToString().ToLower());
        Instance.title.text = Singleton<TranslateManager>.Instance.Get(key, null);
    }

    /// <summary>Turns on the side-menu toggle named after the scene.</summary>
    public static void ShowHamburgerTab(SceneRegistry.Scene scene)
    {
        if (Instance == null)
            return;
        foreach (UIToggle tab in Instance.GetComponentsInChildren<UIToggle>(true))
        {
            if (tab.name == scene.ToString())
                tab.Set(true);
        }
    }
}
