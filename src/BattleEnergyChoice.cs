using System;
using MarvelProtocol.DataModel;

/// <summary>
/// Spends of battle energy: what costs energy runs only when the player has enough.
/// </summary>
public static class BattleEnergyChoice
{
    /// <summary>
    /// Runs the action when the profile's battle energy covers the cost; else shows the not-enough
    /// popup and runs nothing.
    /// </summary>
    public static void ShowingNotEnoughPopup(int cost, Action action)
    {
        if (SessionManager.Instance.UserProfile.GetCurrency((CurrencyId)DataModelConstants.BattleEnergy) >= cost)
            action();
        else
            PopupManager.Show(Modals.One("battle_energy_not_enough_title", "battle_energy_not_enough_body", "ok_label", null));
    }
}
