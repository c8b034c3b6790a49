/*
 * Builds each scene the game asks for in code, starts the game from a boot object, then plays
 * through it: it ticks frames until a screen appears, sends OnClick to buttons as a tap would, and
 * prints what each screen's labels and sprites hold. The scene builders create each screen
 * inactive, wire every field, then activate it. Child and Button do the wiring and RunUntil does
 * the waiting. Each step needs the previous screen to have opened, so a wait that runs out ends
 * the run through Fail with exit code 1, and reaching the end returns 0.
 */
using System;
using UnityEngine;

/// <summary>
/// Does Unity's part and no more: gives the engine the content of the scenes the game opens, adds
/// the boot object with StartupManager, runs frames and prints what the screens show.
/// </summary>
public static class Program
{
    public static int Main()
    {
        // Registers a builder for each scene name; the builders create the objects and components
        // that the screen's controller reads.
        Engine.AddScene("BackgroundSubscreen", () =>
        {
            GameObject background = new GameObject("Background");
            background.AddComponent<BackgroundController>();
            Child<UIWidget>(background, "Backdrop");
        });
        Engine.AddScene("HomeScene", () =>
        {
            GameObject home = new GameObject("Home");
            home.AddComponent<HomeController>().title = Child<UILabel>(home, "Title");
            home.GetComponent<HomeController>().title.text = "Home";
            Child<GotoPlanets>(home, "GotoPlanets");
            // The toggles are named after scenes because HomeController.ShowHamburgerTab turns on
            // the toggle whose name equals the scene's ToString().
            foreach (string tab in new[] { "QuestsScene", "SettingsScene", "HelpScene", "ForumsScene", "ProfileManageScene" })
                Child<UIToggle>(home, tab);
        });
        Engine.AddScene("PlanetSelect", PlanetSelect);
        Engine.AddScene("PartyMatchMakingScene", PartyMatchMaking);
        Engine.AddScene("UpsellSubscreen", Upsell);

        new GameObject("Boot").AddComponent<StartupManager>();
        // The default budget of 600 frames is the limit for start-up to reach the home screen;
        // after that the run fails.
        if (!RunUntil(() => HomeController.Instance != null))
            return Fail("the home screen did not open");

        var profile = SessionManager.Instance.UserProfile;
        Console.WriteLine("Signed in: {0} (player {1})", profile.GamerTag, profile.PlayerId);
        Console.WriteLine("Home screen: {0}", HomeController.Instance.title.text);
        foreach (UIToggle tab in HomeController.Instance.GetComponentsInChildren<UIToggle>())
            Console.WriteLine("  side menu: {0}", tab.name);

        HomeController.Instance.GetComponentInChildren<GotoPlanets>().gameObject.SendMessage("OnClick");
        // The planet screen counts as open only once its scroller's camera is enabled, not merely
        // once the controller exists.
        if (!RunUntil(() => ChoosePlanetController.Instance != null && ChoosePlanetController.Instance.rows.scroller.camera.enabled))
            return Fail("the planet select screen did not open");
        // A done test that is never true turns RunUntil into a plain wait, here exactly 2 ticks
        // before the rows are read.
        RunUntil(() => false, 2);
        Console.WriteLine("Planet select: {0}", HomeController.Instance.title.text);
        ButtonController open = null;
        foreach (Transform row in ChoosePlanetController.Instance.rows.transform)
        {
            PlanetInfoDisplay planet = row.GetComponent<PlanetInfoDisplay>();
            // An empty title prints as "-". The row name drops any "(Clone)" suffix, which Unity
            // appends to instantiated copies, so a copy of the BossLocked prefab prints as
            // BossLocked.
            Console.WriteLine("  {0,-9} {1,-13} {2}{3,-3} {4}", planet.title.text == "" ? "-" : planet.title.text,
                row.name.Replace("(Clone)", ""), planet.progressCur.text, planet.progressMax.text, planet.lockedString.text);
            // Only Normal and Boss rows carry a ButtonController (see PlanetSelect), so locked
            // rows give null here and the first clickable row is kept.
            if (open == null)
                open = row.GetComponent<ButtonController>();
        }

        // ButtonController.OnClick forwards its functionName to its target only while the button
        // is enabled.
        open.gameObject.SendMessage("OnClick");
        if (!RunUntil(() => PartyMatchMakingController.Instance != null))
            return Fail("the party screen did not open");
        Console.WriteLine("Party screen opened for planet {0}", PartyMatchMakingManager.Instance.missionId);
        PartyMatchMakingController party = PartyMatchMakingController.Instance;
        RunUntil(() => false, 2);
        // Button in PartyMatchMaking set this UIButtonMessage to send OnInvite to the party screen
        // object.
        party.slots[0].inviteButton.SendMessage("OnClick");
        RunUntil(() => false, 3);
        // A slot whose spinner shows is inviting. Otherwise a visible invite button means vacant,
        // and with neither the slot holds a member.
        foreach (PartyMatchMakingSlot slot in party.slots)
            Console.WriteLine("  slot: {0,-8} {1}", slot.spinner.activeSelf ? "inviting" : slot.inviteButton.activeSelf ? "vacant" : "member",
                slot.gamertag.text);

        // Play is found by its object name among the party screen's button messages; Button gave
        // it that name and the OnPlay message.
        Array.Find(party.GetComponentsInChildren<UIButtonMessage>(), button => button.name == "Play").SendMessage("OnClick");
        // The wait needs a non-empty title as well as the controller, so the pre-match texts are
        // filled before they are printed.
        if (!RunUntil(() => UpsellController.Instance != null && UpsellController.Instance.title.text != ""))
            return Fail("the pre-match screen did not open");
        RunUntil(() => false, 60);
        UpsellController upsell = UpsellController.Instance;
        Console.WriteLine("Pre-match: {0} ({1}, {2}), EP {3}, starts in {4}", upsell.title.text, upsell.missionType.text,
            upsell.difficultyText.text, upsell.epMultiplier.text, upsell.countdownLabel.text);
        Console.WriteLine("  {0}", upsell.message.text);
        // The template icon sits under the Icons grid, so its parent's UISprites are all the icons
        // on the grid, the template included.
        foreach (UISprite icon in upsell.template.transform.parent.GetComponentsInChildren<UISprite>())
            Console.Write("  " + icon.spriteName);
        Console.WriteLine();
        // Rank EPs print only while their parent object is active; otherwise the note on the next
        // line replaces them.
        foreach (UILabel ep in upsell.rankEps)
            Console.Write(upsell.rankEpParent.activeSelf ? "  rank EP " + ep.text : "");
        Console.WriteLine(upsell.rankEpParent.activeSelf ? "" : "  (off day: no rank EPs)");
        Console.Write("  preview: " + upsell.previewDisplay.backgroundImageProxy.GetComponent<UISprite>().spriteName);
        foreach (UISpriteProxy pose in upsell.previewDisplay.previewImageProxies)
            Console.Write(" " + pose.GetComponent<UISprite>().spriteName);
        Console.WriteLine();
        return 0;
    }

