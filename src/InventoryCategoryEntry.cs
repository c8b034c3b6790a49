/*
 * Sets the sprite names of one category tab's on and off icons, lowercased, and shows or hides
 * children of the off icon for the empty marker or a coming-soon label. Platform-dependent names
 * get the current platform appended after an underscore.
 */
using UnityEngine;
using Library;

public class InventoryCategoryEntry : MonoBehaviour {

	public UISprite onIcon;
	public UISprite offIcon;

	public string emptyCategorySpriteName = "empty";

	public void ChangeIcon(string spriteName, bool platformDependant = false) {
		if(!platformDependant) {
			if(onIcon != null) {
				onIcon.spriteName = spriteName.ToLower();
			}
			if(offIcon != null) {
				offIcon.spriteName = spriteName.ToLower();
			}

			// The comparison uses the name before lowercasing; only the empty marker shows the off
			// icon's children.
			if(spriteName == emptyCategorySpriteName) {
				foreach(Transform t in offIcon.transform) {
					t.gameObject.SetActive(true);
				}
			} else {
				foreach(Transform t in offIcon.transform) {
					t.gameObject.SetActive(false);
				}
			}
		} else {
			if(onIcon != null) {
				onIcon.spriteName = string.Format("{0}_{1}", spriteName, Gestalt.GuessCurrentPlatform()).ToLower();
			}
			if(offIcon != null) {
				offIcon.spriteName = string.Format("{0}_{1}", spriteName, Gestalt.GuessCurrentPlatform()).ToLower();
			}
		}
	}

	public void EnableComingSoon(bool enable) {
		foreach(Transform child in offIcon.transform) {
			// For each direct child of offIcon, shows or hides the first UILabel found in that
			// child or below it.
			if(child.GetComponentInChildren<UILabel>() != null) {
				child.GetComponentInChildren<UILabel>().gameObject.SetActive(enable);
			}
		}
	}
}
