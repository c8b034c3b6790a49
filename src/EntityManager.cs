using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the entities of the match by id and tells when one is created or destroyed.
/// </summary>
public class EntityManager : Singleton<EntityManager>
{
    /// <summary>Raised when an entity has been registered.</summary>
    public event Action<short, IntentEntity> EntityCreated;

    /// <summary>Raised when an entity is removed, before its object is destroyed.</summary>
    public event Action<short, IntentEntity> EntityDestroyed;

    /// <summary>The registered entities by id.</summary>
    public readonly Dictionary<short, IntentEntity> activeEntities = new Dictionary<short, IntentEntity>();

    /// <summary>Registers an entity under its id and raises EntityCreated.</summary>
    public void AddEntity(short entityId, IntentEntity entity)
    {
        activeEntities[entityId] = entity;
        if (EntityCreated != null)
            EntityCreated(entityId, entity);
    }

    /// <summary>Removes the entity of that id, raises EntityDestroyed and destroys its object.</summary>
    public void RemoveEntity(short entityId)
    {
        IntentEntity entity;
        if (!activeEntities.TryGetValue(entityId, out entity))
            return;
        activeEntities.Remove(entityId);
        if (EntityDestroyed != null)
            EntityDestroyed(entityId, entity);
        Destroy(entity.gameObject);
    }
}
