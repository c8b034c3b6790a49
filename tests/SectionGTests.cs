/*
 * Tests TargetIndicatorManager, which keeps six ally indicators and two boss indicators under
 * itself and drives them from the EntityManager's entity events. The constructor builds the
 * manager with an indicator prefab, a camera and an entity manager, then ticks once. Spawn sets an
 * entity's position, type and flags before registering it, so the handlers see final values. Shown
 * returns the targets of active indicators in child order, ally slots before boss slots.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class SectionGTests : EngineTest
{
    /// <summary>
    /// Each test gets a new instance, so the manager and the entities start fresh for every test.
    /// </summary>
    private readonly TargetIndicatorManager manager;
    private readonly EntityManager entities;

    // A camera at the origin looking along +Z; the indicator groups start on the first frame.
    public SectionGTests()
    {
        manager = new GameObject("Indicators").AddComponent<TargetIndicatorManager>();
        manager.indicatorPrefab = new GameObject("Indicator").AddComponent<TargetIndicator>();
        new GameObject("Camera").AddComponent<Camera>();
        entities = new GameObject("Entities").AddComponent<EntityManager>();
        Engine.Tick();
    }

    private IntentEntity Spawn(short id, Vector3 position, IntentEntity.Type type = IntentEntity.Type.Ally, bool local = false, bool dead = false)
    {
        // Fields are set before AddEntity because the manager reacts to the created event.
        IntentEntity entity = new GameObject("Entity" + id).AddComponent<IntentEntity>();
        entity.transform.position = position;
        entity.type = type;
        entity.isLocalPlayer = local;
        entity.isDead = dead;
        entities.AddEntity(id, entity);
        return entity;
    }

    private static Vector3 Z(float z)
    {
        return new Vector3(0, 0, z);
    }

    // The six ally indicators come first, then the two boss ones.
    private TargetIndicator[] Indicators()
    {
        return manager.GetComponentsInChildren<TargetIndicator>(true);
    }

    private Transform[] Shown()
    {
        return Indicators().Where(i => i.gameObject.activeSelf).Select(i => i.target).ToArray();
    }

    [Fact]
    public void AlliesFarFromThePlayerOrOffScreenAreShownSixAtMost()
    {
        Spawn(1, Z(5), local: true);
        Spawn(2, Z(12));                    // on screen, 7 from the player: hidden
        IntentEntity far = Spawn(3, Z(16)); // 11 from the player
        IntentEntity behind = Spawn(4, Z(-3)); // near the player but behind the camera
        Spawn(5, Z(16), dead: true);
        IntentEntity sixth = Spawn(6, Z(16));
        IntentEntity seventh = Spawn(7, Z(16)); // past six a frame
        Frames(2);

        Assert.Equal(8, Indicators().Length);
        Assert.Equal(new[] { far.transform, behind.transform, sixth.transform }, Shown());
        TargetIndicator onGround = Indicators().First(i => i.target == behind.transform);
        Assert.Equal(TargetIndicator.FollowMode.OnGround, onGround.followMode);
        // A ground indicator sits 2 units from the player toward its target. With the player at z
        // 5 and the ally at z -3, that gives z 3.
        Assert.Equal(Z(3), onGround.transform.position);

        // A removed ally frees its indicator and the next ally is reached.
        entities.RemoveEntity(3);
        // One tick after the removal, the freed ally slot is filled from the remaining allies in
        // order.
        Engine.Tick();
        Assert.Equal(new[] { behind.transform, sixth.transform, seventh.transform }, Shown());
    }

    [Fact]
    public void BossesTakeSlotsInTurnAndFollowAboveWhenNearAndOnTheGroundWhenFar()
    {
        IntentEntity player = Spawn(1, Z(5), local: true);
        IntentEntity a = Spawn(2, new Vector3(2, 0, 10), IntentEntity.Type.BossEnemy);
        IntentEntity b = Spawn(3, Z(40), IntentEntity.Type.BossEnemy);
        Engine.Tick();

        // Boss slots are the last two children, indices 6 and 7.
        TargetIndicator first = Indicators()[6], second = Indicators()[7];
        Assert.Same(a.transform, first.target);
        Assert.Equal(TargetIndicator.FollowMode.AboveTarget, first.followMode);
        // Boss a is about 5.4 units from the player, so its indicator floats 2 units above it: (2,
        // 0, 10) becomes (2, 2, 10).
        Assert.Equal(new Vector3(2, 2, 10), first.transform.position);
        Assert.Same(b.transform, second.target);
        Assert.Equal(TargetIndicator.FollowMode.OnGround, second.followMode);
        Assert.Same(player.transform, second.origin);
        // Boss b is 35 units away, so its indicator follows on the ground from the player: z 5 + 2
        // = 7.
        Assert.Equal(Z(7), second.transform.position);

        a.transform.position = Z(60);
        b.transform.position = new Vector3(1, 0, 8);
        Engine.Tick();
        Assert.Equal(TargetIndicator.FollowMode.OnGround, first.followMode);
        Assert.Equal(TargetIndicator.FollowMode.AboveTarget, second.followMode);
        // When a boss is near again, its indicator drops the origin it used on the ground.
        Assert.Null(second.origin);

        // Defeat frees the first slot and the next boss takes it; a's later removal frees nothing more.
        a.Defeat();
        // Defeat hides the slot at once, without waiting for a tick.
        Assert.False(first.gameObject.activeSelf);
        IntentEntity c = Spawn(4, Z(30), IntentEntity.Type.BossEnemy);
        entities.RemoveEntity(2);
        // a is already removed and defeated, so this second Defeat must not free c's new slot.
        a.Defeat();
        Engine.Tick();
        Assert.True(first.gameObject.activeSelf);
        Assert.Same(c.transform, first.target);

        entities.RemoveEntity(3);
        // Removing b hides the second slot at once.
        Assert.False(second.gameObject.activeSelf);
        Engine.Tick();
        Assert.Equal(new[] { c.transform }, Shown());

        // A new boss skips the slot that c still holds.
        Spawn(5, Z(30), IntentEntity.Type.BossEnemy);
        // Boss 5 is added and removed before any tick, so it must not keep a slot.
        entities.RemoveEntity(5);
        IntentEntity e = Spawn(6, Z(30), IntentEntity.Type.BossEnemy);
        Engine.Tick();
        Assert.Equal(new[] { c.transform, e.transform }, Shown());
    }

    [Fact]
    public void DestroyingTheManagerUnsubscribesBothGroups()
    {
        FieldInfo created = typeof(EntityManager).GetField("EntityCreated", BindingFlags.Instance | BindingFlags.NonPublic);
        FieldInfo destroyed = typeof(EntityManager).GetField("EntityDestroyed", BindingFlags.Instance | BindingFlags.NonPublic);
        // Each event has two handlers, one for each indicator group.
        Assert.Equal(2, ((System.Delegate)created.GetValue(entities)).GetInvocationList().Length);
        Assert.Equal(2, ((System.Delegate)destroyed.GetValue(entities)).GetInvocationList().Length);

        Object.Destroy(manager.gameObject);
        // The tick lets the destruction take effect, after which both event fields are null.
        Engine.Tick();
        Assert.Null(created.GetValue(entities));
        Assert.Null(destroyed.GetValue(entities));
    }
}
