/// <summary>
/// The party screen.
/// </summary>
public class PartyMatchMakingController : MySubscreen<PartyMatchMakingController>
{
    /// <summary>Shows the party screen.</summary>
    new public class NavEntry : BaseNavEntry
    {
        public NavEntry()
        {
            myScene = SceneRegistry.Scene.PartyMatchMakingScene;
        }
    }
}
