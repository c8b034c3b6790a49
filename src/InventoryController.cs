/*
 * Inventory subscreen that opens on the tab named by the current navigation entry and shows a
 * badge counting the profile's notifications. Start subscribes the badge update to ProfileUpdated
 * and OnDestroy unsubscribes it, so the count follows profile changes while the screen exists.
 * OnReady expects NavStack.current to be a NavEntry.
 */
using System.Collections.Generic;
using UnityEngine;
using MarvelProtocol.Profile;
using Library;

public class InventoryController : MySubscreen<InventoryController> {

	public class NavEntry : BaseNavEntry {
		public InventoryController.Tab tab;
		public string navGachaId;

		public NavEntry() { myScene = SceneRegistry.Scene.InventoryScene; }
		/// <summary>
		/// The tab is appended so entries for different tabs get distinct names, e.g. "&lt;base
		/// name&gt;-Inventory".
		/// </summary>
		public override string Name() { return string.Format("{0}-{1}", base.Name(), tab); }
	}

	public UIToggle rewardsTabToggle;
	public UIToggle inventoryTabToggle;

	public UILabel rewardsBadgeCount;
	public GameObject rewardsBadge;

	private NavEntry curNavEntry;

	private void Start() {
		Singleton<SessionManager>.Instance.ProfileUpdated += SetRewardBadge;
	}

	public enum Tab { Inbox, Inventory }

	public void OnReady() {
		curNavEntry = NavStack.current as NavEntry;
		HomeController.ShowSubscreenTitle(HomeController.SubscreenName.Inventory);

		switch(curNavEntry.tab) {
		case Tab.Inbox:
			OnRewardsTab();
			break;
		case Tab.Inventory:
			OnInventoryTab();
			break;
		// Any tab value outside the two members falls back to the rewards tab.
		default:
			OnRewardsTab();
			break;
		}

		SetRewardBadge(Singleton<SessionManager>.Instance.UserProfile);
	}

	public void OnRewardsTab() {
		rewardsTabToggle.value = true;
	}

	public void OnInventoryTab() {
		inventoryTabToggle.value = true;
	}

	public void SetRewardBadge(Profile profile) {
		if(rewardsBadge == null || rewardsBadgeCount == null)
			return;

		// The profile argument is ignored; the count is read from the session's current profile. A
		// null dictionary leaves the badge as it was, and zero hides it.
		Dictionary<string, Notification> rewards = Singleton<SessionManager>.Instance.UserProfile.Notifications;

		if(rewards != null) {
			if(rewards.Count > 0) {
				rewardsBadge.SetActive(true);
				rewardsBadgeCount.text = rewards.Count.ToString();
			} else {
				rewardsBadge.SetActive(false);
			}
		}
	}

	private void OnDestroy() {
		Singleton<SessionManager>.Instance.ProfileUpdated -= SetRewardBadge;
	}
}
