/*
 * Tests the profile management screen: the shown tag and icon, the gamer tag editor with local
 * length checks and server checks once typing stops, the save flow with the loading popup, and the
 * account link and load actions. Open boots the game, registers the screen builder, pushes it
 * through the side menu's nav entry, and counts every GamerTagSetResponse into answers. Wait
 * advances time in 0.25 s ticks, and Editing reads whether the editor's root object is active.
 * Several tests capture log output to see the loading popup block and unblock.
 */
using System;
using System.Collections.Generic;
using LCD;
using MarvelProtocol.Profile;
using UnityEngine;
using Xunit;

public class SectionHTests : EngineTest
{
    /// <summary>
    /// xUnit makes a new instance for each test, so the count starts at 0 in every test.
    /// </summary>
    int answers;

    static T Child<T>(Component parent) where T : Component
    {
        GameObject child = new GameObject(typeof(T).Name);
        child.transform.parent = parent.transform;
        return child.AddComponent<T>();
    }

    /// <summary>Boots the game and opens the profile screen from the side menu.</summary>
    ProfileManageController Open()
    {
        SectionCTests.Boot();
        Engine.AddScene("ProfileManageScene", () =>
        {
            ProfileManageController s = new GameObject("Profile").AddComponent<ProfileManageController>();
            s.gameObject.AddComponent<TranslateScene>();
            Child<HideSubscreenOnLoad>(s);
            s.scroller = Child<CamScroller>(s);
            s.playerIcon = Child<UISpriteProxy>(s);
            s.gamertag = Child<UILabel>(s);
            // EditTag is a plain object, not a component. Its widgets are children of its gamertag
            // label, so that label's active state shows or hides the whole editor.
            var e = s.editTagController = new ProfileManageController.EditTag();
            e.gamertag = Child<UILabel>(s);
            e.inputField = Child<UIInput>(e.gamertag);
            e.errorLabel = Child<UILabel>(e.gamertag);
            e.validDisplay = Child<UIToggle>(e.gamertag);
            e.okController = Child<ButtonController>(e.gamertag);
            // The OK button calls OnSaveTag on the screen through its target and function name.
            e.okController.target = s.gameObject;
            e.okController.functionName = "OnSaveTag";
        });
        NavStack.RequestPush(HamburgerSubscreen.Alloc(SceneRegistry.Scene.ProfileManageScene));
        Frames(3);
        // The handler is added after the screen opens, so only answers to the test's own edits are
        // counted.
        SessionManager.Instance.lobbyResponseProcessor.AddHandler(ProfileConstants.moduleId,
            MarvelProtocol.MessageType.GamerTagSetResponse, m => answers++);
        return ProfileManageController.Instance;
    }

    static void Wait(float seconds)
    {
        // Wait(2) runs 8 ticks, and Wait(0.5f) runs 2.
        for (float t = 0; t < seconds; t += 0.25f)
            Engine.Tick(0.25f);
    }

    static bool Editing(ProfileManageController s)
    {
        return s.editTagController.gamertag.gameObject.activeSelf;
    }

    [Fact]
    public void ScreenShowsTheTagAndSquadLeadersSuitAndCancelClosesTheEditor()
    {
        ProfileManageController s = Open();
        Assert.Equal("Nova", s.gamertag.text);
        Assert.Equal("nova_classic_icon", s.playerIcon.GetComponent<UISprite>().spriteName);
        // The hider's widget is fully visible again once the screen has loaded.
        Assert.Equal(1f, s.GetComponentInChildren<HideSubscreenOnLoad>().GetComponent<UIWidget>().alpha);

        s.OnEditGamertag();
        Frames(1);
        Assert.True(Editing(s));
        Assert.False(s.editTagController.validDisplay.value);
        s.gameObject.SendMessage("OnCancelTag");
        Assert.False(Editing(s));
    }

