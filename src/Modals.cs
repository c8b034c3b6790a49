using System;

/// <summary>
/// Popup models built from translation keys.
/// </summary>
public static class Modals
{
    /// <summary>A one-button standard popup with the keys' translations.</summary>
    public static StandardPopupDataModel One(string titleKey, string bodyKey, string labelKey, Action action)
    {
        TranslateManager strings = Singleton<TranslateManager>.Instance;
        return StandardPopupDataModel.One(strings.Get(titleKey, null), strings.Get(bodyKey, null), strings.Get(labelKey, null), action);
    }
}
