using UnityEngine;

/// <summary>
/// Shows the errors the game cannot go on from.
/// </summary>
public static class MajorErrorManager
{
    /// <summary>How bad the error is.</summary>
    public enum Situation
    {
        Fatal
    }

    /// <summary>
    /// Shows the error popup: the translated title, the translated message with the code, and one
    /// button that quits the game for a fatal error.
    /// </summary>
    public static void Show(Situation situation, string titleKey, string messageKey, int code)
    {
        Log.Error("Major error {0}: {1} ({2})", situation, messageKey, code);
        StandardPopupDataModel model = Modals.One(titleKey, messageKey, "game_quit_label", situation == Situation.Fatal ? Application.Quit : (System.Action)null);
        model.message = string.Format("{0} ({1})", model.message, code);
        PopupManager.Show(model);
    }
}
