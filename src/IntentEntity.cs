using System;
using UnityEngine;

/// <summary>
/// An entity of a match (a player, an ally or an enemy), as EntityManager tracks it.
/// </summary>
public class IntentEntity : MonoBehaviour
{
    /// <summary>The side an entity fights on.</summary>
    public enum Type
    {
        Ally,
        BossEnemy
    }

    /// <summary>The side this entity fights on.</summary>
    public Type type;

    /// <summary>True once the entity has been defeated.</summary>
    public bool isDead;

    /// <summary>True for the entity that this device's player controls.</summary>
    public bool isLocalPlayer;

    /// <summary>Raised when the entity is defeated.</summary>
    public event Action<IntentEntity> Defeated;

    /// <summary>Marks the entity dead and raises Defeated.</summary>
    public void Defeat()
    {
        isDead = true;
        if (Defeated != null)
            Defeated(this);
    }
}
