/*
 * Tests the planet-select list, the planet and mission preview displays, and the pre-match upsell
 * screen. Each screen's component tree is built in code and registered with Engine.AddScene, so it
 * exists only once navigation loads that scene. Planets and PreMatch boot through
 * SectionCTests.Boot, register the builder, trigger navigation, run frames, and return the
 * controller's static Instance. Rows and Icons flatten the rendered children into strings so a
 * whole list can be checked in one assertion. Some tests edit the fake server's profile and push
 * it with SendProfile to watch the list rebuild.
 */
using System;
using System.Linq;
using MarvelProtocol.DataModel;
using MarvelProtocol.Matchmaking;
using MarvelProtocol.Profile;
using Servers;
using UnityEngine;
using Xunit;

public class SectionETests : EngineTest
{
    /// <summary>
    /// Creates a child GameObject named after the component type under parent and returns the new
    /// component. Rows reads these names unless a caller renames the object, as the row prefabs do.
    /// </summary>
    static T Add<T>(Component parent) where T : Component
    {
        GameObject go = new GameObject(typeof(T).Name);
        go.transform.parent = parent.transform;
        return go.AddComponent<T>();
    }

    /// <summary>
    /// The root starts inactive so Unity defers the components' Awake and OnEnable until every
    /// field is wired. The scene builders activate it as their last step.
    /// </summary>
    static T Screen<T>() where T : Component
    {
        GameObject go = new GameObject(typeof(T).Name);
        go.SetActive(false);
        go.AddComponent<TranslateScene>();
        return go.AddComponent<T>();
    }

    /// <summary>
    /// noProgress nulls the local mission progress so the list has nothing to build until a login
    /// brings progress. The mastery level is set to 2 on both the local and the server profile, so
    /// a later SendProfile does not change it.
    /// </summary>
    static ChoosePlanetController Planets(bool noProgress = false)
    {
        SectionCTests.Boot();
        if (noProgress)
            SessionManager.Instance.UserProfile.MissionProgress = null;
        SessionManager.Instance.UserProfile.MissionMasteryLevel = Server.Lobby.player.Profile.MissionMasteryLevel = 2;
        Engine.AddScene("PlanetSelect", () =>
        {
            ChoosePlanetController c = Screen<ChoosePlanetController>();
            c.pane = Add<UIWidget>(Add<UIWidget>(c));
            c.pane.width = 900;
            c.maxExtraBosses = 2;
            c.rows = Add<RowPool>(c);
            c.rows.dataSource = c;
            c.rows.scroller = c.rows.gameObject.AddComponent<CamScroller>();
            // Each prefab's name becomes the row-type prefix that Rows reads back. The prefabs
            // stay inactive and serve only as templates for the pool.
            c.rows.rowPrefabs = new[] { "Normal", "Boss", "NormalLocked", "BossLocked" }.Select(type =>
            {
                PlanetInfoDisplay d = Add<PlanetInfoDisplay>(c);
                d.name = type;
                d.title = Add<UILabel>(d);
                d.progressCur = Add<UILabel>(d);
                d.gameObject.AddComponent<ButtonController>();
                d.gameObject.SetActive(false);
                return d.gameObject.AddComponent<UIWidget>();
            }).ToArray();
            c.gameObject.SetActive(true);
        });
        HomeController.GotoPlanetSelect();
        Frames(8);
        return ChoosePlanetController.Instance;
    }

    static string[] Rows(ChoosePlanetController c)
    {
        // A clone named "Normal(Clone)" with title "Moon" and progress "3" becomes "Normal Moon3".
        // A locked filler with empty labels becomes "NormalLocked ".
        return c.rows.GetComponentsInChildren<PlanetInfoDisplay>().Select(d => d.name.Replace("(Clone)", " ") + d.title.text + d.progressCur.text).ToArray();
    }

    static void Click(ChoosePlanetController c, int row)
    {
        // The row index counts ButtonControllers under the pool, so it matches the order of Rows.
        // The four frames let any scene that the click requests finish loading.
        c.rows.GetComponentsInChildren<ButtonController>()[row].gameObject.SendMessage("OnClick");
        Frames(4);
    }

