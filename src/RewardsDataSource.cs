/*
 * Lists the profile's pending notifications as reward rows in a RowPool and handles claiming them
 * all at once. Each enable starts OnReady, which resets to the empty, unclaimable state, waits for
 * SessionManager and at least one notification, then Reload builds source and widgetSpecs.
 * Claiming sends a clear request for every listed id, registers a response handler and shows the
 * spinner. On success, analytics are reported for the claimed entries and navigation swaps to the
 * Inventory tab; on failure OnReady runs again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using MarvelProtocol.DataModel;
using MarvelProtocol.Profile;
using Library;
using UnityEngine;
using System.Linq;

public class RewardsDataSource : MonoBehaviour, RowPool.DataSource {

	Profile player;

	public RowPool scroller;
	
	public GameObject canClaim;
	public GameObject cannotClaim;
	public GameObject spinner;

	/// <summary>
	/// True from sending the clear request until its response arrives; OnReady skips Reload while
	/// it is set.
	/// </summary>
	bool waitingForServer = false;
	
	public enum RowType {
		Currency,
		Suit,
		CurrencyItem
	}

	struct WidgetSpec {
		public RowType type;
		public int sourceIndex;
	}

	struct NotificationData {
		public string Id;
		public string From;
		public Reward Reward;
	}

	WidgetSpec[] widgetSpecs;
	List<NotificationData> source;
	List<NotificationData> claimed;

	void OnEnable() {
		StartCoroutine(OnReady());
	}

	public IEnumerator OnReady() {
		if(spinner != null)
			spinner.SetActive(waitingForServer);

		// CannotClaim empties source and widgetSpecs and refreshes the pool, so no rows show until
		// Reload.
		CannotClaim();

		while(Singleton<SessionManager>.Instance == null)
			yield return null;

		// Checked once per frame; the coroutine keeps waiting as long as there are no
		// notifications.
		while(Singleton<SessionManager>.Instance.UserProfile.Notifications.Count == 0) {
			yield return 0;
		}

		if(!waitingForServer)
			Reload();
	}

	private void Reload() {
		Model database = Model.Instance;
		if(database == null)
			return;

		player = Singleton<SessionManager>.Instance.UserProfile;

		Dictionary<string, Notification> notifications = player.Notifications;

		if(notifications == null || notifications.Count == 0)
			return;

		// Row order follows the dictionary's enumeration order.
		source = new List<NotificationData>(notifications.Count);
		foreach(var entry in notifications) {
			source.Add(
				new NotificationData {
					Id = entry.Key,
					From = entry.Value.From,
					Reward = entry.Value.Reward
				}
			);
		}

		//Check for special entries, otherwise all are same prefab type
		List<WidgetSpec> specs = new List<WidgetSpec>(source.Count);
		for(int i = 0; i < source.Count; i++) {
			NotificationData notification = source[i];
			Reward reward = notification.Reward;

			switch(reward.RewardType) {
				case RewardType.Currency:
					// Currency and unknown reward types keep the default RowType, Currency.
					specs.Add( new WidgetSpec {
						sourceIndex = i
					});
					break;
				case RewardType.CurrencyItem:
					specs.Add( new WidgetSpec {
						sourceIndex = i,
						type = RowType.CurrencyItem
					});
					break;
				case RewardType.Suit:
					specs.Add( new WidgetSpec {
						sourceIndex = i,
						type = RowType.Suit
					});
					break;
				default:
					specs.Add( new WidgetSpec {
						sourceIndex = i
					});
					break;
			}
		}

		this.widgetSpecs = specs.ToArray();


		scroller.Refresh();

		// The scroller's collider is enabled only when its maxValue exceeds 0.5.
		scroller.scroller.collider.enabled = scroller.scroller.maxValue > 0.5f;

		if(specs.Count > 0) {
			CanClaim();
		}
	}

	static string SkillForSuit(string suitId, List<string> rewardedSkills, Model database) {
		return null;
	}

	static string SuitForSkill(string skillId, Profile player, Model database) {
		return null;
	}
	
	void OnClaim() {
		MarkAllAsRead();
	}
	
	private void MarkAllAsRead() {
		Singleton<SessionManager>.Instance.SendLobbyMessage(
			new ClearNotificationsRequest(
				source.ConvertAll(i => i.Id)));
		Singleton<SessionManager>.Instance.lobbyResponseProcessor.AddHandler(
			ProfileConstants.moduleId,
			MessageType.ClearNotificationsResponse,
			HandleClearNotificationsResponse);

		// claimed keeps the list that was sent, because CannotClaim next replaces source with a
		// new empty list.
		claimed = source;
		CannotClaim();
		waitingForServer = true;
		if(spinner != null)
			spinner.SetActive(waitingForServer);
	}

	public void HandleClearNotificationsResponse(MessageRegistry.Message m) {
		waitingForServer = false;
		if(spinner != null)
			spinner.SetActive(waitingForServer);

		var rsp = m.body as ClearNotificationsResponse;
		if(!rsp.Success) {
			Log.Error("{0}: {1} failed for claimall button", GetType().Name, typeof(ClearNotificationsResponse).Name);
			// OnReady rebuilds the rows from the profile after the failed claim.
			StartCoroutine(OnReady());
			return;
		}

		OnConfirm();
	}
	
	void OnConfirm() {
		Singleton<SessionManager>.Instance.lobbyResponseProcessor.RemoveHandler(
							ProfileConstants.moduleId,
							MessageType.ClearNotificationsResponse,
							HandleClearNotificationsResponse);

		// Analytics report the notifications as captured when the claim was sent.
		foreach(NotificationData notification in claimed) {
			Singleton<AnalyticsReporting>.Instance.ItemReceivedEvent("event_reward", notification.From, notification.Reward);
		}
		
		// Swap replaces the current navigation entry with the Inventory tab's entry.
		StartCoroutine(OnReady());
		Singleton<AnalyticsReporting>.Instance.NavigationEvent(AnalyticsReporting.NavigationScenes.RewardsScene);

		NavStack.Swap(new InventoryController.NavEntry {tab = InventoryController.Tab.Inventory} );
	}

	public UIWidget RowForIndex(int index, RowPool caller) {
		if(widgetSpecs == null)
			return null;
		if(index < 0 || index >= widgetSpecs.Length)
			return null;
		WidgetSpec spec = widgetSpecs[index];
		if(spec.sourceIndex > source.Count)
			return null;
		NotificationData notification = source[spec.sourceIndex];
		Reward reward = notification.Reward;

		TranslateScene ts = PerSceneSingleton<TranslateScene>.Instance;
		// The prefab is picked by RowType ordinal: Currency 0, Suit 1, CurrencyItem 2.
		UIWidget widget = caller.InstanceForType((int)spec.type);
		switch(spec.type) {
			case RowType.Currency:
			case RowType.CurrencyItem:
				//Build and assign rewarded currency	
				RewardsEntry entry = widget.GetComponent<RewardsEntry>();
				// Without a RewardsEntry the widget is returned unfilled.
				if(entry == null) break;

				entry.SetCurrencyDesc(ts.Get(String.Format("gallery_currency_{0}_desc", reward.RewardId)));

				entry.SetQuantity(string.Format("x{0}",reward.RewardValue));

				entry.SetRewardedFrom(ts.Get(notification.From).ToUpper());

				entry.SetReward(reward.RewardId, reward.RewardType);
				break;

			case RowType.Suit:
				//Build and assign suit to be awarded to user.
				entry = widget.GetComponent<RewardsEntry>();
				entry.SetRewardedFrom(ts.Get(notification.From).ToUpper());
				// The reward id is cast to a suit id for this row.
				widget.GetComponent<RewardsEntry>().SetSuit(player, (CharacterSuitId) reward.RewardId);
				break;
		}

		return widget;
	}

	//Can Claim All button functionality and click.
	private void CanClaim() {
		// The claim button states are switched only when both objects are assigned; otherwise an
		// error is logged.
		if(canClaim != null && cannotClaim != null) {
			canClaim.SetActive(true);
			cannotClaim.SetActive(false);
		} else {
			Log.Error("InventoryScene: Claim All object not assigned in the scene");
		}
	}

	private void CannotClaim() {
		source = new List<NotificationData>();
		widgetSpecs = null;
		scroller.Refresh();
		
		if(canClaim != null && cannotClaim != null) {
			canClaim.SetActive(false);
			cannotClaim.SetActive(true);
		} else {
			Log.Error("InventoryScene: Claim All object not assigned in the scene");
		}
	}
}
