/*
 * Relabels itself from a translation key at start and, when clicked, pushes a site page for its
 * site code onto the navigation stack.
 */
using UnityEngine;

public class GotoSite : MonoBehaviour
{
    public string siteCode;
    public string defaultAddress;

    public string labelTranslateKey;
    public UILabel label;

    void Start()
    {
        string translationValue;
        
        // If the key is missing, the label keeps its existing text.
        if(label != null && PerSceneSingleton<TranslateScene>.Instance.TryGet(labelTranslateKey, out translationValue))
        {
            label.text = translationValue;
        }
    }

    void OnClick()
    {
        NavStack.RequestPush(new SiteController.NavEntry { siteCode = siteCode, defaultAddress = defaultAddress });
    }
}
