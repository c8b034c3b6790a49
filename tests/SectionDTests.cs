/*
 * Checks the party matchmaking manager against the lobby and game servers, then the party slot
 * widget and the party screen built from four slots. Boot() starts the game through
 * SectionCTests.Boot and takes the manager singleton. Party() also creates a party, and Invite()
 * sends a single invite by message. Server round trips are given three frames, so most actions are
 * followed by Frames(3) before their results are read. Server.Lobby and Server.Game calls drive
 * the other side: a friend's invite, a player leaving and a mission's end.
 */
using System.Collections.Generic;
using System.Linq;
using MarvelProtocol.DataModel;
using MarvelProtocol.Matchmaking;
using MarvelProtocol.Profile;
using Servers;
using UnityEngine;
using Xunit;

public class SectionDTests : EngineTest
{
    static PartyMatchMakingManager Boot()
    {
        SectionCTests.Boot();
        return PartyMatchMakingManager.Instance;
    }

    static PartyMatchMakingManager Party(string planet)
    {
        PartyMatchMakingManager m = Boot();
        // Null success and failure callbacks are accepted, and three frames give the server time
        // to answer.
        m.CreateParty(planet, null, null);
        Frames(3);
        return m;
    }

    static void Invite(PartyMatchMakingManager m, long playerId)
    {
        // Nothing in src calls the one-friend invite but a message, as Unity sends to private methods.
        m.gameObject.SendMessage("SendPartyInvite", playerId);
        Frames(3);
    }

    [Fact]
    public void CreateSucceedsOnceAndASecondOrRefusedCreateFails()
    {
        PartyMatchMakingManager m = Boot();
        int ok = 0, fail = 0, changed = 0, disbanded = 0;
        m.PartyMembershipChanged += members => changed++;
        m.PartyDisbanded += (leader, byLeader) => disbanded++;
        m.CreateParty("moon", () => ok++, () => fail++);
        // A second create while the first is pending fails at once, before any frame runs.
        m.CreateParty("mars", () => ok++, () => fail++);
        Assert.Equal(1, fail);
        Frames(3);
        Assert.Equal(1, ok);
        Assert.Equal(1, changed); // the status was asked for
        Assert.Equal("moon", m.missionId);
        Assert.True(m.isLocalPlayerPartyLeader);

        m.MatchMakingComplete(); // the local party goes; the server's stays, so it refuses a new one
        m.CreateParty("mars", () => ok++, () => fail++);
        Frames(3);
        Assert.Equal(1, ok);
        Assert.Equal(2, fail);
        // Two disband events have fired by now, and the cleared state is an empty missionId and a
        // leaderId of 0.
        Assert.Equal(2, disbanded);
        Assert.Equal("", m.missionId);
        Assert.Equal(0, m.leaderId);
    }

    [Fact]
    public void InvitesAreRefusedWithNoPartyWhenFullOrForAMember()
    {
        // Each refused invite, had it gone out, would be refused by the server and disband the party.
        PartyMatchMakingManager m = Boot();
        // With no party yet, inviting all friends is refused.
        m.InviteAllOnlineFriends();
        m.CreateParty("moon", null, null);
        Frames(3);
        Invite(m, 2);
        // The second invite to player 2 is refused because 2 is already a member; memberCount
        // counts invited players only, so it is 1 here.
        Invite(m, 2);
        Assert.Equal("moon", m.missionId);
        Assert.Equal(1, m.memberCount);
        Assert.True(m.PartyContains(2));

        m.InviteAllOnlineFriends();
        Frames(3);
        Assert.True(m.isPartyFull);
        Assert.False(m.PartyContains(3)); // offline
        // With four members the party is full, so the invite to player 3 and the further
        // invite-all are refused and the party stays.
        Invite(m, 3);
        m.InviteAllOnlineFriends();
        Frames(3);
        Assert.Equal("moon", m.missionId);
        Assert.Equal(4, m.memberCount);
    }

    [Fact]
    public void StatusUpdatesRaiseJoinedLeftAndChanged()
    {
        PartyMatchMakingManager m = Party("moon");
        List<string> events = new List<string>();
        m.MemberJoined += p => events.Add("+" + p.GamerTag);
        m.MemberLeft += p => events.Add("-" + p.GamerTag);
        m.PartyMembershipChanged += members => events.Add(string.Join(",", members.Select(p => p.GamerTag)));
        m.InviteAllOnlineFriends();
        Frames(3);
        Server.Lobby.LeaveParty(2, 1);
        Frames(3);
        // Each join raises its own event, then one changed event lists all four; player 2 leaving
        // raises its leave event ahead of the shorter list.
        Assert.Equal(new[] { "+Quasar", "+Nebula", "+Comet", "+Zenith", "Quasar,Nebula,Comet,Zenith", "-Quasar", "Nebula,Comet,Zenith" }, events);
    }

