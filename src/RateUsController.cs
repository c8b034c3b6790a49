using MarvelProtocol.DataModel;
using UnityEngine;

/// <summary>
/// Asks the player once to rate the game, after the number of planet choices the setting
/// rateUsPlayCount names (0 or unset: never).
/// </summary>
public static class RateUsController
{
    private const string PlayCountKey = "rate_us_play_count";
    private const string AskedKey = "rate_us_asked";

    /// <summary>Shows the rate-us popup when the player has played enough and was not asked yet.</summary>
    public static void ShowRateUsPopup()
    {
        Model model = Model.Instance;
        int needed = model.GetIntSetting(Model.Setting.rateUsPlayCount, 0);
        if (needed <= 0 || PlayerPrefs.GetInt(PlayCountKey) < needed || PlayerPrefs.GetInt(AskedKey) == 1)
            return;
        PlayerPrefs.SetInt(AskedKey, 1);
        TranslateManager strings = Singleton<TranslateManager>.Instance;
        PopupManager.Show(new StandardPopupDataModel
        {
            scene = SceneRegistry.Scene.StandardPopupScene,
            title = strings.Get("rate_us_title", null),
            message = strings.Get("rate_us_body", null),
            leftLabel = strings.Get("rate_us_later", null),
            rightLabel = strings.Get("rate_us_rate", null),
            rightAction = () => Application.OpenURL(model.Settings[Model.Setting.rateUsUrl])
        });
    }

    /// <summary>Counts one more play.</summary>
    public static void SetRateUsPlayCount()
    {
        PlayerPrefs.SetInt(PlayCountKey, PlayerPrefs.GetInt(PlayCountKey) + 1);
    }
}
