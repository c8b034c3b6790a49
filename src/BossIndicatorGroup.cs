/*
 * Gives each boss enemy its own slot from a fixed pool of indicators and switches that indicator
 * between floating above the boss and lying on the ground. Entity creation events either anchor
 * the group on the local player or, while a slot is free, claim a slot for a new boss; defeat or
 * destruction releases it. _bosses and _indicatorIndexByInstanceId must change together, because
 * UpdateIndicators looks up each listed boss's slot in the dictionary and would throw for a boss
 * with no entry. Dispose unsubscribes and clears both.
 */
using System.Collections.Generic;
using UnityEngine;

public class BossIndicatorGroup : TargetIndicatorGroup
{
    #region Constructor

    public BossIndicatorGroup(int count, TargetIndicator prefab) : base(count, prefab)
    {
    }

    #endregion

    #region Private members

    /// <summary>
    /// Next slot to try; it wraps around at _indicatorCount.
    /// </summary>
    private int _indicatorIndex;
    private readonly List<IntentEntity> _bosses = new List<IntentEntity>();
    /// <summary>
    /// Maps each tracked boss's Unity instance id to its slot in _indicators.
    /// </summary>
    private readonly Dictionary<int, int> _indicatorIndexByInstanceId = new Dictionary<int, int>();

    #endregion

    #region Public methods

    public override void Initialize()
    {
        base.Initialize();

        EntityManager.Instance.EntityCreated += HandleEntityCreated;

        // Prepare all of the indicators for runtime.
        CreateIndicators();

        // Hide all at the start.
        HideAll();
    }

    public override void Dispose()
    {
        EntityManager.Instance.EntityCreated -= HandleEntityCreated;

        _bosses.Clear();
        _indicatorIndexByInstanceId.Clear();

        base.Dispose();
    }

    public override void UpdateIndicators()
    {
        if (_anchor == null)
        {
            return;
        }

        var tim = TargetIndicatorManager.Instance;

        var bossCount = _bosses.Count;
        for (var i = 0; i < bossCount; i++)
        {
            var ie = _bosses[i];
            var indicatorIndex = _indicatorIndexByInstanceId[ie.GetInstanceID()];
            var indicator = GetIndicatorAtIndex(indicatorIndex);

            // When the boss is on screen and near the anchor, its indicator floats above it;
            // otherwise it goes to OnGround, but that switch is skipped when the indicator's
            // origin already is the anchor's transform.
            if (tim.IsEntityOnScreen(ie) && tim.IsCloseEnoughToHideIndicators(_anchor.position, ie.transform.position))
            {
                SetIndicatorModeForTarget(TargetIndicator.FollowMode.AboveTarget, indicator, ie);
            }
            else if (indicator.origin != _anchor.transform)
            {
                SetIndicatorModeForTarget(TargetIndicator.FollowMode.OnGround, indicator, ie);
            }
        }
    }

    #endregion

    #region Private methods

    private void HandleEntityCreated(short entityId, IntentEntity intentEntity)
    {
        if (intentEntity.isLocalPlayer)
        {
            AttachTo(intentEntity.transform);
        }
        else if (intentEntity.type == IntentEntity.Type.BossEnemy && _indicators.Count >= (_bosses.Count + 1))
        {
            // Slots are handed out round-robin, skipping any that a live boss still holds.
            while (_indicatorIndexByInstanceId.ContainsValue(_indicatorIndex))
            {
                // Example with three slots and _indicatorIndex at 1: if a live boss holds slot 1
                // and slot 2 is free, the loop stops at 2, the boss takes slot 2, and the index
                // then moves on to 0.
                _indicatorIndex = (_indicatorIndex + 1) % _indicatorCount;
            }
            // The target is set on a TargetIndicator found among the slot's children; when there
            // is none, the boss is still tracked and its slot shown.
            TargetIndicator modelForIndicator = _indicators[_indicatorIndex].GetComponentInChildren<TargetIndicator>();
            if (modelForIndicator != null)
            {
                modelForIndicator.target = intentEntity.transform;
            }
            _bosses.Add(intentEntity);
            _indicatorIndexByInstanceId[intentEntity.GetInstanceID()] = _indicatorIndex;

            // Defeat releases the slot before the entity is destroyed; the handler unsubscribes
            // itself.
            intentEntity.Defeated += HandleBossDefeated;
            ShowIndicator(_indicatorIndex);
            _indicatorIndex = (_indicatorIndex + 1) % _indicatorCount;
        }
    }

    protected override void HandleEntityDestroyed(short entityId, IntentEntity intentEntity)
    {
        // Destruction of a non-boss entity returns here, so the base handler runs only for bosses.
        if (intentEntity.type != IntentEntity.Type.BossEnemy)
        {
            return;
        }
        DisposeBoss(intentEntity);

        base.HandleEntityDestroyed(entityId, intentEntity);
    }

    private void HandleBossDefeated(IntentEntity sender)
    {
        sender.Defeated -= HandleBossDefeated;
        DisposeBoss(sender);
    }

    /// <summary>
    /// A second call for the same boss, such as defeat followed by destruction, finds no dictionary
    /// entry and no list item, and changes nothing.
    /// </summary>
    private void DisposeBoss(IntentEntity boss)
    {
        if (boss == null)
        {
            return;
        }

        var instanceId = boss.GetInstanceID();
        if (_indicatorIndexByInstanceId.ContainsKey(instanceId))
        {
            var indicatorIndex = _indicatorIndexByInstanceId[instanceId];
            HideIndicator(indicatorIndex, false);
            _indicatorIndexByInstanceId.Remove(instanceId);
        }

        _bosses.Remove(boss);
    }

    #endregion
}
