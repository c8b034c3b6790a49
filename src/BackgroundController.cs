/*
 * Runs one background subscreen that survives subscreen transitions and fades its first child
 * widget. Load opens it through the generic subscreen loader, and both transition overrides return
 * false so it is kept. FadeIn and FadeOut tween that widget's alpha to 1 or 0 over 0.3 seconds.
 */
using System.Collections;
using Holoville.HOTween;

public class BackgroundController : MySubscreen<BackgroundController>
{
    public static new IEnumerator Load()
    {
        return MySubscreen<BackgroundController>.Load(SceneRegistry.Scene.BackgroundSubscreen);
    }

    public override bool DestroyDuringTransition()
    {
        return false;
    }

    protected override bool ShouldDestroyOnTransitionOut()
    {
        return false;
    }

    public override void Awake()
    {
        // When an instance already exists, any later copy is destroyed and returns before
        // base.Awake runs.
        if (BackgroundController.Instance != null)
        {
            Destroy(gameObject);
            return;
        }
        base.Awake();
    }

    public void FadeOut()
    {
        UIWidget widget = GetComponentInChildren<UIWidget>();
        if (widget == null)
            return;

        HOTween.To(widget, 0.3f, "alpha", 0);
    }

    public void FadeIn()
    {
        UIWidget widget = GetComponentInChildren<UIWidget>();
        if (widget == null)
            return;

        HOTween.To(widget, 0.3f, "alpha", 1);
    }
}
