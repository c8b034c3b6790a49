/*
 * Runs the profile screen: it shows the player's gamertag and an icon for the first squad
 * character's suit, lets the player edit the gamertag, and links or loads the account through
 * LCDManager. OnReady lays out the screen and registers OnGamertagSetResponse for lobby gamertag
 * replies, and OnDestroy removes it. EditTag checks typed text locally for length, then sends
 * validate-only requests once the text has been still for a while; OnSaveTag sends the real
 * change. Every reply is passed to EditTag, and the outer handler also finishes or abandons a
 * pending save.
 */
using UnityEngine;
using System.Collections;
using MarvelProtocol.Profile;
using MarvelProtocol.DataModel;
using System;
using LCD;
using LCD.User;

public class ProfileManageController : HamburgerSubscreen<ProfileManageController>
{	
	public CamScroller scroller;
	public UISpriteProxy playerIcon;
	public UILabel gamertag;

	string originalTag;

	[Serializable]
	public class EditTag
	{
		public UIInput inputField;
		public UILabel gamertag;
		public UILabel errorLabel;
		public ButtonController okController;
		public UIToggle validDisplay;

		public float minSecsBetweenServerChecks = 1;

		int minChars;
		int maxChars;
		/// <summary>
		/// Starts at float.MaxValue so the elapsed time is negative and no check is sent until the
		/// text first changes.
		/// </summary>
		float lastChange = float.MaxValue;
		/// <summary>
		/// Set after a length failure so the gap looks large, but the length checks and the
		/// unchanged-text check still block sending.
		/// </summary>
		readonly float dontChange = -10000;

		bool gotValidationResponse;

		public IEnumerator BeginEdits(UILabel initialText)
		{
			string savedName = SessionManager.Instance.GetGamerTag(SessionManager.Instance.UserProfile.PlayerId);
			// The label differs from the saved name only when an unsaved edit was shown there, so
			// that text is offered again; otherwise the field starts empty.
			if (initialText.text != savedName)
			{
				inputField.value = initialText.text;
			}
			else
			{
				inputField.value = string.Empty;
			}
			Log.Debug("BeginEdits {0} {1} {2}", initialText.text, savedName, inputField.value);
			// Length limits come from server settings, 0 when a setting is absent.
			minChars = Model.Instance.GetIntSetting(Model.Setting.gamerTagMinLength, 0);
			maxChars = Model.Instance.GetIntSetting(Model.Setting.gamerTagMaxLength, 0);
			// Before any server check, this enables OK and clears the error only when the
			// prefilled text is non-empty.
			OnGamertagSetResponse(new GamerTagSetResponse { Success = !string.IsNullOrEmpty(inputField.value) });
			gamertag.gameObject.SetActive(true);
			TouchScreenKeyboard.hideInput = false;

			// Adding only to an empty onChange list keeps repeated edits from registering
			// OnChangedTag more than once.
			if (inputField.onChange.Count == 0)
			{
				EventDelegate e = new EventDelegate(OnChangedTag);
				inputField.onChange.Add(e);
			}
			inputField.isSelected = true;

			string lastInput = gamertag.text;

			// Loops until Close hides the gamertag object. A request goes out only once the text
			// has been still for minSecsBetweenServerChecks, differs from the last text sent and
			// fits the length limits; OnChangedTag resets the timer on each change.
			while (gamertag.gameObject.activeSelf)
			{
				yield return 0;

				float diff = Time.time - lastChange;
				if (Time.time - lastChange < minSecsBetweenServerChecks)
				{
					continue;
				}
				
				string text = inputField.value;
				if (text == lastInput)
				{
					continue;
				}

				if (text.Length < minChars || text.Length > maxChars)
				{
					continue;
				}

				lastInput = text;
				Log.Debug("Asking server to verify {0} (diff {1})", text, diff);

				// One validation is in flight at a time; the next check waits for this reply and
				// then for a fresh interval from lastChange.
				gotValidationResponse = false;

				SessionManager.Instance.LobbyServerConnection.SendServerMessageAsync(
					new GamerTagSetRequest
					{
						Text = text,
						Lang = TranslateManager.Instance.GetLanguage().Substring(0,2),
						ValidateOnly = true
					}
				);
				while (!gotValidationResponse) yield return 0;

				lastChange = Time.time;
			}
		}

		public void OnChangedTag()
		{
			// Lengths are checked locally, so a bad length shows an error without any server
			// request.
			string text = UIInput.current.value;
			Log.Debug("OnChangedTag {0}", text);
			if (text.Length < minChars)
			{
				OnGamertagSetResponse(new GamerTagSetResponse 
				                      { 
					Success = false,
				    MsgCode = "gamer_tag_too_short",
				    MsgParameter = minChars.ToString()
				});
				lastChange = dontChange;
				return;
			}
			else if (text.Length > maxChars)
			{
				OnGamertagSetResponse(new GamerTagSetResponse
				                      { 
					Success = false,
					MsgCode = "gamer_tag_too_long",
					MsgParameter = maxChars.ToString()
				});
				lastChange = dontChange;
				return;
			}

			lastChange = Time.time;
		}

		public void OnGamertagSetResponse(GamerTagSetResponse response)
		{
			// Releases the wait in BeginEdits; replies to save requests set it too, since the
			// outer handler forwards every reply.
			gotValidationResponse = true;
			validDisplay.value = response.Success;
			okController.Enable(response.Success);
			// A null code becomes empty so the translation lookup always gets a string; on failure
			// the translated text is formatted with MsgParameter, such as the limit 3 for a
			// too-short tag.
			if (response.MsgCode == null)
			{
				response.MsgCode = string.Empty;
			}
			if (!response.Success)
			{
				errorLabel.text = string.Format(PerSceneSingleton<TranslateScene>.Instance.Get(response.MsgCode, null), response.MsgParameter);
			}
			else
			{
				errorLabel.text = string.Empty;
			}
		}

