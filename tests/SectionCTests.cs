/*
 * Checks the startup sequence, the lobby message processor and the session error handling. Boot()
 * is shared with the party tests: it registers the background and home scenes, adds the
 * StartupManager and ticks until the home screen exists. The session test captures the console
 * with Logged() to count retry lines.
 */
using System.Collections.Generic;
using System.Linq;
using LCD;
using MarvelProtocol;
using MarvelProtocol.DataModel;
using UnityEngine;
using Xunit;

public class SectionCTests : EngineTest
{
    /// <summary>Boots the game as the example does and runs frames until the home screen is up.</summary>
    internal static void Boot()
    {
        Engine.AddScene("BackgroundSubscreen", () => new GameObject("Background").AddComponent<BackgroundController>());
        Engine.AddScene("HomeScene", () => new GameObject("Home").AddComponent<HomeController>());
        new GameObject("Boot").AddComponent<StartupManager>();
        // Gives up after 60 frames; if home never loads, callers fail on their own checks rather
        // than here.
        for (int i = 0; i < 60 && HomeController.Instance == null; i++)
            Engine.Tick();
    }

    [Fact]
    public void StartupLogsInThenRunsCallbacksAndLoadsHome()
    {
        int early = 0, late = 0;
        new GameObject("Boot").AddComponent<StartupManager>();
        StartupManager.Instance.Callback(() => early++);
        Engine.AddScene("BackgroundSubscreen", () => new GameObject("Background").AddComponent<BackgroundController>());
        Engine.AddScene("HomeScene", () => new GameObject("Home").AddComponent<HomeController>());
        Engine.Tick();
        // A callback added before startup completes waits: it has not run after one tick and has
        // run once after ten more. By then login has set the model, the profile and the player id,
        // and both scenes are up.
        Assert.Equal(0, early);

        Frames(10);
        Assert.Equal(1, early);
        Assert.NotNull(Model.Instance);
        Assert.Equal("Nova", SessionManager.Instance.UserProfile.GamerTag);
        Assert.Equal(1, SessionManager.Instance.localPlayerId);
        Assert.NotNull(BackgroundController.Instance);
        Assert.NotNull(HomeController.Instance);

        // Once startup has completed, a new callback runs at once inside Callback, and the earlier
        // one is not run again.
        StartupManager.Instance.Callback(() => late++);
        Assert.Equal(1, late);
        Assert.Equal(1, early);
    }

    [Fact]
    public void LobbyProcessorHandsAnAnswerToItsModuleAndTypeOnly()
    {
        LobbyResponseProcessor processor = new LobbyResponseProcessor();
        int hits = 0, others = 0;
        // The delegate is kept in a variable so that RemoveHandler gets the same instance; a
        // message reaches only the handler registered for both its module number and its type.
        LobbyResponseProcessor.Handler handler = m => hits++;
        processor.AddHandler(5, MessageType.ProfileUpdate, handler);
        processor.AddHandler(6, MessageType.ProfileUpdate, m => others++);
        processor.AddHandler(5, MessageType.LoginResponse, m => others++);

        processor.Process(new MessageRegistry.Message(5, MessageType.ProfileUpdate, null));
        Assert.Equal(1, hits);
        Assert.Equal(0, others);

        processor.RemoveHandler(5, MessageType.ProfileUpdate, handler);
        processor.Process(new MessageRegistry.Message(5, MessageType.ProfileUpdate, null));
        Assert.Equal(1, hits);
    }

    [Fact]
    public void LcdSessionErrorsShowFatalErrorsAfterFiveNetworkRetries()
    {
        SectionBTests.Managers();
        var popups = new List<MyStandardPopup>();
        Engine.AddScene("StandardPopupScene", () => popups.Add(SectionBTests.Popup()));
        LCDManager lcd = new GameObject("LCD").AddComponent<LCDManager>();
        long userId = lcd.User.userId;
        LCDError network = new LCDError { errorType = LCDError.ErrorType.NetworkError, errorCode = 503 };
        string log = Logged(() =>
        {
            lcd.OnSessionError(new LCDError { errorType = LCDError.ErrorType.AuthError, errorCode = 401 });
            lcd.OnSessionError(new LCDError { errorType = LCDError.ErrorType.AuthError, errorCode = 403 });
            for (int i = 0; i < 3; i++)
                lcd.OnSessionError(network);
            lcd.OnSessionUpdate("other", new LCD.User.User { userId = -1 });
            for (int i = 0; i < 2; i++)
                lcd.OnSessionError(network);
            Frames(1);
            // After the two auth errors and five network errors split by a session update, only
            // two popups exist, neither of them a network error.
            Assert.Equal(new[] { "Sign-in failed", "Unexpected error" }, popups.Select(p => p.title.text));

            lcd.OnSessionError(network);
            Engine.Pause(true);
            for (int i = 0; i < 5; i++)
                lcd.OnSessionError(network);
            // One more error, then five sent while the engine is paused, lead after a frame to a
            // third popup, the network error.
            Frames(1);
            Assert.Equal(3, popups.Count);
            Assert.Equal("Network error", popups[2].title.text);
        });
        // Eleven network errors are reported in all, and ten of them write a retry line; the
        // update naming another session leaves the user id and access token unchanged.
        Assert.Equal(10, log.Split('\n').Count(l => l.StartsWith("LCD network error retry")));
        Assert.Equal(userId, lcd.User.userId);
        Assert.Equal("token-1", lcd.AccessToken);
    }
}
