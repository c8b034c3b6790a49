/*
 * Fills a planet card's widgets from mission progress and from the planet's entry in the data
 * model. Every widget field is optional and skipped when unassigned, so one component serves
 * prefabs that have different parts.
 */
using UnityEngine;
using MarvelProtocol.DataModel;
using MarvelProtocol.Profile;

public class PlanetInfoDisplay : MonoBehaviour
{
	public UILabel title;
	public UILabel subtitle;

	public UISpriteProxy recommendedClass;

	public UILabel epBonus;
	public UILabel masteryLevel;

	public UILabel progressCur;
	public UILabel progressMax;
	public UIProgressBar progressVal;

	public UILabel lockedString;
	public UIToggle isBoss;
	public UIToggle isLocked;

	public GameObject[] showDuringSeason;

	public UILabel description;
	public UISpriteProxy image;

	public void SetMission(MissionProgress info)
	{
		Model m = MarvelProtocol.DataModel.Model.Instance;
		if (m == null)
		{
			return;
		}

		string planetId = info.PlanetId;
		Planet planet;
		// Returns before touching any widget when the model is missing or the planet id is null or
		// unknown, leaving the card's previous contents.
		if (planetId == null || !m.Planets.TryGetValue(planetId, out planet))
		{
			return;
		}

		if (isBoss != null)
		{
			isBoss.value = info.IsBossPlanet;
		}

		if (isLocked != null)
		{
			isLocked.value = info.Locked;
		}

		if (title != null)
		{
			title.text = planet.Name;
		}
		
		if (subtitle != null)
		{
			subtitle.text = planet.Description;
		}

		if (image != null)
		{
			image.ChangeAsset(planet.IconSprite, planet.IconAtlas);
		}

		if (recommendedClass != null)
		{
			recommendedClass.ChangeAsset(Character.ClassIconFor(planet.PreferCharacterClass));
		}

		if (epBonus != null)
		{
			// The multiplier is stored as a bonus on top of 1, so 0.5 shows as 1.5x with one
			// decimal.
			epBonus.text = string.Format("{0:0.0}x", info.EpMultiplier + 1);
		}

		if (masteryLevel != null)
		{
			masteryLevel.text = info.MasteryLevel.ToString();
		}

		if (progressMax != null)
		{
			progressMax.text = string.Format("/{0}", info.WinsRequired);
		}
		
		if (progressCur != null)
		{
			progressCur.text = info.PlayerWins.ToString();
		}

		if (progressVal != null)
		{
			// The float cast keeps the fraction; 2 wins of 5 gives 0.4 instead of the integer
			// result 0.
			progressVal.value = (float)info.PlayerWins / info.WinsRequired;
		}

		if (showDuringSeason != null)
		{
			bool seasonActive = Season.isAnEventActive();
			foreach (GameObject g in showDuringSeason)
			{
				g.SetActive(seasonActive);
			}
		}

		// Tables, inactive ones included, are repositioned last, after text and active objects
		// have changed the sizes of their children.
		UITable[] tables = GetComponentsInChildren<UITable>(true);
		foreach (UITable t in tables)
		{
			t.Reposition();
		}
	}

	public void SetLocked(string requires)
	{
		if (lockedString != null)
		{
			lockedString.text = requires;
		}
	}

	/// <summary>
	/// A lighter fill that sets only the image and description from a planet id, with no progress
	/// data.
	/// </summary>
	public void SetPlanet(PlanetId planet)
	{
		Model m = Model.Instance;
		if (m == null)
		{
			return;
		}

		Planet p;
		if (!m.Planets.TryGetValue(planet.Value, out p))
		{
			return;
		}

		if (image != null)
		{
			image.ChangeAsset(p.IconSprite, p.IconAtlas);
		}

		if (description != null)
		{
			description.text = p.Description;
		}
	}
}
