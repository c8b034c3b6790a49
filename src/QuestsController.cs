/// <summary>
/// The side menu's quests screen; all behaviour comes from HamburgerSubscreen.
/// </summary>
public class QuestsController : HamburgerSubscreen<QuestsController>
{
}
