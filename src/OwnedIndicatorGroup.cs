using System.Collections.Generic;

/// <summary>
/// An indicator group that gives each owning entity one indicator of its own, freed when the
/// owner is destroyed.
/// </summary>
public class OwnedIndicatorGroup : TargetIndicatorGroup
{
    private readonly Dictionary<int, int> _indicatorIndexByOwner = new Dictionary<int, int>();

    /// <summary>A group of count indicators cloned from prefab.</summary>
    public OwnedIndicatorGroup(int count, TargetIndicator prefab) : base(count, prefab)
    {
    }

    /// <summary>Forgets the owners, then stops as the base group does.</summary>
    public override void Dispose()
    {
        _indicatorIndexByOwner.Clear();

        base.Dispose();
    }

    /// <summary>Gives the owner the first free indicator; with none free it gets none.</summary>
    public void AssignIndicatorToOwner(IntentEntity owner)
    {
        for (int i = 0; i < _indicators.Count; i++)
        {
            if (!_indicatorIndexByOwner.ContainsValue(i))
            {
                _indicatorIndexByOwner[owner.GetInstanceID()] = i;
                return;
            }
        }
    }

    /// <summary>Shows the owner's indicator on the ground, pointing from the anchor to the owner.</summary>
    public void ShowIndicator(IntentEntity owner)
    {
        int index;
        if (_indicatorIndexByOwner.TryGetValue(owner.GetInstanceID(), out index))
        {
            SetIndicatorModeForTarget(TargetIndicator.FollowMode.OnGround, GetIndicatorAtIndex(index), owner);
            ShowIndicator(index);
        }
    }

    /// <summary>Hides the owner's indicator.</summary>
    public void HideIndicator(IntentEntity owner)
    {
        int index;
        if (_indicatorIndexByOwner.TryGetValue(owner.GetInstanceID(), out index))
            HideIndicator(index);
    }

    protected override void HandleEntityDestroyed(short entityId, IntentEntity intentEntity)
    {
        int index;
        if (_indicatorIndexByOwner.TryGetValue(intentEntity.GetInstanceID(), out index))
        {
            HideIndicator(index, false);
            _indicatorIndexByOwner.Remove(intentEntity.GetInstanceID());
        }

        base.HandleEntityDestroyed(entityId, intentEntity);
    }
}
