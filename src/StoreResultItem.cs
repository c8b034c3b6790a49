/*
 * Shows one reward entry of a store result: a description label, an icon, a rarity badge and
 * markers for a new item or a skill level-up. SetResult needs both the translation scene and the
 * data model, and returns without touching the UI when either is missing. Currency, currency item
 * and character XP item rewards get a translated description that includes the amount, plus an
 * icon from the model or the default currency icon, and hide the rarity badge. Suits show the
 * character's name, the skin icon, the rarity and at most one marker. Anything unhandled shows
 * "???".
 */
using UnityEngine;
using MarvelProtocol.DataModel;
using Marvel.Content;

public class StoreResultItem : MonoBehaviour
{
    [SerializeField]
    public UILabel description;
    [SerializeField]
    public UISpriteProxy icon;
    [SerializeField]
    public RarityIcons rarity;
    [SerializeField]
    public GameObject newItem;
    [SerializeField]
    public GameObject skillLevelUp;

    void Awake()
    {
        // Removes the anchor from every child widget once, before any result is set.
        foreach (UIWidget w in GetComponentsInChildren<UIWidget>())
            w.SetAnchor(null);
    }

    public void SetResult(MarvelProtocol.Profile.Reward reward)
    {
        TranslateScene translateScene = TranslateScene.Instance;
        if (translateScene == null)
            return;

        MarvelProtocol.DataModel.Model model = MarvelProtocol.DataModel.Model.Instance;
        if (model == null)
            return;

        // A suit converted to ISO-8 is shown as the ISO-8 currency
        if (reward.RewardType == MarvelProtocol.DataModel.RewardType.Suit
            && reward.MainSituation == MarvelProtocol.Profile.RewardSituation.ConvertedToISO8)
        {
            // The reward's type and id are rewritten here so that the Currency case below handles
            // it.
            reward.RewardType = MarvelProtocol.DataModel.RewardType.Currency;
            reward.RewardId = MarvelProtocol.DataModel.DataModelConstants.Iso8;
        }

        // Hide both markers until the reward shows which applies
        newItem.SetActive(false);
        skillLevelUp.SetActive(false);


        // Stays false only for an unhandled reward type, or for a suit whose skin or character is
        // missing.
        bool hasResult = false; // Have a valid result to display in UI

        switch (reward.RewardType)
        {
            case (MarvelProtocol.DataModel.RewardType.Currency):
                // For a RewardId of x the key is gacha_result_x_currency_description, and the
                // translated text is then used as a format string with RewardValue as {0}.
                description.text = string.Format(translateScene.Get(string.Format("gacha_result_{0}_currency_description", reward.RewardId)), reward.RewardValue);
                MarvelProtocol.DataModel.Currency currency;
                if (model.Currencies.TryGetValue(reward.RewardId, out currency))
                {
                    icon.ChangeAsset(currency.Icon);
                }
                else
                {
                    icon.ChangeAsset(MarvelProtocol.DataModel.Currency.DefaultIcon);
                }

                rarity.gameObject.SetActive(false);
                hasResult = true;
                break;

            case (MarvelProtocol.DataModel.RewardType.Suit):
                MarvelProtocol.DataModel.CharacterSkin skin;
                if (model.Skins.TryGetValue(reward.RewardId, out skin))
                {
                    MarvelProtocol.DataModel.Character character = skin.Character;
                    if (character != null)
                    {
                        description.text = character.name;

                        icon.ChangeAsset(skin.Icon);

                        rarity.gameObject.SetActive(true);
                        rarity.SetRarity(skin.Rarity);
                        hasResult = true;

                        // Any other situation leaves both markers hidden, as they were set above.
                        switch (reward.MainSituation)
                        {
                            case (MarvelProtocol.Profile.RewardSituation.NewChar):
                            case (MarvelProtocol.Profile.RewardSituation.NewSuitHigherRarity):
                            case (MarvelProtocol.Profile.RewardSituation.NewSuitLowerRarity):
                                newItem.SetActive(true);
                                break;
                            case (MarvelProtocol.Profile.RewardSituation.SkillLevelUp):
                                skillLevelUp.SetActive(true);
                                break;
                        }
                    }
                }
                // When the skin or its character is not found, nothing is set here and the
                // fallback below takes over.
                break;

            case (MarvelProtocol.DataModel.RewardType.CurrencyItem):
                // Same pattern as the currency case, with a currencyItem key.
                description.text = string.Format(translateScene.Get(string.Format("gacha_result_{0}_currencyItem_description", reward.RewardId)), reward.RewardValue);
                MarvelProtocol.DataModel.CurrencyItem currencyItem;
                if (model.CurrencyItems.TryGetValue(reward.RewardId, out currencyItem))
                {
                    icon.ChangeAsset(currencyItem.Icon);
                }
                else
                {
                    icon.ChangeAsset(MarvelProtocol.DataModel.Currency.DefaultIcon);
                }

                rarity.gameObject.SetActive(false);
                hasResult = true;
                break;
            

            case (MarvelProtocol.DataModel.RewardType.XpCharacterItem):
                // Same pattern again, with an xpItem key; a missing item falls back to the default
                // currency icon.
                description.text = string.Format(translateScene.Get(string.Format("gacha_result_{0}_xpItem_description", reward.RewardId)), reward.RewardValue);
                MarvelProtocol.DataModel.CharacterXpItem xpItem;
                if (model.CharacterXpItems.TryGetValue(reward.RewardId, out xpItem))
                {
                    icon.ChangeAsset(xpItem.IconSprite);
                }
                else
                {
                    icon.ChangeAsset(MarvelProtocol.DataModel.Currency.DefaultIcon);
                }

                rarity.gameObject.SetActive(false);
                hasResult = true;
                break;
            
        }

        if (!hasResult)
        {
            description.text = "???";
            icon.ChangeAsset(MarvelProtocol.DataModel.Currency.DefaultIcon);
        }
    }
}
