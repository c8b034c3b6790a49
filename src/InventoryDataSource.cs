/*
 * Feeds a RowPool with one row per data-model inventory that belongs to the current category tab,
 * and sets up the category tab icons. After the pool connects, a StartupManager callback copies
 * every inventory into source, lays out the tabs and selects curTab; later enables reselect it.
 * Selecting a tab rebuilds widgetSpecs, refreshes the pool and scrolls to the top. curTab is
 * static, so the chosen category is shared by all instances and persists between them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using MarvelProtocol.DataModel;
using MarvelProtocol.Profile;
using Library;

public class InventoryDataSource : MonoBehaviour, RowPool.DataSource {
	public enum RowType {
		Currency,
		CurrencyItem
	}

	struct WidgetSpec {
		public RowType type;
		public int index;
	}

	Model database = null;
	Profile player;
	/// <summary>
	/// One entry per visible row; index points into source, which CreateWidgetSpecsList sorts in
	/// place.
	/// </summary>
	WidgetSpec[] widgetSpecs;
	List<Inventory> source;
	/// <summary>
	/// True while TabButton rebuilds the specs, so RowForIndex returns no rows during that time.
	/// </summary>
	bool reloading = false;

	public CamScroller scroller;

	//Inventory Tabs
	public static InventoryTab curTab = default(InventoryTab);
	public List<GameObject> tabButtons;
	public List<InventoryCategoryEntry> tabEntries;
	public UILabel categoryLabel;
	public UIToggle sceneTab;

	private void OnConnectedToPool(RowPool pool) {
		Log.Debug("Connected to pool {0}", pool.gameObject.PathName());

		// source stays null until this callback runs, which is what OnEnable checks before
		// reselecting a tab.
		Singleton<StartupManager>.Instance.Callback(() => { 
			database = Model.Instance; 
			source = new List<Inventory>();
			InitializeCategoryTabs();
			SelectDefaultTab();
		});
	}

	private void OnEnable() {
		if(sceneTab != null) {
			sceneTab.value = true;
		}

		// Enables before the startup callback do nothing; later ones reread the model and reselect
		// curTab.
		if(source != null) {
			database = Model.Instance; 
			SelectDefaultTab();
		}
	}

	void InitializeCategoryTabs() {
		List<InventoryTab> orderedTabs = new List<InventoryTab>();
		foreach(Inventory i in database.Inventory.Values) {
			//Add in any inventories that exist in data model.
			source.Add(i);
			// Each inventory adds its tab; repeats are removed after sorting.
			orderedTabs.Add(i.Tab);
		}

		//Order all tabs by their enum value.
		orderedTabs.Sort();
		// Distinct keeps the sorted order, e.g. tabs [2,0,2,1] sort to [0,1,2,2] and become
		// [0,1,2].
		orderedTabs = orderedTabs.Distinct().ToList();

		//If empty categories exist, turn off.
		bool foundEmpty = false;
		// Entries past the distinct tab count: the first shows the empty icon with its collider
		// off, the rest are hidden. With 5 entries and 3 tabs, entries 0 to 2 get tabs, 3 is empty
		// and 4 is hidden.
		for(int i = 0; i < tabEntries.Count; i++) {
			if(i < orderedTabs.Count) {
				// TabButtonSwitch parses this GameObject name back into the tab.
				tabEntries[i].gameObject.name = orderedTabs[i].ToString();

				// Only the tab whose enum value is 0 uses a platform-specific icon.
				if((int)orderedTabs[i] == 0) {
					tabEntries[i].ChangeIcon(orderedTabs[i].ToString(), true);
				} else {
					tabEntries[i].ChangeIcon(orderedTabs[i].ToString());
				}
			} else if(!foundEmpty) {
				//Show the empty icon on the first empty category and make it unclickable.
				foundEmpty = true;
				tabEntries[i].gameObject.collider.enabled = false;
				tabEntries[i].ChangeIcon(tabEntries[i].emptyCategorySpriteName);
			} else {
				tabEntries[i].gameObject.SetActive(false);
			}
		}
	}

	public UIWidget RowForIndex(int index, RowPool caller) {
		if(database == null)
			return null;

		if(widgetSpecs == null || reloading)
			return null;
		
		UIWidget widget = null;
		if(index < widgetSpecs.Length) {
			widget = CreateWidget(widgetSpecs[index], caller);
		}

		return widget;
	}

	UIWidget CreateWidget(WidgetSpec wS, RowPool caller) {
		UIWidget widget = null;
		// wS.index is valid only for source in the order left by the latest sort.
		Inventory inventoryColumn = source[wS.index];
		TranslateScene ts = PerSceneSingleton<TranslateScene>.Instance;

		switch(wS.type) {
		case RowType.Currency:
		case RowType.CurrencyItem:
			widget = caller.InstanceForType((int) wS.type);

			//Setting title and description for item.
			RewardsEntry entry = widget.GetComponent<RewardsEntry>();
			Currency currency;
			// Only the Asc inventory takes its title from the currency name; other inventories use
			// a translation key, with the id as fallback.
			if(inventoryColumn.InventoryId == DataModelConstants.Asc && database.Currencies.TryGetValue(inventoryColumn.InventoryId, out currency)) {
				entry.SetCurrencyTitle(currency.name.ToUpper());
			} else {
				entry.SetCurrencyTitle(ts.Get(String.Format("inventory_currency_{0}_title", inventoryColumn.InventoryId), inventoryColumn.InventoryId).ToUpper());
			}
			entry.SetCurrencyDesc(ts.Get(String.Format("gallery_currency_{0}_desc", inventoryColumn.InventoryId), inventoryColumn.InventoryId));

			int bal = player.GetCurrency((CurrencyId) inventoryColumn.InventoryId.ToString());

			// A negative balance is shown as "x0"; use is enabled only for a positive balance.
			entry.SetQuantity(string.Format("x{0}", bal < 0 ? 0 : bal));
			entry.SetReward(inventoryColumn.InventoryId, inventoryColumn.InventoryType);

			//Set whether the item is usable.
			InventoryItemEntry iEntry = widget.GetComponent<InventoryItemEntry>();
			iEntry.SetInventoryEntry(inventoryColumn, bal > 0);
			break;
		default:
			Log.Error("Not a defined RewardType {0}", wS.type);
			break;
		}
		return widget;
	}

	static WidgetSpec[] CreateWidgetSpecsList(Model database, List<Inventory> itemList) {
		List<WidgetSpec> specs = new List<WidgetSpec>();

		// Sorting happens before indices are taken, so each stored index matches the sorted list.
		itemList.Sort((Inventory x, Inventory y) => x.SortOrder.CompareTo(y.SortOrder));
		for(int i = 0; i < itemList.Count; i++) {
			if(itemList[i].Tab == curTab) {

				WidgetSpec spec = new WidgetSpec();
				spec.index = i;

				try{
					// A row type is chosen by matching the inventory type's name to a RowType
					// member; any other name becomes Currency.
					spec.type = (RowType)Enum.Parse(typeof(RowType), itemList[i].InventoryType.ToString());
				} catch(Exception) {
					spec.type = RowType.Currency;
				}
				specs.Add(spec);
			}
		}

		return specs.ToArray();
	}

	public void SelectDefaultTab() {
		player = Singleton<SessionManager>.Instance.UserProfile;

		//Reload all buttons.
		foreach(GameObject button in tabButtons) {
			// Each button is matched to the tab by its GameObject name.
			if(button.name == curTab.ToString()) {
				button.GetComponent<UIToggle>().Set(true);
			} else {
				button.GetComponent<UIToggle>().Set(false);
			}
		}
		TabButton(curTab);
	}

	private void TabButton(InventoryTab selectedTab) {
		reloading = true;
		widgetSpecs = null;
		curTab = selectedTab;

		if(categoryLabel != null && PerSceneSingleton<TranslateScene>.Instance != null) {
			categoryLabel.text = PerSceneSingleton<TranslateScene>.Instance.Get(String.Format("inventory_category_{0}", selectedTab.ToString().ToLower()));
		}
		
		widgetSpecs = CreateWidgetSpecsList(database, source);
		// Runs only after widgetSpecs is rebuilt, so the pool reads the new tab's rows.
		gameObject.GetComponent<RowPool>().Refresh();

		scroller.JumpToValue(0);
		scroller.AnimateValue(0);
		reloading = false;
	}

	public void TabButtonSwitch(GameObject tab) {
		// The button's GameObject name must be an InventoryTab member name.
		InventoryTab tabToDisplay = (InventoryTab)Enum.Parse(typeof(InventoryTab), tab.name);
		// Selecting the tab already shown does not rebuild the list.
		if(tabToDisplay != curTab)
			TabButton(tabToDisplay);
	}
}