    [Fact]
    public void IncomingInvitesExpireAndAreAcceptedOneAtATime()
    {
        PartyMatchMakingManager m = Boot();
        List<long> received = new List<long>(), accepted = new List<long>();
        m.ReceivedPartyInvite += i => received.Add(i.leaderId);
        m.AcceptedPartyInvite += leader => accepted.Add(leader);
        Server.Lobby.InviteFromFriend(2, "moon");
        Frames(3);
        // The invite outlives a tick of partyInviteTimeout − 1 but not a further tick of 2.
        Engine.Tick(m.partyInviteTimeout - 1);
        Assert.Single(m.GetPendingPartyInvites());
        Engine.Tick(2);
        Assert.Empty(m.GetPendingPartyInvites());

        Server.Lobby.InviteFromFriend(2, "moon");
        Server.Lobby.InviteFromFriend(4, "mars");
        Frames(3);
        // Received invites are counted per arrival, so the expired one from player 2 is in the
        // list along with its repeat.
        Assert.Equal(new long[] { 2, 2, 4 }, received);
        Assert.True(m.canJoinParty);
        m.AcceptPartyInvite("moon", 2);
        // Accepting the second invite while the first is being accepted is refused at once, so
        // only leader 2 appears in accepted. After joining, canJoinParty is false and player 4's
        // invite stays pending.
        m.AcceptPartyInvite("mars", 4);
        Assert.Equal(new long[] { 2 }, accepted);
        Frames(3);
        Assert.Equal(2, m.leaderId);
        Assert.Equal("moon", m.missionId);
        Assert.True(m.PartyContains(1));
        Assert.False(m.canJoinParty);
        Assert.Equal(4, m.GetPendingPartyInvites().Single().leaderId);
    }

    [Fact]
    public void DeclinedInviteGoesAndAcceptingItFailsAndDisbands()
    {
        PartyMatchMakingManager m = Boot();
        List<string> events = new List<string>();
        m.DeclinedPartyInvite += leader => events.Add("declined " + leader);
        m.AcceptPartyInviteFailed += () => events.Add("failed");
        m.PartyDisbanded += (leader, byLeader) => events.Add("disbanded " + leader);
        Server.Lobby.InviteFromFriend(2, "moon");
        Frames(3);
        // Declining removes the invite at once; accepting it afterwards raises a disband for
        // leader 2 and then the failure, leaving no party and joining allowed again.
        m.DeclinePartyInvite("moon", 2);
        Assert.Empty(m.GetPendingPartyInvites());
        m.AcceptPartyInvite("moon", 2);
        Frames(3);
        Assert.Equal(new[] { "declined 2", "disbanded 2", "failed" }, events);
        Assert.Equal("", m.missionId);
        Assert.True(m.canJoinParty);
    }

    [Fact]
    public void LeavingAndALeaderDestroyingThePartyDisband()
    {
        PartyMatchMakingManager m = Party("moon");
        List<string> disbanded = new List<string>();
        m.PartyDisbanded += (leader, byLeader) => disbanded.Add(leader + " " + byLeader);
        // Leaving clears the mission at once, without waiting for a frame.
        m.LeaveParty(false);
        Assert.Equal("", m.missionId);

        Server.Lobby.InviteFromFriend(2, "mars");
        Frames(3);
        m.AcceptPartyInvite("mars", 2);
        Frames(3);
        // When the leader, player 2, leaves, the party disbands with byLeader true, and the local
        // player 1 is no longer in it.
        Server.Lobby.LeaveParty(2, 2);
        Frames(3);
        Assert.Equal(new[] { "1 False", "2 True" }, disbanded);
        Assert.False(m.PartyContains(1));

        int ok = 0;
        m.CreateParty("moon", () => ok++, null); // the party left is gone on the server too
        Frames(3);
        Assert.Equal(1, ok);
    }

    [Fact]
    public void StartRaisesMatchStartingAndMissionEndClearsIt()
    {
        PartyMatchMakingManager m = Party("moon");
        int starting = 0;
        m.PartyMatchStarting += () => starting++;
        // One start raises PartyMatchStarting once, and didGameStart stays true until the server
        // ends the mission.
        m.StartGameNow();
        Frames(3);
        Assert.Equal(1, starting);
        Assert.True(m.didGameStart);
        Server.Game.EndMission(true);
        Frames(3);
        Assert.False(m.didGameStart);
    }

    static GameObject Child(Component parent, string name)
    {
        GameObject child = new GameObject(name);
        child.transform.parent = parent.transform;
        return child;
    }

    /// <summary>
    /// Builds a slot with invite, spinner, details and tag children, and puts a character display
    /// with portrait, frame and level under the details object.
    /// </summary>
    static PartyMatchMakingSlot Slot()
    {
        PartyMatchMakingSlot slot = new GameObject("Slot").AddComponent<PartyMatchMakingSlot>();
        slot.inviteButton = Child(slot, "Invite");
        slot.spinner = Child(slot, "Spinner");
        slot.playerDetails = Child(slot, "Details");
        slot.gamertag = Child(slot, "Tag").AddComponent<UILabel>();
        CharacterInfoDisplay display = Child(slot.playerDetails.transform, "Character").AddComponent<CharacterInfoDisplay>();
        display.portrait = Child(display, "Portrait").AddComponent<UISprite>();
        display.rarityFrame = Child(display, "Frame").AddComponent<UISprite>();
        display.level = Child(display, "Level").AddComponent<UILabel>();
        return slot;
    }