    /// <summary>The planet select scene: the screen with its pane and its pool of planet rows.</summary>
    static void PlanetSelect()
    {
        GameObject screen = new GameObject("PlanetSelect");
        // Unity holds back Awake for components on an inactive object until it activates. Every
        // field below is therefore set before the controller's Awake runs at the final
        // SetActive(true).
        screen.SetActive(false);
        screen.AddComponent<TranslateScene>();
        ChoosePlanetController planets = screen.AddComponent<ChoosePlanetController>();
        planets.pane = Child<UIWidget>(Child<UIWidget>(screen, "Panel").gameObject, "Pane");
        planets.pane.width = 900;
        planets.maxExtraLevels = 1;
        planets.maxExtraBosses = 2;
        planets.rows = Child<RowPool>(screen, "Rows");
        planets.rows.dataSource = planets;
        planets.rows.scroller = planets.rows.gameObject.AddComponent<CamScroller>();
        planets.rows.rowSize = 300;
        // Slots follow the order of types: 0 Normal, 1 Boss, 2 NormalLocked, 3 BossLocked.
        planets.rows.rowPrefabs = new UIWidget[4];
        string[] types = { "Normal", "Boss", "NormalLocked", "BossLocked" };
        for (int i = 0; i < 4; i++)
        {
            UIWidget row = Child<UIWidget>(screen, types[i]);
            // The prefab rows stay inactive, so activating the screen at the end does not wake
            // their own components.
            row.gameObject.SetActive(false);
            PlanetInfoDisplay display = row.gameObject.AddComponent<PlanetInfoDisplay>();
            display.title = Child<UILabel>(row.gameObject, "Title");
            display.progressCur = Child<UILabel>(row.gameObject, "Wins");
            display.progressMax = Child<UILabel>(row.gameObject, "WinsRequired");
            display.lockedString = Child<UILabel>(row.gameObject, "Locked");
            // Only the unlocked types, indexes 0 and 1, can be clicked.
            if (i < 2)
                row.gameObject.AddComponent<ButtonController>();
            planets.rows.rowPrefabs[i] = row;
        }
        screen.SetActive(true);
    }

