/*
 * Tests the inventory tabs and rows, the use and get links of inventory items, the rewards inbox
 * with its claim flow, and the store result item. Pool builds a RowPool whose row prefabs each
 * carry a RewardsEntry and an InventoryItemEntry, with labels, an icon and a use toggle. Rows
 * flattens each entry into its name, title, quantity, source, icon sprite and toggle value.
 * Screens are built inactive and wired before activation, and the inbox test registers its screen
 * as a scene builder with Engine.AddScene.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Marvel.Content;
using MarvelProtocol;
using MarvelProtocol.DataModel;
using MarvelProtocol.Profile;
using UnityEngine;
using Xunit;

public class SectionFTests : EngineTest
{
    /// <summary>
    /// A null parent leaves the object at the root, as used for the standalone item components.
    /// </summary>
    static T Add<T>(Component parent) where T : Component
    {
        GameObject go = new GameObject(typeof(T).Name);
        if (parent != null)
            go.transform.parent = parent.transform;
        return go.AddComponent<T>();
    }

    /// <summary>
    /// Each type name becomes an inactive prefab, and a clone's name keeps that type as its prefix.
    /// The scroller and a Collider go on the pool's own object.
    /// </summary>
    static RowPool Pool(GameObject go, MonoBehaviour source, params string[] types)
    {
        RowPool pool = go.AddComponent<RowPool>();
        pool.dataSource = source;
        pool.rowPrefabs = types.Select(name =>
        {
            UIWidget row = new GameObject(name).AddComponent<UIWidget>();
            row.gameObject.SetActive(false);
            RewardsEntry e = row.gameObject.AddComponent<RewardsEntry>();
            e.title = Add<UILabel>(row);
            e.quantity = Add<UILabel>(row);
            e.rewardedFrom = Add<UILabel>(row);
            e.description = Add<UILabel>(row);
            e.icon = Add<UISpriteProxy>(row);
            row.gameObject.AddComponent<InventoryItemEntry>().useToggle = Add<UIToggle>(row);
            return row;
        }).ToArray();
        pool.scroller = go.AddComponent<CamScroller>();
        go.AddComponent<Collider>();
        return pool;
    }

    static string[] Rows(Component list)
    {
        // Fields are joined with single spaces, so an empty label leaves a double space, as in
        // "Currency(Clone)  x50".
        return list.GetComponentsInChildren<RewardsEntry>().Select(r => string.Join(" ", r.name, r.title.text, r.quantity.text,
            r.rewardedFrom.text, r.icon.GetComponent<UISprite>().spriteName, r.GetComponent<InventoryItemEntry>().useToggle.value)).ToArray();
    }

    [Fact]
    public void InventoryShowsTabsInEnumOrderAndTheTabsRows()
    {
        SectionCTests.Boot();
        // The static tab is set before the screen activates, so the first build opens on Currency.
        InventoryDataSource.curTab = InventoryTab.Currency;
        // The negative iso8 balance later shows as "x0" with the use toggle off.
        SessionManager.Instance.UserProfile.Currencies["iso8"] = -5;
        GameObject root = new GameObject("Inventory");
        root.SetActive(false);
        root.AddComponent<TranslateScene>();
        InventoryDataSource inv = root.AddComponent<InventoryDataSource>();
        inv.scroller = Pool(root, inv, "Currency", "CurrencyItem").scroller;
        inv.categoryLabel = Add<UILabel>(inv);
        var tabs = inv.tabEntries = new List<InventoryCategoryEntry>();
        inv.tabButtons = new List<GameObject>();
        // Four tabs are built, one more than the three that get content, so the test also covers
        // hiding a spare tab.
        for (int i = 0; i < 4; i++)
        {
            InventoryCategoryEntry tab = Add<InventoryCategoryEntry>(inv);
            tab.onIcon = Add<UISprite>(tab);
            tab.offIcon = Add<UISprite>(tab);
            // This label under offIcon is the empty marker that the assertion reads through
            // GetChild(0).
            Add<UILabel>(tab.offIcon);
            tab.gameObject.AddComponent<UIToggle>();
            tab.gameObject.AddComponent<Collider>();
            tabs.Add(tab);
            inv.tabButtons.Add(tab.gameObject);
        }
        root.SetActive(true);
        Frames(2);

        // Name, icon, toggle, clickable, empty marker; the fourth entry is hidden.
        Assert.Equal(new[] { "Currency currency_android True True True", "Items items False True False", "InventoryCategoryEntry empty False False True" },
            tabs.Take(3).Select(t => string.Join(" ", t.name, t.onIcon.spriteName, t.GetComponent<UIToggle>().value, t.collider.enabled,
                t.offIcon.transform.GetChild(0).gameObject.activeSelf)));
        Assert.False(tabs[3].gameObject.activeSelf);
        // EnableComingSoon(false) hides that same marker on the empty third tab.
        tabs[2].EnableComingSoon(false);
        Assert.False(tabs[2].offIcon.transform.GetChild(0).gameObject.activeSelf);
        Assert.Equal(new[] { "Currency(Clone) ASCENDIUM x120  currency_asc True", "Currency(Clone) ISO-8 x0  currency_iso8 False" }, Rows(inv));

        // Switching goes through the tab's GameObject. One frame then updates both the category
        // label and the rows.
        inv.TabButtonSwitch(tabs[1].gameObject);
        Frames(1);
        Assert.Equal("Items", inv.categoryLabel.text);
        Assert.Equal(new[] { "CurrencyItem(Clone) XP BOOST x2  item_boost_xp True", "Currency(Clone) SMALL XP PACK x0  item_xp_small False" }, Rows(inv));
    }

    [Fact]
    public void UseAndGetLinksOpenTheirSceneOrPopupAndABadLinkOpensNothing()
    {
        SectionBTests.Managers();
        Model.Instance = Servers.World.Load().DataModel;
        var opened = new List<string>();
        var popups = new List<ImagePopupController>();
        // Each builder records its scene name when loaded, so the test can check the order of
        // opened scenes. The popup scenes also build a popup whose texts are read at the end.
        foreach (string scene in new[] { "PlanetSelect", "StandardPopupScene", "IconPopupScene" })
            Engine.AddScene(scene, () =>
            {
                opened.Add(scene);
                if (scene.EndsWith("PopupScene"))
                    popups.Add(SectionBTests.Popup());
            });
        InventoryItemEntry item = Add<InventoryItemEntry>(null);
        item.useToggle = Add<UIToggle>(item);
        // The opened list expects the use and the get of asc, then the use of iso8. The get with
        // the unknown link "Nowhere" adds no scene and only logs.
        item.SetInventoryEntry(Model.Instance.Inventory["asc"], true);
        item.OnUse();
        item.OnGet();
        item.SetInventoryEntry(Model.Instance.Inventory["iso8"], false);
        item.OnUse();
        Model.Instance.Inventory["iso8"].MoreLink = "Nowhere";
        var log = new StringWriter();
        // Console output is captured only around the bad-link call and restored before the frames
        // run.
        var console = Console.Out;
        Console.SetOut(log);
        item.OnGet();
        Console.SetOut(console);
        Frames(2);
        Assert.Equal(new[] { "IconPopupScene", "PlanetSelect", "StandardPopupScene" }, opened);
        // The asc popup shows the currency_asc image, while the iso8 popup has an empty sprite
        // name.
        Assert.Equal(new[] { "Ascendium Spend Ascendium on suits and boosts. currency_asc", "ISO8 Upgrade your suits with Iso-8. " },
            popups.Select(p => p.title.text + " " + p.message.text + " " + p.image.GetComponent<UISprite>().spriteName));
        Assert.Contains("iso8 -> Nowhere", log.ToString());
    }

    [Fact]
    public void RewardsListByTypeReloadOnAFailedClaimAndClaimAllCreditsThemAndSwapsToTheInventoryTab()
    {
        SectionCTests.Boot();
        // A title label is added to the home screen so the test can see the inventory screen set
        // "Inventory".
        HomeController.Instance.title = Add<UILabel>(HomeController.Instance);
        RewardsDataSource rewards = null;
        Engine.AddScene("InventoryScene", () =>
        {
            GameObject root = new GameObject("InventoryScene");
            root.SetActive(false);
            root.AddComponent<TranslateScene>();
            InventoryController screen = root.AddComponent<InventoryController>();
            screen.rewardsTabToggle = Add<UIToggle>(screen);
            screen.inventoryTabToggle = Add<UIToggle>(screen);
            screen.rewardsBadge = Add<UIWidget>(screen).gameObject;
            screen.rewardsBadgeCount = Add<UILabel>(screen);
            rewards = Add<RewardsDataSource>(screen);
            rewards.scroller = Pool(rewards.gameObject, rewards, "Currency", "Suit", "CurrencyItem");
            rewards.canClaim = Add<UIWidget>(screen).gameObject;
            rewards.cannotClaim = Add<UIWidget>(screen).gameObject;
            root.SetActive(true);
        });
        // Pushing a nav entry with the Inbox tab opens the scene on the rewards tab.
        NavStack.RequestPush(new InventoryController.NavEntry { tab = InventoryController.Tab.Inbox });
        Frames(3);
        var screen = InventoryController.Instance;
        Assert.True(screen.rewardsTabToggle.value);
        Assert.Equal("Inventory", HomeController.Instance.title.text);
        Assert.Equal("3", screen.rewardsBadgeCount.text);
        Assert.Equal(new[] { "Currency(Clone)  x50 DAILY LOGIN currency_asc False", "Suit(Clone) Comet  EVENT suit_comet False",
            "CurrencyItem(Clone)  x3 EVENT item_boost_xp False" }, Rows(rewards));
        Assert.True(rewards.canClaim.activeSelf);

        // n2 is removed on both the client and the server profile. A ClearNotificationsResponse is
        // then handled directly, and the list reloads from the profile with 2 rows instead of 3.
        SessionManager.Instance.UserProfile.Notifications.Remove("n2");
        Servers.Server.Lobby.player.Profile.Notifications.Remove("n2");
        rewards.HandleClearNotificationsResponse(new MessageRegistry.Message(ProfileConstants.moduleId,
            MessageType.ClearNotificationsResponse, new ClearNotificationsResponse()));
        Frames(2);
        Assert.Equal(2, Rows(rewards).Length);

        // The badge stays visible until the claim's answer is processed in the following frames.
        rewards.SendMessage("OnClaim");
        Assert.True(screen.rewardsBadge.activeSelf);
        string log = Logged(() => Frames(3));
        Assert.Contains("Analytics: event_reward from reward_from_daily, Currency asc x50", log);
        Profile profile = SessionManager.Instance.UserProfile;
        Assert.Empty(profile.Notifications);
        // Each claimed amount adds to the booted balance: asc 120 + 50 = 170, and boost_xp 2 + 3 =
        // 5.
        Assert.Equal(new[] { 170, 5 }, new[] { "asc", "boost_xp" }.Select(id => profile.GetCurrency((CurrencyId)id)));
        Assert.False(screen.rewardsBadge.activeSelf);
        Assert.Empty(Rows(rewards));
        // After a claim of all rewards, the current nav entry's tab switches to Inventory and the
        // inventory toggle turns on.
        Assert.Equal(InventoryController.Tab.Inventory, ((InventoryController.NavEntry)NavStack.current).tab);
        Assert.True(screen.inventoryTabToggle.value);
    }

    [Fact]
    public void StoreResultShowsEachRewardTypeAndFallsBackForUnknownOnes()
    {
        SectionBTests.Managers();
        Model.Instance = Servers.World.Load().DataModel;
        StoreResultItem item = Add<StoreResultItem>(null);
        item.description = Add<UILabel>(item);
        item.icon = Add<UISpriteProxy>(item);
        item.rarity = Add<RarityIcons>(item);
        item.rarity.icons = new[] { Add<UIWidget>(item).gameObject, Add<UIWidget>(item).gameObject, Add<UIWidget>(item).gameObject };
        item.newItem = Add<UIWidget>(item).gameObject;
        item.skillLevelUp = Add<UIWidget>(item).gameObject;
        var shown = new List<string>();
        // Each string is "type id situation". "99" parses through Enum.Parse as a numeric
        // RewardType with no name.
        foreach (var r in new[] { "Currency asc None", "Suit suit_comet NewChar", "Suit suit_comet SkillLevelUp", "Suit suit_comet ConvertedToISO8",
            "CurrencyItem boost_xp None", "XpCharacterItem xp_small None", "Suit suit_none NewChar", "99 asc None" }.Select(s => s.Split(' ')))
        {
            // RewardValue 7 appears only where the description shows a count.
            item.SetResult(new Reward { RewardType = Enum.Parse<RewardType>(r[0]), RewardId = r[1], RewardValue = 7, MainSituation = Enum.Parse<RewardSituation>(r[2]) });
            // Each result reads as description, icon sprite, count of active rarity icons (0 when
            // the rarity is hidden), then N for the new-item marker and S for the skill-level-up
            // marker.
            shown.Add(item.description.text + " " + item.icon.GetComponent<UISprite>().spriteName + " " + (item.rarity.gameObject.activeSelf ?
                item.rarity.icons.Count(i => i.activeSelf) : 0) + (item.newItem.activeSelf ? "N" : "") + (item.skillLevelUp.activeSelf ? "S" : ""));
        }
        // ConvertedToISO8 shows the suit as 7 Iso-8. The unknown suit id and the unknown type both
        // fall back to "???" with currency_default.
        Assert.Equal(new[] { "7 Ascendium currency_asc 0", "Comet suit_comet 2N", "Comet suit_comet 2S", "7 Iso-8 currency_iso8 0",
            "7 XP boosts item_boost_xp 0", "7 small XP packs item_xp_small 0",
            "??? currency_default 0", "??? currency_default 0" }, shown);
    }
}
