using MarvelProtocol.DataModel;
using UnityEngine;

namespace Marvel.Content
{
    /// <summary>
    /// Shows a rarity as a row of icons: one more icon for each step above the lowest rarity.
    /// </summary>
    public class RarityIcons : MonoBehaviour
    {
        /// <summary>The icons, lowest rarity first.</summary>
        public GameObject[] icons;

        /// <summary>Shows the icons up to the rarity's and hides the rest.</summary>
        public void SetRarity(Rarity rarity)
        {
            for (int i = 0; i < icons.Length; i++)
                icons[i].SetActive(i <= (int)rarity);
        }
    }
}
