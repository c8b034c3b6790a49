// Stand-in for the LCD account and sign-in SDK (a sign-in service; not rebuilt): Init signs in the
// user whose id the host set (LCDSDK.UserId, 1 unless changed) and reports the session at once;
// linking an account succeeds, and loading one gives the account the host set in LCDSDK.LoadUserId
// (the same user while it is 0).
namespace LCD
{
    public static class LCDSDK
    {
        /// <summary>The events the SDK reports to the game.</summary>
        public interface EventHandler
        {
            void OnRemoteMessage(string message, string extra);
            void OnSDKWebViewProcess(SDKWebViewProcess process);
            void OnSessionError(LCDError error);
            void OnSessionUpdate(string accessToken, User.User user);
        }

        public enum SDKWebViewProcess
        {
            Opened,
            Closed
        }

        /// <summary>The account the stand-in signs in (the host's setting).</summary>
        public static long UserId = 1;

        /// <summary>The account that loading an account gives; 0 gives the signed-in one.</summary>
        public static long LoadUserId;

        public static void Init(EventHandler eventHandler)
        {
            eventHandler.OnSessionUpdate("token-" + UserId, new User.User { userId = UserId });
        }

        /// <summary>The session stays as it is: there is no account service to pause.</summary>
        public static void Pause()
        {
        }

        /// <summary>The session stays as it is: there is no account service to resume.</summary>
        public static void Resume()
        {
        }
    }

    public class LCDError
    {
        public enum ErrorType
        {
            AuthError,
            NetworkError,
            Cancelled
        }

        public ErrorType errorType;
        public int errorCode;
        public string errorMessage;
    }
}

namespace LCD.User
{
    public class User
    {
        public long userId;

        /// <summary>Links the account: succeeds at once.</summary>
        public void LinkAccount(System.Action<LCDError> done)
        {
            done(null);
        }

        /// <summary>Loads an account: answers the new user id (LCDSDK.LoadUserId, or this user) and the old one.</summary>
        public void LoadAccount(System.Action<long, long, LCDError> done)
        {
            done(LCDSDK.LoadUserId != 0 ? LCDSDK.LoadUserId : userId, userId, null);
        }
    }
}
