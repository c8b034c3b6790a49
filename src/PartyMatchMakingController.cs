using System.Collections.ObjectModel;

using MarvelProtocol.Profile;

using UnityEngine;

/// <summary>
/// The party screen: its slots follow the party's membership, a slot's invite button invites the
/// online friends, and Play starts the party's game.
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

    /// <summary>The party's places: slot i shows member i.</summary>
    public PartyMatchMakingSlot[] slots;

    /// <summary>Listens to the party's membership while the screen is there.</summary>
    public override void Awake()
    {
        base.Awake();
        PartyMatchMakingManager.Instance.PartyMembershipChanged += ShowMembers;
    }

    /// <summary>Stops listening to the party's membership.</summary>
    public override void OnDestroy()
    {
        base.OnDestroy();
        PartyMatchMakingManager.Instance.PartyMembershipChanged -= ShowMembers;
    }

    /// <summary>Asks for the party's status, so the slots show the party as it stands.</summary>
    public void OnReady()
    {
        PartyMatchMakingManager.Instance.RefreshPartyInfo();
    }

    /// <summary>
    /// Sent by a slot's invite button: the slot shows its spinner until the membership change that
    /// the lobby answers with, and all online friends are invited.
    /// </summary>
    public void OnInvite(GameObject button)
    {
        foreach (PartyMatchMakingSlot slot in slots)
        {
            if (slot.inviteButton == button)
                slot.ShowSpinner();
        }
        PartyMatchMakingManager.Instance.InviteAllOnlineFriends();
    }

    /// <summary>Sent by the Play button: starts the party's game.</summary>
    public void OnPlay()
    {
        PartyMatchMakingManager.Instance.StartGameNow();
    }

    // Slot i shows member i; the slots past the last member are vacant.
    private void ShowMembers(ReadOnlyCollection<PlayerDetails> members)
    {
        for (int i = 0; i < slots.Length; i++)
        {
            if (i < members.Count)
            {
                slots[i].SetPlayer(members[i]);
                slots[i].ShowPlayerDetails();
            }
            else
            {
                slots[i].ClearPlayer();
                slots[i].ShowInviteButton();
            }
        }
    }
}