    [Fact]
    public void PlanetListOfTheSeasonWithFakedProgressBossLockFillersAndPage()
    {
        ChoosePlanetController c = Planets();
        string[] fillers = { "NormalLocked ", "NormalLocked ", "BossLocked " };
        // Mastery 2: s0's planets are of another season, titan is the boss of two unlocks, ceres
        // (mastery 3) is past maxExtraLevels 0, and planets below the mastery are faked as won.
        Assert.Equal(new[] { "Normal Moon3", "Normal Mars1", "Boss Titan3", "Normal Europa0", "Normal Io0", "BossLocked Ganymede0" }
            .Concat(fillers).Concat(fillers), Rows(c));
        // Europa is the first open planet, ganymede the next boss: the view of 3 starts at row 3.
        Assert.Equal(900f, c.rows.scroller.value);

        // Europa and io won: the boss opens. A record of another season is no progress.
        var records = Server.Lobby.player.Profile.MissionProgress;
        // Both records have PlayerWins equal to WinsRequired (5 of 5), so europa and io count as
        // won for mastery 2.
        foreach (string id in new[] { "europa", "io" })
            records[id] = new MissionProgress { PlanetId = id, SeasonId = "s1", MasteryLevel = 2, WinsRequired = 5, PlayerWins = 5 };
        records["titan"] = new MissionProgress { PlanetId = "titan", SeasonId = "s0", MasteryLevel = 1, PlayerWins = 1 };
        // The change is made on the server profile, so it reaches the client only through
        // SendProfile. The three frames let the list rebuild.
        Server.Lobby.SendProfile();
        Frames(3);
        // Skip(2).Take(4) keeps rows 2 to 5, Titan through Ganymede. Ganymede turns from
        // BossLocked into an open Boss, and Titan keeps its faked 3.
        Assert.Equal(new[] { "Boss Titan3", "Normal Europa5", "Normal Io5", "Boss Ganymede0" }, Rows(c).Skip(2).Take(4));
    }

    [Fact]
    public void ALoginWhileTheListWaitsForProgressStillBuildsIt()
    {
        ChoosePlanetController c = Planets(true);
        // With progress null, no row is built at all, fillers included.
        Assert.Empty(Rows(c));
        // The login's answer brings the data model update, then the profile with progress.
        SessionManager.Instance.Login(1, null);
        Frames(4);
        Assert.Equal("Normal Moon3", Rows(c)[0]);
    }

    [Fact]
    public void ChoosingAPlanetNeedsBattleEnergyThenOpensTheParty()
    {
        ChoosePlanetController c = Planets();
        ImagePopupController popup = null;
        // The builder captures the popup so the test can read its title after the click.
        Engine.AddScene("StandardPopupScene", () => popup = SectionBTests.Popup());
        Engine.AddScene("PartyMatchMakingScene", () => new GameObject("Party").AddComponent<PartyMatchMakingController>().slots = new PartyMatchMakingSlot[0]);
        // Row 1 is Mars ("Normal Mars1"). With zero energy the click only shows the popup:
        // missionId stays "" and no party scene loads.
        SessionManager.Instance.UserProfile.Currencies["battle_energy"] = 0;
        Click(c, 1);
        Assert.Equal("Not enough battle energy", popup.title.text);
        Assert.Equal("", PartyMatchMakingManager.Instance.missionId);
        Assert.Null(PartyMatchMakingController.Instance);

        // One unit of energy is enough. The same click then sets missionId to "mars" and loads the
        // party scene.
        SessionManager.Instance.UserProfile.Currencies["battle_energy"] = 1;
        Click(c, 1);
        Assert.Equal("mars", PartyMatchMakingManager.Instance.missionId);
        Assert.NotNull(PartyMatchMakingController.Instance);
    }

    /// <summary>
    /// Loads the server world's data model straight into Model.Instance without a boot. It then
    /// pins TimeUtility.ServerTs to a fixed instant so time-dependent output is the same on every
    /// run.
    /// </summary>
    static void WorldModel()
    {
        Model.Instance = World.Load().DataModel;
        TimeUtility.ServerTs = new DateTimeOffset(2030, 1, 1, 0, 0, 0, TimeSpan.Zero).ToUnixTimeMilliseconds();
    }

