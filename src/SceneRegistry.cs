/// <summary>
/// The game's scenes. A scene loads by its enum name.
/// </summary>
public static class SceneRegistry
{
    /// <summary>A scene of the game.</summary>
    public enum Scene
    {
        HomeScene,
        SecondaryHomeScene,
        BackgroundSubscreen,
        PlanetSelect,
        PartyMatchMakingScene,
        UpsellSubscreen,
        InventoryScene,
        ProfileManageScene,
        QuestsScene,
        SettingsScene,
        HelpScene,
        ForumsScene,
        SiteScene,
        StandardPopupScene,
        ImagePopupScene,
        IconPopupScene
    }
}
