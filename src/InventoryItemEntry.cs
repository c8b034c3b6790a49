/*
 * Item row that keeps its inventory record and a use toggle, and opens the item's use or get link.
 * OnUse and OnGet build localized title and message keys from the inventory id plus "useLink" or
 * "getLink", then pass UseLink or MoreLink to OnUseAndGet. That method parses the link as a scene
 * name: the two popup scenes open a popup, any other scene is navigated to, and an unparsable name
 * is logged with nothing opened.
 */
using System;
using UnityEngine;
using MarvelProtocol.DataModel;
using MarvelProtocol.Profile;
using Library;

public class InventoryItemEntry : MonoBehaviour {
	public UIToggle useToggle;

	Inventory inventoryElement;
	CurrencyId currencyId;

	public void SetInventoryEntry(Inventory i, bool enableUse) {
		useToggle.optionCanBeNone = true;
		useToggle.value = enableUse;

		inventoryElement = i;
	}

	public void OnUse() {
		// For an id "coins" the key is "inventory_coins_useLink_message"; a fixed English text is
		// used if it is missing.
		string message = Singleton<TranslateManager>.Instance.Get(String.Format("inventory_{0}_{1}_message", inventoryElement.InventoryId, "useLink"), "Get or Use in other scenes");
		// The title falls back to the uppercased inventory id.
		string title = Singleton<TranslateManager>.Instance.Get(String.Format("inventory_{0}_{1}_title", inventoryElement.InventoryId, "useLink"), inventoryElement.InventoryId.ToUpper());

		OnUseAndGet(inventoryElement.UseLink, message, title);
	}

	public void OnGet() {
		string message = Singleton<TranslateManager>.Instance.Get(String.Format("inventory_{0}_{1}_message", inventoryElement.InventoryId, "getLink"), "Get or Use in other scenes");
		string title = Singleton<TranslateManager>.Instance.Get(String.Format("inventory_{0}_{1}_title", inventoryElement.InventoryId, "getLink"), inventoryElement.InventoryId.ToUpper());

		OnUseAndGet(inventoryElement.MoreLink, message, title);
	}

	private void OnUseAndGet(string sceneName, string message, string title) {
		SceneRegistry.Scene newScene = SceneRegistry.Scene.HomeScene;

		try{
			newScene = (SceneRegistry.Scene)Enum.Parse(typeof(SceneRegistry.Scene), sceneName);
		} catch(Exception) {
			Log.Error("InventoryData problem with the scene name in use or get links: {0} -> {1}", inventoryElement.InventoryId, sceneName);
			return;
		}
		switch(newScene){
		case SceneRegistry.Scene.StandardPopupScene:
			StandardPopupDataModel sceneModel = StandardPopupDataModel.One(title, message, "OK", null);
			sceneModel.scene = SceneRegistry.Scene.StandardPopupScene;
			PopupManager.Show(sceneModel);
			break;

		case SceneRegistry.Scene.IconPopupScene:
			// A Reward built from the inventory's id and type supplies the icon sprite.
			Reward reward = new Reward();
			reward.RewardId = inventoryElement.InventoryId;
			reward.RewardType = inventoryElement.InventoryType;
			ImagePopupController.Model imagePopup = ImagePopupController.One(title, message, "OK", reward.spriteId);
			// One sets ImagePopupScene, so the scene is overwritten here to open the icon popup
			// instead.
			imagePopup.scene = SceneRegistry.Scene.IconPopupScene;
			PopupManager.Show(imagePopup);
			break;

		default:
			Singleton<SceneNavigationManager>.Instance.GoTo(newScene);
			break;
		}
	}
}
