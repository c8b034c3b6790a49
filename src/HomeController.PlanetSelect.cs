/// <summary>
/// The home screen's way to the planet select screen.
/// </summary>
public partial class HomeController
{
    /// <summary>Pushes the planet select screen.</summary>
    public static void GotoPlanetSelect()
    {
        NavStack.RequestPush(new ChoosePlanetController.NavEntry());
    }
}
