using UnityEngine;

/// <summary>
/// Marks a target: floats above it, or lies on the ground at the origin, pointing toward it.
/// </summary>
public class TargetIndicator : MonoBehaviour
{
    /// <summary>Where the indicator stands relative to its target.</summary>
    public enum FollowMode
    {
        AboveTarget,
        OnGround
    }

    /// <summary>The transform the indicator marks.</summary>
    public Transform target;

    /// <summary>The transform an on-ground indicator points away from (the local player).</summary>
    public Transform origin;

    /// <summary>How the indicator follows its target.</summary>
    public FollowMode followMode;

    /// <summary>Height above the target in AboveTarget mode.</summary>
    public float heightAboveTarget = 2f;

    /// <summary>Distance from the origin toward the target in OnGround mode.</summary>
    public float distanceFromOrigin = 2f;

    private void Update()
    {
        if (target == null)
            return;
        if (followMode == FollowMode.AboveTarget)
        {
            transform.position = target.position + new Vector3(0, heightAboveTarget, 0);
        }
        else if (origin != null)
        {
            Vector3 toTarget = target.position - origin.position;
            toTarget.y = 0;
            float distance = toTarget.magnitude;
            transform.position = origin.position + (distance > distanceFromOrigin ? toTarget * (distanceFromOrigin / distance) : toTarget);
        }
    }
}
