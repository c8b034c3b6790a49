/// <summary>
/// The side menu's forums screen; all behaviour comes from HamburgerSubscreen.
/// </summary>
public class ForumsController : HamburgerSubscreen<ForumsController>
{
}
