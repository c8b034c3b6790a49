/*
 * Tracks allied entities with ground indicators anchored to the local player's transform.
 * Initialize subscribes to entity creation: the local player's transform becomes the anchor
 * through AttachTo, and each later ally is assigned an indicator while any indicators exist.
 * UpdateIndicators scans the active entities, hides an ally's indicator when the ally is dead or
 * is on screen and close to the anchor, and shows it otherwise, stopping after six allies. Dispose
 * unsubscribes before the base cleanup runs.
 */
using System.Linq;
using UnityEngine;

public class AllyIndicatorGroup : OwnedIndicatorGroup
{
    #region Constructor

    public AllyIndicatorGroup(int count, TargetIndicator prefab) : base(count, prefab)
    {
    }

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

        base.Dispose();
    }

    public override void UpdateIndicators()
    {
        // The anchor is set only once the local player has been created, so nothing updates before
        // then.
        if (_anchor == null)
        {
            return;
        }

        var tim = TargetIndicatorManager.Instance;

        // Track up to 6 ally indicators.
        var tempAnchorPosition = _anchor.position;
        var idCount = 0;
        var activeEntities = EntityManager.Instance.activeEntities.Values.ToArray();
        for (var i = 0; i < activeEntities.Length; i++)
        {
            var ie = activeEntities[i] as IntentEntity;
            if (ie == null)
            {
                continue;
            }
            if (ie.type == IntentEntity.Type.Ally)
            {
                // && binds tighter than ||, so a dead ally is always hidden, while a living one is
                // hidden only when it is both on screen and near the anchor.
                if (ie.isDead || tim.IsEntityOnScreen(ie) && tim.IsCloseEnoughToHideIndicators(tempAnchorPosition, ie.transform.position))
                {
                    HideIndicator(ie);
                }
                else
                {
                    ShowIndicator(ie);
                }

                // The count includes hidden allies too, so allies found after the sixth keep
                // whatever state they last had.
                idCount++;
                if (idCount >= 6) // MAX_ALLIES
                {
                    break;
                }
            }
        }
    }

    private void HandleEntityCreated(short entityId, IntentEntity intentEntity)
    {
        if (intentEntity.isLocalPlayer)
        {
            AttachTo(intentEntity.transform);
        }
        else if (intentEntity.type == IntentEntity.Type.Ally && _indicators.Count > 0)
        {
            AssignIndicatorToOwner(intentEntity);
        }
    }

    #endregion
}
