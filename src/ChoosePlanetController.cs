/*
 * Builds the scrollable list of planets the player can pick in the current season, and starts
 * party matchmaking for the chosen one. Start waits for layout, login and mission progress, then
 * HardReset runs the Reset coroutine. Reset rebuilds list from the data model, refreshes the row
 * pool and scrolls to a useful page, then repeats when the season changes. The row pool pulls rows
 * through RowForIndex, which asks StatusForIndex for server progress or for progress made up from
 * the mission data. list, playerProgress and playerMastery are shared by all of these and are
 * replaced whenever the profile or data model updates.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using MarvelProtocol.Profile;
using MarvelProtocol.DataModel;

public class ChoosePlanetController : MySubscreen<ChoosePlanetController>, RowPool.DataSource
{
	new public class NavEntry : BaseNavEntry
	{
		public NavEntry()
		{
			myScene = SceneRegistry.Scene.PlanetSelect;
		}
	}

	enum RowType
	{
		Normal, Boss, NormalLocked, BossLocked
	}

	/// <summary>
	/// Points at one planet slot: row indexes Model.Instance.MissionUnlocks and offset indexes that
	/// mission's PlanetIds, with -1 meaning the mission's BossPlanetId.
	/// </summary>
	struct Entry
	{
		public short row;
		public short offset;
	}

	public Transform[] slots;

	public RowPool rows;

	public UIWidget pane;

	public int itemsPerScreen = 3;

	public int defaultBossEach = 3;

	public int maxExtraLevels;

	public int maxExtraBosses = 4;

	int itemSize;

	List<Entry> list;

	Dictionary<string, MissionProgress> playerProgress;

	int playerMastery = 5;


	public virtual System.Collections.IEnumerator Start ()
	{
		Camera scrollerCam = rows.scroller.camera;
		scrollerCam.enabled = false;
		// Each row takes an equal share of the pane, and that share also becomes the scroller's
		// page size below; a 900-wide pane with itemsPerScreen 3 gives 300-wide rows.
		itemSize = pane.width / itemsPerScreen;

		yield return StartCoroutine(rows.scroller.ResizeAndExpandToFillParent(pane, pane.transform.parent.parent));
		rows.scroller.pageAt = itemSize;

		while (!rows.isReady) yield return 0;

		bool loggedIn = false;
		// The callback flips the flag, and the loop below polls each frame until it has run.
		StartupManager.Instance.Callback(() => { loggedIn = true; });
		while (!loggedIn) yield return 0;

		if (SessionManager.Instance.UserProfile.MissionProgress == null)
		{
			Log.Debug("Waiting on MissionProgress info for local player");
			while (SessionManager.Instance.UserProfile.MissionProgress == null) yield return 0;
		}

		// list is created only here, after every wait; Reset polls for it because OnEnable can
		// start Reset before Start gets this far.
		list = new List<Entry>();
		HardReset();
	}

	void HardReset()
	{
		Log.Debug("HardReset()");
		// Stopping by name before starting keeps a single Reset loop, so each update restarts the
		// rebuild instead of stacking loops.
		StopCoroutine("Reset");
		StartCoroutine("Reset");
	}

	System.Collections.IEnumerator Reset()
	{
		Camera scrollerCam = rows.scroller.camera;
		scrollerCam.enabled = false;

		while (list == null) yield return 0;

		while (true)
		{
			while (!rows.scroller.validSize)
			{
				yield return 0;
			}

			// The camera stays off while the list is rebuilt and the page is chosen, and is
			// switched on again only after SetPage.
			scrollerCam.enabled = false;
			list.Clear();
			// The profile is read before parsing because ParseDatamodel uses playerMastery to
			// decide how far ahead to list missions.
			HandleProfileUpdated(SessionManager.Instance.UserProfile);

			ParseDatamodel();
			rows.Refresh();

			// decide scroll offset
			List<MissionUnlock> dbMissions = Model.Instance.MissionUnlocks;
			// Finds the first entry whose mission is at or above the player's mastery and whose
			// planet has no progress or too few wins; entries below the player's mastery are
			// skipped.
			int i = 0;
			for (; i < list.Count; i++)
			{
				Entry e = list[i];
				MissionUnlock mission = dbMissions[e.row];
				if (mission.MasteryLevel < playerMastery)
				{
					continue;
				}
				MissionProgress status;
				string planetId = PlanetIdFor(e);
				if (!playerProgress.TryGetValue(planetId, out status) ||
					status.PlayerWins < status.WinsRequired)
				{
					break;
				}
			}
			int firstIncomplete = i;

			// find where the next boss planet is
			for (; i < list.Count; i++)
			{
				Entry entry;
				MissionProgress status = StatusForIndex(i, out entry);
				if (status.IsBossPlanet)
				{
					break;
				}
			}
			// When no boss follows, nextBossPlanet ends up equal to list.Count.
			int nextBossPlanet = i;

			// default to showing them
			int visiblePages = rows.scroller.minVisiblePages;
			// Starting here puts the next boss on the last visible page; with 3 visible and the
			// boss at index 6 the scroll starts at 4.
			int bossOffset = nextBossPlanet - visiblePages + 1;
			i = bossOffset;

			// if the next boss planet is further away show them something more useful between here and the end of the list
			if (nextBossPlanet - firstIncomplete >= visiblePages)
			{
				// When the boss is at least a screen away, such as first incomplete 4 and boss 9
				// with 3 visible, the scroll starts at the first incomplete planet instead.
				i = firstIncomplete;
			}

			// don't go too far
			int endOfList = list.Count - visiblePages;
			if (i > endOfList)
			{
				i = endOfList;
			}

			Log.Debug("Scroll to {0} with first available {1}, next boss at {2} and {3} visible", i, firstIncomplete, nextBossPlanet, visiblePages);

			rows.scroller.SetPage(i);

			scrollerCam.enabled = true;

			// Sleeps until the next season, then loops to rebuild the list for it.
			yield return new WaitForSeconds(Season.SecondsToNext());
		}
	}

	void OnEnable()
	{
		HardReset();

		// Handlers are added on enable and removed on disable, so each enable adds them once;
		// removing them again in OnDestroy does nothing if they are already gone.
		SessionManager.Instance.DatamodedUpdated += DBUpdated;
		SessionManager.Instance.ProfileUpdated += HandleProfileUpdated;

		HomeController.ShowSubscreenTitle(HomeController.SubscreenName.MissionSelect);
		RateUsController.ShowRateUsPopup();
	}

	override public void OnDestroy()
	{
		SessionManager.Instance.DatamodedUpdated -= DBUpdated;
		SessionManager.Instance.ProfileUpdated -= HandleProfileUpdated;

		base.OnDestroy();
	}

	void OnDisable()
	{
		SessionManager.Instance.DatamodedUpdated -= DBUpdated;
		SessionManager.Instance.ProfileUpdated -= HandleProfileUpdated;
	}

	void DBUpdated(Model model)
	{
		HardReset();
	}

	void HandleProfileUpdated(MarvelProtocol.Profile.Profile profile)
	{
		// A profile without mission progress is ignored, keeping the previous playerProgress and
		// playerMastery.
		if (profile.MissionProgress == null)
		{
			return;
		}

		playerProgress = profile.MissionProgress;
		playerMastery = profile.MissionMasteryLevel;
		Log.Debug("Player mastery is {0}", playerMastery);
		rows.Refresh();
	}

	/// <summary>
	/// Appends one entry per planet of each current-season mission, plus a boss entry when no
	/// mission of the same tier, from this one onward, already lists the boss among its PlanetIds.
	/// </summary>
	void ParseDatamodel()
	{
		Model m = Model.Instance;
		List<MissionUnlock> missions = m.MissionUnlocks;
		string seasonId = Season.Current.SeasonId;
		int tier = 0;

		short startingRow = 0;
		// Resuming from the last entry's row matters only when list is not empty; Reset clears it
		// first, so from there parsing starts at row 0.
		if (list.Count > 0)
		{
			startingRow = list[list.Count - 1].row;
		}

		for (short row = startingRow; row < missions.Count; row++)
		{
			MissionUnlock mission = missions[row];
			if (mission.SeasonId != seasonId)
			{
				continue;
			}

			tier = mission.MasteryLevel;
			// Stops at the first current-season mission more than maxExtraLevels above the
			// player's mastery; missions after it are not read even if their tier is lower.
			if (tier > playerMastery + maxExtraLevels)
			{
				break;
			}

			// add all the planets listed for this mission
			short offset = 0;
			foreach (string k in mission.PlanetIds)
			{
				// A planet equal to the boss is stored with offset -1, so PlanetIdFor returns the
				// boss id for it.
				list.Add(new Entry
				{
					row = row,
					offset = mission.PlanetIds[offset] == mission.BossPlanetId ? (short)-1 : offset,
				});
				offset++;
			}

			// see if we already added the boss from PlanetIds
			string bossPlanet = mission.BossPlanetId;
			bool alreadyAdded = false;
			// The scan starts at this mission and stops at the first mission of another mastery
			// level. Example: PlanetIds [A, B] with boss B finds B here, so no extra entry; boss C
			// listed nowhere in this tier adds a third entry with offset -1.
			for (int i = row; i < missions.Count; i++)
			{
				if (missions[i].MasteryLevel != tier)
				{
					break;
				}
				
				if (missions[i].PlanetIds.Contains(bossPlanet))
				{
					alreadyAdded = true;
					break;
				}
			}
			
			if (alreadyAdded)
			{
				continue;
			}

			list.Add(new Entry
			{
				row = row,
				offset = -1,
			});
		}
	}

	string PlanetIdFor(Entry e)
	{
		List<MissionUnlock> missions = Model.Instance.MissionUnlocks;
		return e.offset == -1 ? missions[e.row].BossPlanetId : missions[e.row].PlanetIds[e.offset];
	}

	/// <summary>
	/// Returns progress for a list index, or null when the model is missing or the index lies past
	/// the placeholder rows.
	/// </summary>
	MissionProgress StatusForIndex(int index, out Entry e)
	{
		e = new Entry();
		Model m = Model.Instance;
		if (m == null)
		{
			return null;
		}

		List<MissionUnlock> missions = m.MissionUnlocks;

		MissionProgress status;

		// after parsing the database, show them
		if (index < list.Count)
		{
			e = list[index];
			string planetId = PlanetIdFor(e);
			MissionUnlock mission = missions[e.row];

			// attempt to match up a progress for planet in configuration
			status = null;
			// Server progress counts only if it matches the mission's current mastery level and
			// season; otherwise it is replaced with made-up progress.
			if (playerProgress.TryGetValue(planetId, out status))
			{
				// match with this config version though
				if (status.MasteryLevel != mission.MasteryLevel || status.SeasonId != mission.SeasonId)
				{
					status = null;
				}
			}

			// otherwise fake the missing progress
			if (status == null)
			{
				// Missions below the player's mastery show as fully won, those above as locked,
				// and those at the player's mastery as open with zero wins.
				status = new MissionProgress()
				{
					PlanetId = planetId,
					IsBossPlanet = planetId == mission.BossPlanetId,
					
					EpMultiplier = mission.EpMultiplier,
					MasteryLevel = mission.MasteryLevel,
					WinsRequired = mission.WinsRequired,

					PlayerWins = playerMastery > mission.MasteryLevel ? mission.WinsRequired : 0,

					Locked = playerMastery < mission.MasteryLevel,
				};

				// A boss at the player's own mastery is locked unless every earlier entry of that
				// mastery, scanned back to the first entry of another mastery, has server progress
				// with enough wins.
				if (playerMastery == mission.MasteryLevel && status.IsBossPlanet)
				{
					for (int i = index - 1; i >= 0; i--)
					{
						Entry prev = list[i];
						MissionUnlock prevMission = missions[prev.row];
						if (prevMission.MasteryLevel != playerMastery)
						{
							break;
						}

						MissionProgress prevStatus;
						if (!playerProgress.TryGetValue(PlanetIdFor(prev), out prevStatus))
						{
							status.Locked = true;
							break;
						}

						if (prevStatus.PlayerWins < prevStatus.WinsRequired)
						{
							status.Locked = true;
							break;
						}
					}
					Log.Debug("Entry {0} - {1} is boss with faked progress {2}", index, planetId, status.Locked ? "locked" : "available");
				}
				else
				{
					Log.Debug("Entry {0} - {1} is faked progress", index, planetId);
				}
			}
			else
			{
				Log.Debug("Entry {0} - {1} has server progress", index, planetId);
			}
		}
		else
		{
			// fill in with some boss levels
			int x = index - list.Count;
			// Past the real entries come locked placeholders in groups of defaultBossEach, the
			// last of each group a boss; with 3 per group and maxExtraBosses 4, x from 0 to 11
			// gives rows with bosses at 2, 5, 8 and 11, and x 12 returns null.
			int multiple = x / defaultBossEach;
			if (multiple >= maxExtraBosses)
			{
				return null;
			}

			return new MissionProgress()
			{
				Locked = true,
				IsBossPlanet = x % defaultBossEach == defaultBossEach - 1,
			};
		}

		return status;
	}

	/// <summary>
	/// Called by the row pool; returns null when list is not built yet or StatusForIndex has
	/// nothing for the index.
	/// </summary>
	public UIWidget RowForIndex(int index, RowPool caller)
	{
		if (list == null)
		{
			return null;
		}

		Entry e;
		MissionProgress status = StatusForIndex(index, out e);
		if (status == null)
		{
			return null;
		}

		RowType rowType = RowType.Normal;
		if (status.Locked)
		{
			rowType = status.IsBossPlanet ? RowType.BossLocked : RowType.NormalLocked;
		}
		else
		{
			rowType = status.IsBossPlanet ? RowType.Boss : RowType.Normal;
		}

		TranslateScene trans = TranslateScene.Instance;
		// The row type's integer value is passed as the pool's type index to pick which kind of
		// row to reuse.
		UIWidget row = caller.InstanceForType((int)rowType);
		row.width = itemSize;

		PlanetInfoDisplay display = row.FindComponent<PlanetInfoDisplay>();
		if (display != null)
		{
			display.SetMission(status);

			if (status.Locked)
			{
				string lockedString = null;
				// When the player's mastery already reaches the mission's, the lock comes from
				// earlier planets, so a planet-specific unlock text is used; otherwise the generic
				// mastery text. Both are formatted with playerMastery.
				if (playerMastery >= status.MasteryLevel)
				{
					lockedString = string.Format(trans.Get(string.Format("planet_{0}_unlock", status.PlanetId), null), playerMastery);
				}
				else
				{
					lockedString = string.Format(trans.Get("planet_locked_mastery", null), playerMastery);
				}
				display.SetLocked(lockedString);
			}

			ButtonController button = row.FindComponent<ButtonController>();
			if (button != null)
			{
				button.target = gameObject;
				button.functionName = "OnChoosePlanet";
				// Pooled rows are reused, so the key component is added only if missing and its
				// planet id is overwritten each time.
				ReferenceKey key = NGUITools.AddMissingComponent<ReferenceKey>(button.gameObject);
				key.key = PlanetIdFor(e);
			}
		}

		return row;
	}

	void OnChoosePlanet(GameObject sender)
	{
		// The selection runs only inside the callback handed to ShowingNotEnoughPopup with 1, so
		// nothing happens here unless that call invokes it.
		BattleEnergyChoice.ShowingNotEnoughPopup(1, () => {
			
			ReferenceKey key = sender.GetComponent<ReferenceKey>();
			Log.Debug("User selected planet {0}", key.key);
			PartyMatchMakingManager.Instance.CreateParty(key.key, () => {
				NavStack.RequestPush(new PartyMatchMakingController.NavEntry());
			}, () => {
				Log.Error("Failed to create party.");
			});
			RateUsController.SetRateUsPlayCount();
		});
	}
}
