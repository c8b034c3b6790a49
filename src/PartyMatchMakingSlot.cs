using UnityEngine;

using MarvelProtocol.DataModel;
using MarvelProtocol.Profile;

/// <summary>
/// This component represents a friend who is either 0) present in the party,
/// 1) a possible addition to the party, or 2) pending invitation recipient.
/// </summary>
public class PartyMatchMakingSlot : MonoBehaviour
{
    // Either the invite button or the spinner is shown, never both,
    // and never neither.

    // "Add" button is shown when this slot is vacant
    public GameObject inviteButton;

    // Spinner is shown when the local player has invited a friend,
    // but did not yet receive an acknowledgement
    public GameObject spinner;

    // Holds gamertag and character icon
    public GameObject playerDetails;

    // Shows this players' gamertag, if one is present
    public UILabel gamertag;

    /// <summary>
    /// Null means the slot is vacant, and playerId then reports 0.
    /// </summary>
    private PlayerDetails _player;

    private void Start()
    {
        // Vacant slots show the translated invite prompt instead of a gamertag.
        ClearGamerTag();
    }

    /// <summary>
    /// Retrieves the PlayerDetails.PlayerId of the player occupying this slot,
    /// or zero if no player occupies this slot.
    /// </summary>
    public long playerId
    {
        get { return _player != null ? _player.PlayerId : 0; }
    }

    /// <summary>
    /// Displays the invite button when local player
    /// </summary>
    public void ShowInviteButton()
    {
        // Each Show method turns its own object on and the other two off, keeping one state
        // visible. References left unassigned are skipped.
        if (inviteButton != null)
        {
            inviteButton.SetActive(true);
        }

        HideSpinner();
        HidePlayerDetails();
    }

    /// <summary>
    /// Hides the invite button.
    /// </summary>
    private void HideInviteButton()
    {
        if (inviteButton != null)
        {
            inviteButton.SetActive(false);
        }
    }

    /// <summary>
    /// Shows a pending invitation spinner.
    /// </summary>
    public void ShowSpinner()
    {
        if (spinner != null)
        {
            spinner.SetActive(true);
        }

        HideInviteButton();
        HidePlayerDetails();
    }

    /// <summary>
    /// Hides the pending invitation spinner.
    /// </summary>
    private void HideSpinner()
    {
        if (spinner != null)
        {
            spinner.SetActive(false);
        }
    }

    /// <summary>
    /// Displays infromation about a player in this slot
    /// </summary>
    public void ShowPlayerDetails()
    {
        if (playerDetails != null)
        {
            playerDetails.SetActive(true);
        }

        HideInviteButton();
        HideSpinner();
    }

    /// <summary>
    /// Hides the player details section
    /// </summary>
    private void HidePlayerDetails()
    {
        if (playerDetails != null)
        {
            playerDetails.SetActive(false);
        }
    }

    /// <summary>
    /// Sets the gamertag and displayed character of the specified player
    /// </summary>
    /// <param name="player">Player details which should be displayed in this slot, or null to clear this slot.</param>
    public void SetPlayer(PlayerDetails player)
    {
        if (player == null)
        {
            ClearPlayer();
            return;
        }

        _player = player;

        if (gamertag != null)
        {
            gamertag.text = _player.GamerTag;
        }

        // The search includes inactive children, so the character display can be set while the
        // details object is hidden.
        CharacterInfoDisplay[] comps = playerDetails.GetComponentsInChildren<CharacterInfoDisplay>(true);
        if (comps.Length > 0)
        {
            CharacterInfoDisplay comp = comps[0];

            Rarity rarity = Rarity.R1;

            // Missing skin, rarity or character data leaves the gamertag updated but the character
            // display unchanged.
            if (comp == null || _player.ActiveSkinIds == null || _player.CharacterState == null
                || _player.MaxSkinRarities == null || _player.MaxSkinRarities.Count == 0)
            {
                Log.Warning("qqq Can't initialize {0} '{1}' with {2}", this.GetType().Name, this.name, _player.GamerTag);
                return;
            }
            rarity = _player.MaxSkinRarities[0];

            // Uses the first entry of each per-player array.
            comp.SetMatchmakingCharacter((CharacterSuitId)_player.ActiveSkinIds[0], rarity, _player.CharacterState[0]);
        }
    }

    /// <summary>
    /// Changes this slot to the vacant state.
    /// </summary>
    public void ClearPlayer()
    {
        // An already vacant slot returns early, so the gamertag is not reset again.
        if (_player == null)
        {
            // Already vacant
            return;
        }
        _player = null;
        ClearGamerTag();
    }

    private void ClearGamerTag()
    {
        if (gamertag != null)
        {
            gamertag.text = PerSceneSingleton<TranslateScene>.Instance.Get("party_invite_friends");
        }
    }
}