    [Fact]
    public void EditsCheckLengthsLocallyAndAskTheServerOnceTheFieldIsStill()
    {
        ProfileManageController s = Open();
        var e = s.editTagController;
        s.OnEditGamertag();
        Frames(1);

        e.inputField.value = "ab";
        // The length error shows at once, without a server round trip.
        Assert.Equal("A gamer tag has at least 3 characters.", e.errorLabel.text);
        Assert.False(e.validDisplay.value);
        // OK with a tag that is too short sends nothing: no answer arrives within 2 s and the
        // editor stays open.
        e.okController.gameObject.SendMessage("OnClick");
        Wait(2);
        Assert.Equal(0, answers);
        Assert.True(Editing(s));

        e.inputField.value = "Meteor";
        // Half a second after the edit no check has been sent; the check goes out only once the
        // field has stayed unchanged.
        Wait(0.5f);
        Assert.Equal(0, answers);
        Wait(3);
        Assert.Equal(1, answers);
        Assert.True(e.validDisplay.value);
        Assert.Equal("", e.errorLabel.text);

        e.inputField.value = "Quasar";
        Wait(2);
        Assert.Equal(2, answers);
        // The server refuses Quasar, and its answer sets the taken message.
        Assert.Equal("The gamer tag Quasar is taken.", e.errorLabel.text);
        Assert.False(e.validDisplay.value);

        // 17 characters is one over the limit of 16. The local error stays after 2 s, so no server
        // answer replaced it.
        e.inputField.value = "AVeryLongGamerTag";
        Assert.Equal("A gamer tag has at most 16 characters.", e.errorLabel.text);
        Assert.False(e.validDisplay.value);
        Wait(2);
        Assert.Equal("A gamer tag has at most 16 characters.", e.errorLabel.text);
        Assert.Equal("Nova", SessionManager.Instance.UserProfile.GamerTag);
    }

    [Fact]
    public void SaveHoldsTheLoaderUntilTheAnswerWithTheSameTagOrARefusal()
    {
        ProfileManageController s = Open();
        var e = s.editTagController;
        s.OnEditGamertag();
        Frames(1);
        e.inputField.value = "Orion";
        Wait(2);
        // Changed and saved before the next check: the server refuses the taken tag.
        e.inputField.value = "Quasar";
        // Saving before the check finishes still sends the tag. The refusal releases the loader
        // and leaves the editor open with the error.
        Assert.Contains("Loading popup unblocks", Logged(() =>
        {
            e.okController.gameObject.SendMessage("OnClick");
            Frames(2);
        }));
        Assert.True(Editing(s));
        Assert.Equal("The gamer tag Quasar is taken.", e.errorLabel.text);

        e.inputField.value = "Meteor";
        Wait(2);
        // The injected answer carries a different tag, so the screen ignores it for the pending
        // save: the loader stays and the labels keep "Nova".
        var other = new GamerTagSetResponse { Success = true, GamerTag = "Other" };

        string log = Logged(() =>
        {
            e.okController.gameObject.SendMessage("OnClick");
            SessionManager.Instance.lobbyResponseProcessor.Process(new MarvelProtocol.MessageRegistry.Message(
                ProfileConstants.moduleId, MarvelProtocol.MessageType.GamerTagSetResponse, other));
        });
        Assert.Contains("Loading popup blocks", log);
        Assert.DoesNotContain("unblocks", log);
        Assert.True(Editing(s));
        Assert.Equal("Nova", s.gamertag.text);
        // The real answer for "Meteor" arrives within two frames. It releases the loader, closes
        // the editor and updates the label and the session's tag for user 1.
        Assert.Contains("Loading popup unblocks", Logged(() => Frames(2)));
        Assert.False(Editing(s));
        Assert.Equal("Meteor", s.gamertag.text);
        Assert.Equal("Meteor", SessionManager.Instance.GetGamerTag(1));
    }

    [Fact]
    public void LinkAndLoadLeaveTheCriticalSectionAndAnotherAccountOffersQuit()
    {
        SectionCTests.Boot();
        var popups = new List<MyStandardPopup>();
        Engine.AddScene("StandardPopupScene", () => popups.Add(SectionBTests.Popup()));
        // The screen is used without its scene or widgets, since only its link and load messages
        // are tested.
        ProfileManageController s = new GameObject("Profile").AddComponent<ProfileManageController>();
        try
        {
            string log = Logged(() =>
            {
                s.gameObject.SendMessage("OnLink");
                s.gameObject.SendMessage("OnLoad");
                Frames(2);
                // Loading the same user id opens no popup.
                Assert.Empty(popups);
                LCDSDK.LoadUserId = 2;
                s.gameObject.SendMessage("OnLoad");
                Frames(2);
            });
            Assert.Contains("OnLink() success", log);
            Assert.Contains("OnLoad() success newUserId = 1, oldUserId = 1", log);
            Assert.Contains("OnLoad() success newUserId = 2, oldUserId = 1", log);
        }
        finally
        {
            // LCDSDK.LoadUserId is static, so it is reset even when an assertion fails, leaving
            // later tests unaffected.
            LCDSDK.LoadUserId = 0;
        }
        Assert.Equal("Account loaded", popups[0].title.text);
        Assert.Equal("Quit", popups[0].rightLabel.text);
        Assert.False(Engine.QuitRequested);
        // The popup's right button requests quit. Nothing requested it before the press.
        popups[0].OnRight();
        Assert.True(Engine.QuitRequested);
    }
}
