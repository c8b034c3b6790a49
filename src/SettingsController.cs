/// <summary>
/// The side menu's settings screen; all behaviour comes from HamburgerSubscreen.
/// </summary>
public class SettingsController : HamburgerSubscreen<SettingsController>
{
}
