using UnityEngine;

/// <summary>
/// Runs the ally and boss indicator groups: builds and initializes them on Start, updates them
/// every frame and disposes them when destroyed.
/// </summary>
public class TargetIndicatorManager : Singleton<TargetIndicatorManager>
{
    /// <summary>How many ally indicators to create.</summary>
    public int allyIndicatorCount = 6;

    /// <summary>How many boss indicators to create.</summary>
    public int bossIndicatorCount = 2;

    /// <summary>The indicator every group clones.</summary>
    public TargetIndicator indicatorPrefab;

    /// <summary>Entities at most this far from the local player may have their indicators hidden.</summary>
    public float hideIndicatorsDistance = 10f;

    private AllyIndicatorGroup _allyGroup;
    private BossIndicatorGroup _bossGroup;

    private void Start()
    {
        _allyGroup = new AllyIndicatorGroup(allyIndicatorCount, indicatorPrefab);
        _bossGroup = new BossIndicatorGroup(bossIndicatorCount, indicatorPrefab);
        _allyGroup.Initialize();
        _bossGroup.Initialize();
    }

    private void Update()
    {
        _allyGroup.UpdateIndicators();
        _bossGroup.UpdateIndicators();
    }

    protected override void OnDestroy()
    {
        // Start has not run when the manager is destroyed before its first frame.
        if (_allyGroup != null)
        {
            _allyGroup.Dispose();
            _bossGroup.Dispose();
        }

        base.OnDestroy();
    }

    /// <summary>True when the entity is in front of the main camera and inside its view.</summary>
    public bool IsEntityOnScreen(IntentEntity entity)
    {
        Vector3 point = Camera.main.WorldToViewportPoint(entity.transform.position);
        return point.z > 0 && point.x >= 0 && point.x <= 1 && point.y >= 0 && point.y <= 1;
    }

    /// <summary>True when the two positions are at most hideIndicatorsDistance apart.</summary>
    public bool IsCloseEnoughToHideIndicators(Vector3 anchorPosition, Vector3 targetPosition)
    {
        return Vector3.Distance(anchorPosition, targetPosition) <= hideIndicatorsDistance;
    }
}