    /// <summary>
    /// UISpriteProxy fields are read through the UISprite on the same object, because its
    /// spriteName is what the display set.
    /// </summary>
    static string Sprite(Component c)
    {
        return c.GetComponent<UISprite>().spriteName;
    }

    [Fact]
    public void PlanetInfoDisplayShowsThePlanetAndProgress()
    {
        WorldModel();
        PlanetInfoDisplay d = new GameObject("Planet").AddComponent<PlanetInfoDisplay>();
        // The labels are wired in the order title, subtitle, epBonus, masteryLevel, progressCur,
        // progressMax, which is the order the assertion reads them.
        UILabel[] labels = Enumerable.Range(0, 6).Select(i => Add<UILabel>(d)).ToArray();
        d.title = labels[0]; d.subtitle = labels[1]; d.epBonus = labels[2]; d.masteryLevel = labels[3];
        d.progressCur = labels[4]; d.progressMax = labels[5];
        d.progressVal = Add<UIProgressBar>(d);
        d.recommendedClass = Add<UISpriteProxy>(d);
        d.image = Add<UISpriteProxy>(d);
        d.isBoss = Add<UIToggle>(d);
        d.showDuringSeason = new[] { new GameObject("Event") };
        // The EpMultiplier of 0.5 shows as "1.5x". One win of four shows as "1" and "/4", and the
        // bar's value is 1/4 = 0.25.
        d.SetMission(new MissionProgress { PlanetId = "titan", IsBossPlanet = true, EpMultiplier = 0.5, MasteryLevel = 2, WinsRequired = 4, PlayerWins = 1 });
        Assert.Equal(new[] { "Titan", "Methane seas.", "1.5x", "2", "1", "/4" }, labels.Select(l => l.text));
        Assert.Equal(0.25f, d.progressVal.value);
        Assert.Equal(new[] { "class_support", "planet_titan" }, new[] { Sprite(d.recommendedClass), Sprite(d.image) });
        Assert.True(d.isBoss.value && d.showDuringSeason[0].activeSelf);
    }

    [Fact]
    public void MissionPreviewShowsBigThenNthSmallPosesOrOwnBackground()
    {
        WorldModel();
        MissionPreviewDisplay p = new GameObject("Preview").AddComponent<MissionPreviewDisplay>();
        p.backgroundImageProxy = Add<UISpriteProxy>(p);
        // There are eight pose slots. For moon_assault the first three take the large poses, then
        // small ones follow, and slot 6 is left with no sprite.
        p.previewImageProxies = Enumerable.Range(0, 8).Select(i => Add<UISpriteProxy>(p)).ToArray();
        p.SetMission("moon_assault");
        Assert.Equal("map_crater", Sprite(p.backgroundImageProxy));
        Assert.Equal(new[] { "nova_large", "crate_large", "turret_large", "crate_small_1", "crate_small_2", "nova_small_1", null, "turret_small_1" },
            p.previewImageProxies.Select(Sprite));
        // Calling SetMission again replaces the background: mars_survival shows "mission_mars"
        // rather than a map sprite.
        p.SetMission("mars_survival");
        Assert.Equal("mission_mars", Sprite(p.backgroundImageProxy));
    }

