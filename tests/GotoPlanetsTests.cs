/*
 * Clicking the GotoPlanets button, with the shared managers booted, pushes the planet-select
 * screen's entry onto the navigation stack at once.
 */
using UnityEngine;
using Xunit;

public class GotoPlanetsTests : EngineTest
{
    [Fact]
    public void ClickPushesPlanetSelect()
    {
        SectionBTests.Managers();
        GameObject button = new GameObject("GotoPlanets");
        button.AddComponent<GotoPlanets>();
        button.SendMessage("OnClick");
        Assert.IsType<ChoosePlanetController.NavEntry>(NavStack.current);
    }
}
