/*
 * Checks navigation and popup pieces on a booted set of managers. These are a site link that
 * translates its label and opens an address, the shared background screen, the per-scene
 * translation singleton, image and standard popups, the fatal-error popup and a countdown label.
 * Managers(), Screen() and Popup() are shared helpers that other test classes call as well.
 * Screens are registered with Engine.AddScene as factories run when the scene loads. Most checks
 * run a frame or two first, because loads, destroys and label updates take effect on later ticks.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using Scene = SceneRegistry.Scene;

public class SectionBTests : EngineTest
{
    /// <summary>
    /// Adds the translation manager, the scene navigation manager and a TranslateScene to one Boot
    /// object; tests call it before anything that translates text or navigates.
    /// </summary>
    internal static void Managers()
    {
        GameObject boot = new GameObject("Boot");
        boot.AddComponent<TranslateManager>();
        boot.AddComponent<SceneNavigationManager>();
        boot.AddComponent<TranslateScene>();
    }

    internal static void Screen<T>(Scene scene) where T : Component
    {
        // The factory runs on each load of the scene, named after the enum value, and builds a
        // fresh object of that name holding T.
        Engine.AddScene(scene.ToString(), () => new GameObject(scene.ToString()).AddComponent<T>());
    }

    static UILabel Label(Component parent, string text = "")
    {
        UILabel label = new GameObject("Label").AddComponent<UILabel>();
        label.transform.parent = parent.transform;
        label.text = text;
        return label;
    }

    /// <summary>
    /// The label starts as "Visit", and the object's name doubles as its translation key.
    /// </summary>
    static GotoSite Site(string key)
    {
        GotoSite site = new GameObject(key).AddComponent<GotoSite>();
        site.label = Label(site, "Visit");
        site.labelTranslateKey = key;
        return site;
    }

    [Fact]
    public void GotoSiteTranslatesItsLabelAndOpensTheSiteOverTheScreenItCovers()
    {
        Managers();
        Screen<SiteController>(Scene.SiteScene);
        Screen<SecondaryHomeController>(Scene.SecondaryHomeScene);
        GotoSite known = Site("party_invite_friends"), missing = Site("no_such_key");
        missing.defaultAddress = "http://example.com/";
        var home = new MySubscreen<SecondaryHomeController>.NavEntry { myScene = Scene.SecondaryHomeScene };
        NavStack.RequestPush(home);
        // Two frames let the secondary home screen load and the labels translate: the known key
        // gives its English text, while the unknown key leaves "Visit" in place.
        Frames(2);
        Assert.Equal("Invite friends", known.label.text);
        Assert.Equal("Visit", missing.label.text);
        SecondaryHomeController screen = SecondaryHomeController.Instance;
        Assert.NotNull(screen);
        NavStack.Swap(home); // the same screen stays
        Frames(2);
        Assert.Same(screen, SecondaryHomeController.Instance);

        // Clicking the link whose key has no translation pushes the site screen at once; two
        // frames later the engine has opened the default address and the covered home screen is
        // gone.
        missing.gameObject.SendMessage("OnClick");
        Assert.IsType<SiteController.NavEntry>(NavStack.current);
        Frames(2);
        Assert.Equal("http://example.com/", Engine.LastOpenedUrl);
        Assert.Null(SecondaryHomeController.Instance);
    }

    [Fact]
    public void BackgroundLoadsOnceOutlivesTransitionsAndFades()
    {
        Managers();
        var built = new List<BackgroundController>();
        Engine.AddScene("BackgroundSubscreen", () =>
        {
            BackgroundController bg = new GameObject("Background").AddComponent<BackgroundController>();
            new GameObject("Widget").AddComponent<UIWidget>().transform.parent = bg.transform;
            built.Add(bg);
        });
        Screen<SecondaryHomeController>(Scene.SecondaryHomeScene);
        SceneNavigationManager nav = SceneNavigationManager.Instance;
        // Two loads in a frame build the scene twice.
        nav.StartCoroutine(BackgroundController.Load());
        nav.StartCoroutine(BackgroundController.Load());
        nav.StartCoroutine(MySubscreen<SecondaryHomeController>.Load(Scene.SecondaryHomeScene));
        Frames(2);
        // A load after the first ones have finished builds nothing more, so the count stays at
        // two.
        nav.StartCoroutine(BackgroundController.Load());
        Frames(2);
        Assert.Equal(2, built.Count);
        // The first build stays as the Instance, while the second compares equal to null once the
        // frames have run.
        Assert.Same(built[0], BackgroundController.Instance);
        Assert.True(built[1] == null);

        // Going to the site scene removes the secondary home screen after one frame, but the
        // background stays the same object.
        nav.GoTo(Scene.SiteScene);
        Frames(1);
        Assert.Null(SecondaryHomeController.Instance);
        Assert.Same(built[0], BackgroundController.Instance);

        UIWidget widget = built[0].GetComponentInChildren<UIWidget>();
        // Fading out takes longer than 10 frames and no more than 20: midway the widget alpha is
        // between 0.1 and 0.9, then 0; fading in brings it back to 1 within 20 frames.
        built[0].FadeOut();
        Frames(10);
        Assert.InRange(widget.alpha, 0.1f, 0.9f);
        Frames(10);
        Assert.Equal(0f, widget.alpha);
        built[0].FadeIn();
        Frames(20);
        Assert.Equal(1f, widget.alpha);
    }

    [Fact]
    public void ClosingThePopupsSceneGivesBackTheScreensTranslateScene()
    {
        TranslateScene screen = new GameObject("Screen").AddComponent<TranslateScene>();
        TranslateScene popup = new GameObject("Popup").AddComponent<TranslateScene>();
        // The latest TranslateScene created is the Instance. Once the popup's one is destroyed and
        // a frame passes, the screen's earlier one is returned again, and null is returned once
        // both are gone.
        Assert.Same(popup, TranslateScene.Instance);
        Object.Destroy(popup.gameObject);
        Frames(1);
        Assert.Same(screen, PerSceneSingleton<TranslateScene>.Instance);
        Object.Destroy(screen.gameObject);
        Frames(1);
        Assert.Null(TranslateScene.Instance);
    }

    /// <summary>
    /// Builds a popup with four empty labels and an image proxy under it; the fatal-error test
    /// stores it as a MyStandardPopup, so the same object serves both kinds.
    /// </summary>
    internal static ImagePopupController Popup()
    {
        ImagePopupController popup = new GameObject("Popup").AddComponent<ImagePopupController>();
        popup.title = Label(popup);
        popup.message = Label(popup);
        popup.leftLabel = Label(popup);
        popup.rightLabel = Label(popup);
        popup.image = new GameObject("Image").AddComponent<UISpriteProxy>();
        popup.image.transform.parent = popup.transform;
        return popup;
    }

    [Fact]
    public void ImagePopupShowsItsModelAndImage()
    {
        Managers();
        var popups = new List<ImagePopupController>();
        Engine.AddScene("ImagePopupScene", () => popups.Add(Popup()));
        // One builds translation keys from the prefix: the title and message get "_title" and
        // "_message", the right button gets "_label", and the left button gets none.
        var model = ImagePopupController.One("promo", new UISpriteProxy.SpriteId { spriteName = "hero" });
        Assert.Equal(new[] { "promo_title", "promo_message", null, "promo_label" },
            new[] { model.title, model.message, model.leftLabel, model.rightLabel });

        PopupManager.Show(model);
        var plain = StandardPopupDataModel.One("Title", "Text", "OK", null);
        plain.scene = Scene.ImagePopupScene;
        // Each Show loads the popup scene once, so popups[0] holds the promo popup and popups[1]
        // the plain one, whose scene was switched to the image popup scene.
        Frames(1);
        PopupManager.Show(plain);
        Frames(1);
        ImagePopupController first = popups[0], second = popups[1];
        Assert.Equal("hero", first.image.GetComponent<UISprite>().spriteName);
        Assert.Equal("promo_label", first.rightLabel.text);
        // The untranslated key is shown as is, and the null left label hides its object; the plain
        // popup sets no sprite, so the sprite name stays null.
        Assert.False(first.leftLabel.gameObject.activeSelf);
        Assert.Equal("Title", second.title.text);
        Assert.Null(second.image.GetComponent<UISprite>().spriteName);
    }

    [Fact]
    public void FatalErrorPopupQuits()
    {
        Managers();
        var popups = new List<MyStandardPopup>();
        Engine.AddScene("StandardPopupScene", () => popups.Add(Popup()));
        MajorErrorManager.Show(MajorErrorManager.Situation.Fatal, "lcd_session_network_error", "lcd_session_network_error_message", 503);
        Frames(1);
        MyStandardPopup popup = popups[0];
        Assert.Equal("Network error", popup.title.text);
        // The title key is translated, and the message ends with the error code in parentheses.
        Assert.EndsWith("connection. (503)", popup.message.text);
        // Pressing the right button asks the engine to quit, and a frame later the popup compares
        // equal to null.
        popup.OnRight();
        Frames(1);
        Assert.True(Engine.QuitRequested);
        Assert.True(popup == null);
    }

    [Fact]
    public void CountdownShowsTheTwoLargestUnits()
    {
        Managers();
        // A key with no translation reads as itself, so these keys are their own patterns.
        TimeCountdownDisplay countdown = new GameObject("Countdown").AddComponent<TimeCountdownDisplay>();
        countdown.label = Label(countdown);
        countdown.translateKey = new TimeCountdownDisplay.TranslateKey { dayHour = "{1}h {0}d left", hourMin = "hm", minSec = "{0} min" };
        GameObject go = countdown.gameObject;

        // 90061000 ms is 1 day, 1 hour, 1 minute and 1 second; the day-hour pattern puts hours in
        // {1} and days in {0}, giving "1h 1d left".
        countdown.SetCountdown(90061000, 0);
        Frames(1);
        Assert.Equal("1h 1d left", countdown.label.text);
        countdown.SetCountdown(3661000, 0);
        Frames(1);
        Assert.Equal("1h 1m", countdown.label.text);
        countdown.SetCountdown(61000, 0);
        Frames(1);
        Assert.Equal("1m 0s", countdown.label.text);
        countdown.SetCountdown(1600, 0);
        // After a one-second tick the 1600 ms countdown has deactivated its object.
        Engine.Tick(1f);
        Assert.False(go.activeSelf);

        TimeUtility.ServerTs = 1000;
        // Setting a new countdown leaves the deactivated object inactive. Once it is activated,
        // the second argument is 7261000 ms past the server time of 1000, that is 2 h 1 min 1 s,
        // shown as "2h 1m".
        countdown.SetCountdown(1400, 1000 + 7261000);
        Assert.False(go.activeSelf);
        go.SetActive(true);
        Frames(1);
        Assert.Equal("2h 1m", countdown.label.text);
    }
}