    [Fact]
    public void SlotShowsOneStateAndThePlayerOrTheInvitePrompt()
    {
        SectionBTests.Managers();
        PartyMatchMakingSlot slot = Slot();
        CharacterInfoDisplay display = slot.GetComponentsInChildren<CharacterInfoDisplay>(true)[0];
        Frames(1);
        // After a frame the tag reads the translated invite prompt.
        Assert.Equal("Invite friends", slot.gamertag.text);

        GameObject[] parts = { slot.playerDetails, slot.spinner, slot.inviteButton };
        System.Action[] shows = { slot.ShowPlayerDetails, slot.ShowSpinner, slot.ShowInviteButton };
        for (int i = 0; i < 3; i++)
        {
            shows[i]();
            // Each show turns on exactly its own part: on pass i the active flags must be true at
            // i only, so pass 0 expects the details on and the spinner and invite button off.
            Assert.Equal(parts.Select((p, j) => j == i), parts.Select(p => p.activeSelf));
        }

        slot.SetPlayer(new PlayerDetails
        {
            PlayerId = 2, GamerTag = "Quasar", ActiveSkinIds = new List<string> { "suit_ray" },
            MaxSkinRarities = new List<Rarity> { Rarity.R1 }, CharacterState = new List<CharacterState> { new CharacterState { Level = 3 } }
        });
        // SetPlayer fills the tag and id, uses the first active skin id as the portrait, the
        // rarity's name for the frame and the level as text.
        Assert.Equal("Quasar", slot.gamertag.text);
        Assert.Equal(2, slot.playerId);
        Assert.Equal("suit_ray", display.portrait.spriteName);
        Assert.Equal("R1", display.rarityFrame.spriteName);
        Assert.Equal("3", display.level.text);

        // Null resets the slot to the invite prompt with a playerId of 0.
        slot.SetPlayer(null);
        Assert.Equal("Invite friends", slot.gamertag.text);
        Assert.Equal(0, slot.playerId);

        // With no rarity data the tag shows and the character display is skipped.
        slot.SetPlayer(new PlayerDetails { PlayerId = 3, GamerTag = "Comet", MaxSkinRarities = new List<Rarity>() });
        Assert.Equal("Comet", slot.gamertag.text);
    }

    [Fact]
    public void PartyScreenSlotsFollowInviteAndLeaveAndPlayStartsTheMatch()
    {
        PartyMatchMakingManager m = Boot();
        PartyMatchMakingSlot[] slots = null;
        Engine.AddScene("PartyMatchMakingScene", () =>
        {
            GameObject screen = new GameObject("Party");
            screen.AddComponent<TranslateScene>();
            // The slots are assigned inside the factory, so shown() works only once the scene has
            // loaded; each invite button sends OnInvite to the screen object.
            screen.AddComponent<PartyMatchMakingController>().slots = slots = new[] { Slot(), Slot(), Slot(), Slot() };
            foreach (PartyMatchMakingSlot slot in slots)
            {
                UIButtonMessage invite = slot.inviteButton.AddComponent<UIButtonMessage>();
                invite.target = screen;
                invite.functionName = "OnInvite";
            }
        });
        // Per slot, "..." marks a visible spinner and "+" a visible invite button, followed by the
        // tag.
        System.Func<string> shown = () => string.Join(",", slots.Select(s => (s.spinner.activeSelf ? "..." : s.inviteButton.activeSelf ? "+" : "") + s.gamertag.text));
        // The create callback pushes the party screen, so it loads only if the create succeeds.
        m.CreateParty("moon", () => NavStack.RequestPush(new PartyMatchMakingController.NavEntry()), null);
        Frames(5);
        Assert.Equal("+Invite friends,+Invite friends,+Invite friends,+Invite friends", shown());
        slots[1].inviteButton.SendMessage("OnClick");
        // Clicking slot 1's invite shows its spinner at once; three frames later all four slots
        // hold players.
        Assert.Equal("+Invite friends,...Invite friends,+Invite friends,+Invite friends", shown());
        Frames(3);
        Assert.Equal("Quasar,Nebula,Comet,Zenith", shown());
        Server.Lobby.LeaveParty(2, 1);
        Frames(3);
        // After player 2 leaves, the remaining players move up a slot and the last one returns to
        // the invite prompt.
        Assert.Equal("Nebula,Comet,Zenith,+Invite friends", shown());

        MatchResult match = null;
        SessionManager.Instance.gameResponseProcessor.MatchResultArrived += r => match = r;
        // OnPlay starts the match, and the game result processor then reports the match's mission
        // id.
        PartyMatchMakingController.Instance.SendMessage("OnPlay");
        Frames(3);
        Assert.Equal("moon_assault", match.MissionId);
    }
}
