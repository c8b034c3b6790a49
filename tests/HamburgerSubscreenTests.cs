/*
 * Checks the side-menu subscreen helpers: which scenes get an entry and whether those entries are
 * recognised. Pushing an entry records the last used scene, turns on the home screen's matching
 * tab and loads the screen, and DestroyAll removes it again.
 */
using UnityEngine;
using Xunit;
using Scene = SceneRegistry.Scene;

public class HamburgerSubscreenTests : EngineTest
{
    [Fact]
    public void SideMenuScreensAreAllocatedShownAndDestroyed()
    {
        Scene[] menu = { Scene.ProfileManageScene, Scene.QuestsScene,
            Scene.SettingsScene, Scene.HelpScene, Scene.ForumsScene };
        foreach (Scene scene in menu)
        {
            NavStack.Handler entry = HamburgerSubscreen.Alloc(scene);
            Assert.True(HamburgerSubscreen.IsAHamburgerSubscreen(entry));
            Assert.Equal(scene.ToString(), entry.Name());
        }
        // A scene outside the five menu scenes, such as home, gets no entry, and a plain subscreen
        // entry for the same controller is not recognised as a menu one.
        Assert.Null(HamburgerSubscreen.Alloc(Scene.HomeScene));
        Assert.False(HamburgerSubscreen.IsAHamburgerSubscreen(new MySubscreen<HelpController>.NavEntry()));

        SectionBTests.Managers();
        HomeController home = new GameObject("Home").AddComponent<HomeController>();
        UIToggle tab = new GameObject("HelpScene").AddComponent<UIToggle>();
        tab.transform.parent = home.transform;
        SectionBTests.Screen<HelpController>(Scene.HelpScene);
        NavStack.RequestPush(HamburgerSubscreen.Alloc(Scene.HelpScene));
        Assert.Equal(Scene.HelpScene, HamburgerSubscreen.lastUsedSubscreen);
        Assert.True(tab.value);
        Frames(2);
        Assert.NotNull(HelpController.Instance);

        HamburgerSubscreen.DestroyAll();
        Frames(1);
        Assert.Null(HelpController.Instance);
    }
}