		public void Close()
		{
			// Hiding this object also ends the BeginEdits loop.
			gamertag.gameObject.SetActive(false);
		}
	}
	public EditTag editTagController;

	string waitingToSave;
	int waitingLoader;

	public IEnumerator OnReady()
	{
		scroller.camera.enabled = false;
		editTagController.gamertag.gameObject.SetActive(false);

		while (!scroller.validSize) yield return 0;

		scroller.SyncBounds();

		// Pinning maxValue to minValue after jumping to 0 leaves the scroller no range to move in.
		scroller.JumpToValue(0);
		scroller.maxValue = scroller.minValue;

		Profile profile = SessionManager.Instance.UserProfile;
		originalTag = profile.GamerTag;
		gamertag.text = profile.GamerTag;

		// The icon shows the suit of the first squad character, and the screen waits for it to
		// load before showing; an unknown suit leaves the icon unchanged.
		CharacterSuitId suitId = profile.SuitForCharacter((CharacterId)profile.Squad[0]);
		CharacterSkin suit;
		if (Model.Instance.Skins.TryGetValue(suitId.Value, out suit))
		{
			playerIcon.ChangeAsset(suit.Icon);
			while (!playerIcon.isReady) yield return 0;
		}

		SessionManager.Instance.lobbyResponseProcessor.AddHandler(ProfileConstants.moduleId, MessageType.GamerTagSetResponse, OnGamertagSetResponse);

		HideSubscreenOnLoad.Show(gameObject);
		scroller.camera.enabled = true;
	}

	override public void OnDestroy()
	{
		SessionManager.Instance.lobbyResponseProcessor.RemoveHandler(ProfileConstants.moduleId, MessageType.GamerTagSetResponse, OnGamertagSetResponse);
		base.OnDestroy();
	}

	void OnGamertagSetResponse(MessageRegistry.Message m)
	{
		GamerTagSetResponse response = m.body as GamerTagSetResponse;
		if (response == null)
		{
			return;
		}
		// Every reply, validation or save, updates the editor's valid state and error text first.
		editTagController.OnGamertagSetResponse(response);

		// A save finishes only when the response echoes the exact tag sent. A refused save
		// releases the loader and leaves the editor open with the error.
		if (waitingToSave != null && response.GamerTag != null && waitingToSave == response.GamerTag)
		{
			waitingToSave = null;
			editTagController.Close();
			LoadingPopupManager.Unblock(waitingLoader);
			gamertag.text = response.GamerTag;
		}
		else if (waitingToSave != null && !response.Success)
		{
			// Reached for a failed reply while a save is pending; a successful reply carrying
			// another tag leaves the save waiting and the loader blocked.
			waitingToSave = null;
			LoadingPopupManager.Unblock(waitingLoader);
		}
	}

	public void OnEditGamertag()
	{
		StartCoroutine(editTagController.BeginEdits(gamertag));
	}

	public IEnumerator OnLink()
	{
		// The critical section is exited inside the callback on success and error alike, so it
		// stays held until LinkAccount reports back.
		yield return StartCoroutine(LCDManager.Instance.EnterLCDCriticalSection());
		
		LCDManager.Instance.User.LinkAccount(delegate(LCDError error) {
			if(error != null) {
				Log.Error("Error occured during OnLink() : {0}", error.errorMessage);
			} else {
				Log.Debug("OnLink() success");
			}
			
			LCDManager.Instance.ExitLCDCriticalSection();
		});
	}
	
	public IEnumerator OnLoad()
	{
		yield return StartCoroutine(LCDManager.Instance.EnterLCDCriticalSection());
		
		LCDManager.Instance.User.LoadAccount(delegate(long newUserId, long oldUserId, LCDError error) {
			if(error != null) {
				Log.Error("Error occured during OnLoad() : {0}", error.errorMessage);
			} else if(newUserId == -1L && oldUserId == -1L) {
				// Both ids being -1 is treated as an error even when no LCDError is given.
				Log.Error("Error occured during OnLoad() : newUserId = {0}, oldUserId = {1}", newUserId, oldUserId);
			} else {
				Log.Debug("OnLoad() success newUserId = {0}, oldUserId = {1}", newUserId, oldUserId);
				// A different user id means another account was loaded, and the only choice
				// offered is to quit the application.
				if(newUserId != oldUserId) {
					PopupManager.Show(Modals.One("profile_load_account_title", "profile_load_account_body", "game_quit_label", delegate() {
						Application.Quit();
					}));
				}
			}
			
			LCDManager.Instance.ExitLCDCriticalSection();
		});
	}

	public void OnSaveTag()
	{
		Log.Debug("OnSaveTag");

		// The loader stays blocked and the tag is remembered until a reply echoes this exact tag
		// or reports failure.
		waitingLoader = LoadingPopupManager.Block();
		waitingToSave = editTagController.inputField.value;
		SessionManager.Instance.LobbyServerConnection.SendServerMessageAsync(
			new GamerTagSetRequest 
			{ 
				Text = waitingToSave,
				Lang = TranslateManager.Instance.GetLanguage().Substring(0,2),
				ValidateOnly = false
			}
		);
	}

	public void OnCancelTag()
	{
		Log.Debug("OnCancelTag");
		// Closing ends the edit loop but leaves any pending save as it is.
		editTagController.Close();
	}
}
