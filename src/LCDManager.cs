/*
 * Keeps one persistent object that starts the LCD SDK, registers itself as its event handler and
 * stores the user and access token from each valid session update. App pause and resume pass
 * through to the SDK. Session errors become fatal error screens, except network errors, which
 * resume the SDK for a limited number of retries before giving up.
 */
using UnityEngine;
using System.Collections;
using LCD;
using LCD.User;

public class LCDManager : MonoBehaviour, LCD.LCDSDK.EventHandler
{
    /// <summary>
    /// retryCount values 0 through 4 each resume and count up, so the sixth network error in a row
    /// is fatal.
    /// </summary>
    private const int maxRetryCount = 5;
    public static LCDManager Instance = null;

    public User User;
    public string AccessToken;

    private int retryCount = 0;

    public IEnumerator EnterLCDCriticalSection()
    {
        yield break;
    }

    public void ExitLCDCriticalSection()
    {
    }

    void Awake()
    {
        // The SDK gets this object as its handler first; then the object survives scene loads and
        // becomes the static instance.
        LCD.LCDSDK.Init(this);
        DontDestroyOnLoad(this);
        Instance = this;
    }

    void OnApplicationPause(bool pauseStatus)
    {
        if (Instance == null)
            return;

        Log.Debug("LCDManager.OnApplicationPause, pauseStatus = " + pauseStatus);
        if (pauseStatus == true)
        {
            LCD.LCDSDK.Pause();
        }
        else
        {
            LCD.LCDSDK.Resume();
        }
        // Any pause or resume starts the retry budget over.
        retryCount = 0;
    }

    public void OnRemoteMessage(string message, string extra)
    {
        Log.Error("LCDManager.OnRemoteMessage, message = " + message + ", extra = " + extra);
    }

    public void OnSDKWebViewProcess(LCD.LCDSDK.SDKWebViewProcess process)
    {
        Log.Debug("LCDManager.OnSDKWebViewProcess, process = " + process);
    }

    string Translate(string key)
    {
        string value = key;
        // TryGet must assign its out argument even on failure, so value is reset to the key when
        // the lookup fails.
        if (!Singleton<TranslateManager>.Instance.TryGet(key, out value))
        {
            Log.Debug("LCDManager.Translate wants missing localization key from TranslateManager {0}", key);
            value = key;
        }
        return value;
    }

    public void OnSessionError(LCDError error)
    {
        LCDError.ErrorType type = error.errorType;
        int code = error.errorCode;
        string message = error.errorMessage;
        // Error types not listed fall through with only the debug log below.
        switch (type)
        {
            case LCDError.ErrorType.AuthError:
                // Only code 401 gets the authentication message; any other auth code shows the
                // unexpected-error message.
                if (code == 401)
                {
                    MajorErrorManager.Show(MajorErrorManager.Situation.Fatal, "lcd_session_auth_error", "lcd_session_auth_error_message", code);
                }
                else
                {
                    MajorErrorManager.Show(MajorErrorManager.Situation.Fatal, "lcd_session_unexpected_error", "lcd_session_unexpected_error_message", code);
                }
                break;
            case LCDError.ErrorType.NetworkError:
                if (retryCount >= maxRetryCount)
                {
                    MajorErrorManager.Show(MajorErrorManager.Situation.Fatal, "lcd_session_network_error", "lcd_session_network_error_message", code);
                }
                else
                {
                    LCD.LCDSDK.Resume();
                    retryCount++;
                    Log.Debug("LCD network error retry # {0}", retryCount);
                }
                break;
            case LCDError.ErrorType.Cancelled:
                MajorErrorManager.Show(MajorErrorManager.Situation.Fatal, "lcd_session_cancel_error", "lcd_session_cancel_error_message", code);
                break;
        }
        Log.Debug("LCDManager.OnSessionError, type = " + type + ", code = " + code + ", msg = " + message);
    }

    public void OnSessionUpdate(string accessToken, LCD.User.User user)
    {
        Log.Debug("LCDManager.OnSessionUpdate, user.userId = " + user.userId);
        // An update with userId -1 leaves the stored user, token and retry count untouched.
        if (user.userId != -1)
        {
            this.User = user;
            this.AccessToken = accessToken;
            retryCount = 0;
        }
    }
}