    static UpsellController PreMatch(float idleSeconds = 0)
    {
        SectionCTests.Boot();
        // Idle time passes in 0.25 s ticks after the boot and before the match flow starts. The
        // warmup test uses this to show that idle time does not shorten the countdown.
        for (float t = 0; t < idleSeconds; t += 0.25f)
            Engine.Tick(0.25f);
        Engine.AddScene("UpsellSubscreen", () =>
        {
            UpsellController u = Screen<UpsellController>();
            u.beChoiceParent = Add<UIWidget>(u).gameObject;
            u.situationParent = Add<UIWidget>(u).gameObject;
            u.previewDisplayParent = Add<UIWidget>(u).gameObject;
            // The situation widget starts anchored to the root at x 300, so the off-day test can
            // see the anchor removed and x reset.
            u.situationParent.GetComponent<UIWidget>().SetAnchor(u.transform);
            u.situationParent.transform.localPosition = new Vector3(300, 40, 0);
            u.title = Add<UILabel>(u); u.missionType = Add<UILabel>(u); u.message = Add<UILabel>(u);
            u.difficultyText = Add<UILabel>(u); u.epMultiplier = Add<UILabel>(u); u.countdownLabel = Add<UILabel>(u);
            u.template = Add<UISprite>(Add<UIGrid>(u)).gameObject;
            u.rankEpParent = Add<UIWidget>(u).gameObject;
            u.rankEps = Enumerable.Range(0, 3).Select(i => Add<UILabel>(u.rankEpParent.transform)).ToList();
            u.gameObject.SetActive(true);
        });
        // Creating a "moon" party and starting at once leads to the upsell scene. The frames
        // between the calls let each step's answer arrive.
        PartyMatchMakingManager.Instance.CreateParty("moon", null, null);
        Frames(3);
        PartyMatchMakingManager.Instance.StartGameNow();
        Frames(5);
        return UpsellController.Instance;
    }

    static string[] Icons(UpsellController u)
    {
        // Reads every sprite under the template's grid and drops the first 16 characters of each
        // name, leaving the "on" or "off" suffix that the tests compare.
        return u.template.transform.parent.GetComponentsInChildren<UISprite>().Select(s => s.spriteName.Substring(16)).ToArray();
    }

    [Fact]
    public void PreMatchShowsTheMissionAndOffDaysDropRankEps()
    {
        UpsellController u = PreMatch();
        // Five fixed labels come first, then the three rank EP labels in rank order: 120, 80, 40.
        Assert.Equal(new[] { "Crater Assault", "Assault", "Take the crater base before the enemy digs in.", "Normal", "1.5x", "120EP", "80EP", "40EP" },
            new[] { u.title, u.missionType, u.message, u.difficultyText, u.epMultiplier }.Concat(u.rankEps).Select(l => l.text));
        Assert.Equal(new[] { "on", "on", "on", "off", "off" }, Icons(u));
        Assert.True(u.rankEpParent.activeSelf);

        // The season's event type is changed before OnReady, so OnReady takes the off-day branch.
        Season.Current.EventType = EventType.Offday;
        u.OnReady(new MatchResult { MissionId = "moon_assault", Stars = 6 });
        // After an off-day OnReady with Stars 6, the grid holds seven "on" icons and the rank EPs
        // hide. The situation widget loses its anchor and moves from (300, 40) to (0, 40).
        Assert.Equal(Enumerable.Repeat("on", 7), Icons(u));
        Assert.False(u.rankEpParent.activeSelf);
        Assert.Null(u.situationParent.GetComponent<UIWidget>().anchor);
        Assert.Equal(new Vector3(0, 40, 0), u.situationParent.transform.localPosition);
    }

    [Fact]
    public void PreMatchCountdownEndHidesBoostsAndBoostIsZeroBased()
    {
        UpsellController u = PreMatch();
        // 18 seconds pass as 72 ticks of 0.25 s, and the countdown is still running with the boost
        // choices shown.
        for (int i = 0; i < 18 * 4; i++)
            Engine.Tick(0.25f);
        Assert.True(u.beChoiceParent.activeSelf);
        Assert.NotEqual("0", u.countdownLabel.text);
        // Another 6 seconds (24 ticks) bring the label to "0" and hide the boost choices.
        for (int i = 0; i < 6 * 4; i++)
            Engine.Tick(0.25f);
        Assert.Equal("0", u.countdownLabel.text);
        Assert.False(u.beChoiceParent.activeSelf);

        // Sending choice 2 records one boost on the server's game with Choice 1.
        u.gameObject.SendMessage("OnBEChoice", 2);
        Assert.Equal(new short[] { 1 }, Server.Game.Boosts.Select(b => b.Choice));
    }

    [Fact]
    public void PreMatchCountdownAfterAMinuteOfFramesStartsAtTheWarmup()
    {
        // After 60 idle seconds (240 ticks) before the match, the countdown still opens at "20"
        // with the boost choices visible.
        UpsellController u = PreMatch(60);
        Assert.Equal("20", u.countdownLabel.text);
        Assert.True(u.beChoiceParent.activeSelf);
    }
}
