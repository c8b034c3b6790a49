using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A pool of indicators cloned from one prefab, shown and hidden by index and measured from an
/// anchor (the local player).
/// </summary>
public class TargetIndicatorGroup
{
    protected Transform _anchor;
    protected readonly List<TargetIndicator> _indicators = new List<TargetIndicator>();
    protected readonly int _indicatorCount;
    private readonly TargetIndicator _prefab;

    /// <summary>A group of count indicators cloned from prefab.</summary>
    public TargetIndicatorGroup(int count, TargetIndicator prefab)
    {
        _indicatorCount = count;
        _prefab = prefab;
    }

    /// <summary>Starts listening for destroyed entities.</summary>
    public virtual void Initialize()
    {
        EntityManager.Instance.EntityDestroyed += HandleEntityDestroyed;
    }

    /// <summary>Stops listening and lets the indicators go.</summary>
    public virtual void Dispose()
    {
        EntityManager.Instance.EntityDestroyed -= HandleEntityDestroyed;
        _indicators.Clear();
        _anchor = null;
    }

    /// <summary>Runs once a frame; the subclasses place their indicators here.</summary>
    public virtual void UpdateIndicators()
    {
    }

    /// <summary>Sets the transform that distances are measured from.</summary>
    public void AttachTo(Transform anchor)
    {
        _anchor = anchor;
    }

    /// <summary>Clones the prefab count times under the TargetIndicatorManager.</summary>
    protected void CreateIndicators()
    {
        for (int i = 0; i < _indicatorCount; i++)
        {
            TargetIndicator indicator = (TargetIndicator)Object.Instantiate(_prefab);
            indicator.transform.parent = TargetIndicatorManager.Instance.transform;
            _indicators.Add(indicator);
        }
    }

    /// <summary>Hides every indicator.</summary>
    public void HideAll()
    {
        for (int i = 0; i < _indicators.Count; i++)
            HideIndicator(i);
    }

    /// <summary>Shows the indicator at index.</summary>
    public void ShowIndicator(int index)
    {
        _indicators[index].gameObject.SetActive(true);
    }

    /// <summary>Hides the indicator at index; unless keepTarget, it also forgets its target and origin.</summary>
    public void HideIndicator(int index, bool keepTarget = true)
    {
        _indicators[index].gameObject.SetActive(false);
        if (!keepTarget)
        {
            _indicators[index].target = null;
            _indicators[index].origin = null;
        }
    }

    /// <summary>The indicator at index.</summary>
    public TargetIndicator GetIndicatorAtIndex(int index)
    {
        return _indicators[index];
    }

    /// <summary>Points the indicator at the target: above it, or on the ground from the anchor.</summary>
    public void SetIndicatorModeForTarget(TargetIndicator.FollowMode mode, TargetIndicator indicator, IntentEntity target)
    {
        indicator.followMode = mode;
        indicator.target = target.transform;
        indicator.origin = mode == TargetIndicator.FollowMode.OnGround ? _anchor : null;
    }

    /// <summary>Called when an entity is destroyed; subclasses free what they gave it.</summary>
    protected virtual void HandleEntityDestroyed(short entityId, IntentEntity intentEntity)
    {
    }
}