    /// <summary>The party scene: four slots (invite button, spinner, details with the gamer tag and character) and Play.</summary>
    static void PartyMatchMaking()
    {
        GameObject screen = new GameObject("Party");
        // Built inactive like PlanetSelect, so the controller wakes with all four slots wired.
        screen.SetActive(false);
        screen.AddComponent<TranslateScene>();
        PartyMatchMakingController party = screen.AddComponent<PartyMatchMakingController>();
        party.slots = new PartyMatchMakingSlot[4];
        for (int i = 0; i < 4; i++)
        {
            // All four slots share the name Slot; they are reached through party.slots, not by
            // name.
            PartyMatchMakingSlot slot = party.slots[i] = Child<PartyMatchMakingSlot>(screen, "Slot");
            slot.inviteButton = Button(slot.gameObject, "Invite", screen, "OnInvite");
            slot.spinner = Child<UISprite>(slot.gameObject, "Spinner").gameObject;
            slot.playerDetails = Child<UIWidget>(slot.gameObject, "Details").gameObject;
            slot.gamertag = Child<UILabel>(slot.playerDetails, "GamerTag");
            CharacterInfoDisplay character = Child<CharacterInfoDisplay>(slot.playerDetails, "Character");
            character.portrait = Child<UISprite>(character.gameObject, "Portrait");
            character.rarityFrame = Child<UISprite>(character.gameObject, "Rarity");
            character.level = Child<UILabel>(character.gameObject, "Level");
        }
        Button(screen, "Play", screen, "OnPlay");
        screen.SetActive(true);
    }

    /// <summary>
    /// Adds a child with a UIButtonMessage whose click sends message to target. It returns the
    /// child object so a slot can keep it as its invite button.
    /// </summary>
    static GameObject Button(GameObject parent, string name, GameObject target, string message)
    {
        UIButtonMessage button = Child<UIButtonMessage>(parent, name);
        button.target = target;
        button.functionName = message;
        return button.gameObject;
    }

    /// <summary>The pre-match scene: mission texts, difficulty icons, rank EPs, preview and boost buttons.</summary>
    static void Upsell()
    {
        GameObject screen = new GameObject("Upsell");
        screen.SetActive(false);
        screen.AddComponent<TranslateScene>();
        UpsellController upsell = screen.AddComponent<UpsellController>();
        // BoostButtons and RankEps are new root objects, not children of the screen.
        upsell.beChoiceParent = new GameObject("BoostButtons");
        upsell.situationParent = Child<UIWidget>(screen, "Situation").gameObject;
        upsell.missionType = Child<UILabel>(screen, "Mode");
        upsell.title = Child<UILabel>(screen, "Title");
        upsell.message = Child<UILabel>(screen, "Blurb");
        upsell.difficultyText = Child<UILabel>(screen, "Difficulty");
        upsell.epMultiplier = Child<UILabel>(screen, "EpMultiplier");
        upsell.countdownLabel = Child<UILabel>(screen, "Countdown");
        upsell.template = Child<UISprite>(Child<UIGrid>(screen, "Icons").gameObject, "Icon").gameObject;
        upsell.rankEpParent = new GameObject("RankEps");
        upsell.rankEps = new System.Collections.Generic.List<UILabel>();
        for (int i = 0; i < 3; i++)
            upsell.rankEps.Add(Child<UILabel>(upsell.rankEpParent, "RankEp"));
        upsell.previewDisplayParent = Child<UIWidget>(screen, "Preview").gameObject;
        upsell.previewDisplay = upsell.previewDisplayParent.AddComponent<MissionPreviewDisplay>();
        upsell.previewDisplay.backgroundImageProxy = Child<UISpriteProxy>(upsell.previewDisplayParent, "Background");
        upsell.previewDisplay.previewImageProxies = new UISpriteProxy[8];
        for (int i = 0; i < 8; i++)
            upsell.previewDisplay.previewImageProxies[i] = Child<UISpriteProxy>(upsell.previewDisplayParent, "Pose");
        // RequireComponent on HideSubscreenOnLoad makes Unity add a UIWidget to Content, and its
        // Awake sets that widget to alpha 0 once the screen activates.
        Child<HideSubscreenOnLoad>(screen, "Content");
        screen.SetActive(true);
    }

    /// <summary>
    /// Creates an object named name under parent and returns the T added to it. Under an inactive
    /// parent the new component does not wake until the parent activates.
    /// </summary>
    static T Child<T>(GameObject parent, string name) where T : Component
    {
        GameObject child = new GameObject(name);
        child.transform.parent = parent.transform;
        return child.AddComponent<T>();
    }

    /// <summary>
    /// Ticks at most frames times, checking done before each tick, then returns done(), so true
    /// means the condition held within the budget. With frames 2 and a done that is always false,
    /// it ticks twice and returns false.
    /// </summary>
    static bool RunUntil(Func<bool> done, int frames = 600)
    {
        for (int frame = 0; frame < frames && !done(); frame++)
            Engine.Tick();
        return done();
    }

    /// <summary>
    /// Prints the reason and returns 1, which Main passes back as its exit code.
    /// </summary>
    static int Fail(string what)
    {
        Console.WriteLine("Example failed: " + what);
        return 1;
    }
}
