/// <summary>
/// The side menu's help screen; all behaviour comes from HamburgerSubscreen.
/// </summary>
public class HelpController : HamburgerSubscreen<HelpController>
{
}
