// The player's jobs (setup, collider, input, animation, camera, attack, abilities, frozen rotation) through the real systems.
using System;
using System.Collections.Generic;
using System.Linq;
using Unity.Entities;
using Unity.Mathematics;
using Unity.NetCode;
using Unity.Physics;
using Unity.Transforms;
using UnityEngine;
using UnityEngine.VFX;
using Xunit;
using static Worlds;

/// <summary>
/// Implements IDisposable so xUnit, which makes a new instance for each test, releases the keys
/// after every test as the constructor does before it.
/// </summary>
public class PlayerJobTests : IDisposable
{
    // The one Input device is shared by every test: each starts and ends with no key held.
    public PlayerJobTests() => ReleaseKeys();

    public void Dispose() => ReleaseKeys();

    static void ReleaseKeys()
    {
        // Every KeyCode value is released, since a test may have held any key, mouse buttons
        // included.
        foreach (KeyCode key in Enum.GetValues(typeof(KeyCode)))
            Input.SetKey(key, false);
        // The frame is advanced after the releases, as Frame does after its tick, so the next test
        // starts with no key held.
        Input.NextFrame();
    }

    // One frame in which these keys go down and stay held.
    static void Frame(params KeyCode[] keys)
    {
        foreach (var key in keys)
            Input.SetKey(key, true);
        // One tick runs with the keys down; this is the only tick in which they count as newly
        // pressed.
        Run(1);
        // After the tick the frame advances, so keys still set read as held rather than pressed;
        // the second frame of HandleInput's test relies on this when it sees no new jump or shot.
        Input.NextFrame();
    }

    static void Click(KeyCode button)
    {
        Frame(button);
        // The release is set without advancing the frame, so the next tick, from Frame or Run,
        // sees the button up.
        Input.SetKey(button, false);
    }

    /// <summary>
    /// The Animator is a managed component object on the player entity.
    /// </summary>
    static Animator AnimatorOf(World world, Entity entity) => world.EntityManager.GetComponentObject<Animator>(entity);

    /// <summary>
    /// Tolerance of 1e-4 covers normalised values such as 0.70710677.
    /// </summary>
    static void Near(float3 expected, float3 actual) => Assert.True(math.distance(expected, actual) < 1e-4f, $"{expected} != {actual}");

    // The RPCs of type T that reached the server from this network id.
    static List<T> Received<T>(int networkId) => With(Server, typeof(T), typeof(ReceiveRpcCommandRequest))
        .Where(e => Get<NetworkId>(Server, Get<ReceiveRpcCommandRequest>(Server, e).SourceConnection).Value == networkId)
        .Select(e => Get<T>(Server, e)).ToList();

    // The visual effects (not souls) in a client world.
    static List<LocalTransform> Effects(World client) => With(client, typeof(VisualEffect), typeof(LocalTransform))
        .Where(e => !client.EntityManager.HasComponent<Soul>(e)).Select(e => Get<LocalTransform>(client, e)).ToList();

    // The server asks for souls in this player's group, as for a new group; they spawn in the clients.
    static void GiveSouls(int networkId, int amount)
    {
        // Adding SoulGroupInitialise to the player's existing group entity makes the server handle
        // it as it would a new spawner.
        Server.EntityManager.AddComponentData(Owned<SoulGroupTag>(Server, networkId), new SoulGroupInitialise { SoulAmount = amount });
        // Three ticks let the spawned souls reach the clients.
        Run(3);
        // Only the first client's buffer is checked, for exactly the amount asked.
        Assert.Equal(amount, Clients[0].EntityManager.GetBuffer<SoulBufferElement>(Owned<SoulGroupTag>(Clients[0], networkId)).Length);
    }

    /// <summary>
    /// FromPosition also resets rotation to identity and scale to 1, so the player's earlier
    /// rotation is lost.
    /// </summary>
    static void MoveOnServer(int networkId, float3 position) =>
        Server.EntityManager.SetComponentData(Owned<Player>(Server, networkId), LocalTransform.FromPosition(position));

    /// <summary>
    /// In each client, every player ghost has PlayerNumber equal to its network id, the lobby's
    /// ability for that number and its colour: red for 1, (1, 1, 0, 1) for 2.
    /// </summary>
    [Fact]
    public void SetupPlayer_GivesEveryGhostItsPlayerData_AndOnlyTheLocalPlayerOneCamera()
    {
        Start(10);
        var colours = new[] { Color.red, new Color(1f, 1f, 0f, 1f) };
        for (int c = 0; c < 2; c++)
        {
            var client = Clients[c];
            for (int id = 1; id <= 2; id++)
            {
                var player = Owned<Player>(client, id);
                var data = Get<PlayerData>(client, player);
                Assert.Equal((id, Program.LobbyChoices[id - 1], (Vector4)colours[id - 1]), (data.PlayerNumber, data.MyAbility, data.MyColour));
                Assert.False(client.EntityManager.HasComponent<PlayerSetupRequired>(player));
            }
            // Each client has exactly one camera follow target, and it follows that client's own
            // player, network id c + 1.
            var camera = Assert.Single(With(client, typeof(PlayerCameraFollowTarget)));
            Assert.Equal(Owned<Player>(client, c + 1), Get<PlayerCameraFollowTarget>(client, camera).Target);
        }
    }

    /// <summary>
    /// Each client has a single PlayerCollider following its own player, and only that player gets
    /// a SoulWorldCollider pointing back at it.
    /// </summary>
    [Fact]
    public void SoulWorldCollider_OneForTheLocalPlayer_ThenTheSystemStops()
    {
        Start(10);
        for (int c = 0; c < 2; c++)
        {
            var client = Clients[c];
            var player = Owned<Player>(client, c + 1);
            var collider = Assert.Single(With(client, typeof(PlayerCollider)));
            Assert.Equal(player, Get<PlayerCollider>(client, collider).FollowTarget);
            Assert.Equal(player, Assert.Single(With(client, typeof(SoulWorldCollider))));
            Assert.Equal(collider, Get<SoulWorldCollider>(client, player).ColliderEntity);
            // Once the collider exists, the spawning system has turned itself off.
            Assert.False(client.GetExistingSystemManaged<SpawnSoulWorldColliderClientSystem>().Enabled);
        }
    }

    /// <summary>
    /// W and A give x = -1 and y = +1, normalised to (-0.707, 0.707); Space gives a jump and the
    /// right mouse button the ability.
    /// </summary>
    [Fact]
    public void HandleInput_KeysGiveMovementJumpAndAbilityForTheirFrame_MouseTurnsTheCamera()
    {
        Start(3);
        var client = Clients[0];
        var player = Owned<Player>(client, 1);
        var animator = AnimatorOf(client, player);
        // Mouse X 0.5 becomes camera yaw 0.5; Mouse Y -3 gives pitch 0 - (-3) = 3, clamped to 1.6.
        Input.SetAxis("Mouse X", 0.5f);
        Input.SetAxis("Mouse Y", -3f);
        Frame(KeyCode.W, KeyCode.A, KeyCode.Space, KeyCode.Mouse1);
        var input = Get<ClientPlayerInput>(client, player);
        Near(new float3(-0.70710677f, 0.70710677f, 0f), new float3(input.ClientInput.x, input.ClientInput.y, 0f));
        Assert.True(input.IsJumping && input.IsUsingAbility);
        Assert.True(animator.GetBool("IsRunning") && animator.GetBool("Jump") && animator.GetBool("Shoot"));
        // The player's rotation takes only the camera's yaw, (0, 0.5, 0).
        Assert.Equal((new float3(1.6f, 0.5f, 0f), new float3(0f, 0.5f, 0f)), (input.ClientCameraRotationEuler, input.ClientPlayerRotationEuler));
        // ClientCameraRotation is quaternion.EulerXYZ of the camera euler.
        Assert.Equal(quaternion.EulerXYZ(new float3(1.6f, 0.5f, 0f)), input.ClientCameraRotation);

        // Held keys: no new jump or shot; the animator has consumed its triggers.
        animator.SetBool("Jump", false);
        // The test clears the animator's triggers itself, standing in for the animator consuming
        // them.
        animator.SetBool("Shoot", false);
        // W and A are let go while Space and Mouse1 stay held from the first frame.
        Input.SetKey(KeyCode.W, false);
        Input.SetKey(KeyCode.A, false);
        // Pitch 1.6 - 5 = -3.4 is clamped to -1.6, and yaw stays at 0.5.
        Input.SetAxis("Mouse Y", 5f);
        Frame(KeyCode.S, KeyCode.D);
        input = Get<ClientPlayerInput>(client, player);
        // S and D give y = -1 and x = +1, normalised to (0.707, -0.707).
        Near(new float3(0.70710677f, -0.70710677f, 0f), new float3(input.ClientInput.x, input.ClientInput.y, 0f));
        // Space and Mouse1 are still held, but only a fresh press jumps or shoots.
        Assert.False(input.IsJumping || input.IsUsingAbility || animator.GetBool("Jump") || animator.GetBool("Shoot"));
        Assert.Equal(new float3(-1.6f, 0.5f, 0f), input.ClientCameraRotationEuler);

        // With every key up, movement returns to zero and IsRunning is cleared.
        ReleaseKeys();
        Run(1);
        Assert.Equal(float2.zero, Get<ClientPlayerInput>(client, player).ClientInput);
        Assert.False(animator.GetBool("IsRunning"));
    }

    /// <summary>
    /// The first attack is recorded at its tick's elapsed time; one 21 ticks later is refused, one
    /// 32 ticks later is allowed.
    /// </summary>
    [Fact]
    public void HandleInput_AttackOnlyOnceTheCooldownHasPassed()
    {
        Start(30);
        var client = Clients[0];
        var player = Owned<Player>(client, 1);
        var animator = AnimatorOf(client, player);
        Click(KeyCode.Mouse0);
        double attackedAt = client.Time.ElapsedTime;
        Assert.True(animator.GetBool("Attack"));
        Assert.Equal(attackedAt, Get<ClientPlayerInput>(client, player).LastAttackedAt);

        animator.SetBool("Attack", false);
        // Twenty ticks plus the click's own tick put this click 21 ticks after the first attack.
        Run(20);
        Click(KeyCode.Mouse0);
        Assert.False(animator.GetBool("Attack"));
        Assert.Equal(attackedAt, Get<ClientPlayerInput>(client, player).LastAttackedAt);
        // The refused click sent no second slash effect to the server.
        Assert.Single(Received<SpawnVFXRequest>(1));

        // Ten more ticks plus the click make 32 ticks since the first attack, past the cooldown.
        Run(10);
        Click(KeyCode.Mouse0);
        Assert.True(animator.GetBool("Attack"));
        Assert.Equal(client.Time.ElapsedTime, Get<ClientPlayerInput>(client, player).LastAttackedAt);
    }

    [Fact]
    public void PlayerAnimator_RemotePlayerGetsItsMovementSpeed_LocalPlayerLeftAlone()
    {
        Start(3);
        // The key is held on the shared Input, so both clients press W.
        Input.SetKey(KeyCode.W, true);
        Run(3);
        var client = Clients[1];
        // In client 1, whose own player is network id 2, the remote player 1 gets _velocity 1 from
        // its movement.
        Assert.Equal(1f, AnimatorOf(client, Owned<Player>(client, 1)).GetFloat("_velocity"));
        var local = Owned<Player>(client, 2);
        // The local player's input is (0, 1) from W, yet its _velocity is left at 0.
        Assert.Equal(new float2(0f, 1f), Get<ClientPlayerInput>(client, local).ClientInput);
        Assert.Equal(0f, AnimatorOf(client, local).GetFloat("_velocity"));
    }

    [Fact]
    public void MovePlayerCamera_FollowsItsTargetsCameraRotationAndHead_ZeroWhenNaN_CursorLocked()
    {
        // The cursor is unlocked and shown first, so the check below shows that start-up locks and
        // hides it.
        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;
        Start(3);
        Assert.Equal((CursorLockMode.Locked, false), (Cursor.lockState, Cursor.visible));
        var client = Clients[0];
        var player = Owned<Player>(client, 1);
        var camera = Assert.Single(With(client, typeof(PlayerCameraFollowTarget)));
        Input.SetAxis("Mouse X", 0.5f);
        Frame();
        var transform = Get<LocalTransform>(client, camera);
        // Mouse Y is not set, so the camera turns by Mouse X's yaw only.
        Assert.Equal(quaternion.EulerXYZ(new float3(0f, 0.5f, 0f)), transform.Rotation);
        // The camera sits 0.3 above the player's position.
        Assert.Equal(Get<LocalTransform>(client, player).Position + new float3(0f, 0.3f, 0f), transform.Position);

        // A NaN in the player's position gives the camera a position of zero rather than spreading
        // the NaN.
        MoveOnServer(1, new float3(float.NaN, 9f, 0f));
        Run(1);
        Assert.Equal(float3.zero, Get<LocalTransform>(client, camera).Position);
    }

    /// <summary>
    /// Player 1 attacks player 2 placed at (1, 0, 1) from it: a slash effect, knockback along the
    /// normalised offset with strength 22 and, once the victim has souls, 3 of its 5 orphaned.
    /// </summary>
    [Fact]
    public void PlayerAttack_HitsTheOtherPlayerInFront_OrphansSoulsOnlyWhenItHasAny()
    {
        Start(30);
        var client = Clients[0];
        var attacker = Get<LocalTransform>(Server, Owned<Player>(Server, 1));
        var victimAt = attacker.Position + new float3(1f, 0f, 1f);
        MoveOnServer(2, victimAt);
        Click(KeyCode.Mouse0);
        var slash = Assert.Single(Received<SpawnVFXRequest>(1));
        // The slash is requested at the attacker's server position and rotation.
        Assert.Equal((RRVFX.ScytheSlash, attacker.Position, attacker.Rotation), (slash.Effect, slash.Location, slash.Rotation));
        var knockback = Assert.Single(Received<ApplyKnockbackToPlayerRequestRPC>(1));
        Assert.Equal(Get<GhostInstance>(Server, Owned<Player>(Server, 2)).ghostId, knockback.PlayerGhostID);
        Near(math.normalize(new float3(1f, 0f, 1f)), knockback.KnockbackDirection);
        Assert.Equal(22f, knockback.Strength);
        // The victim has no souls yet, so nothing is orphaned.
        Assert.Empty(Received<OrphanSoulsRequestRPC>(1));
        // The one effect in client 0 is the hit at the victim's position.
        Assert.Equal(victimAt, Assert.Single(Effects(client)).Position);
        var input = Get<ClientPlayerInput>(client, Owned<Player>(client, 1));
        // The attack stamps LastAttackedAt and IsAttacking is off again.
        Assert.Equal((client.Time.ElapsedTime, false), (input.LastAttackedAt, input.IsAttacking));

        GiveSouls(2, 5);
        // Thirty ticks let the attack cooldown pass before the second swing.
        Run(30);
        Click(KeyCode.Mouse0);
        var group = Owned<SoulGroupTag>(client, 2);
        var orphan = Assert.Single(Received<OrphanSoulsRequestRPC>(1));
        // Of the victim's 5 souls, 3 are orphaned at its group's position.
        Assert.Equal((Get<GhostInstance>(client, group).ghostId, 3, Get<LocalTransform>(client, group).Position), (orphan.GroupID, orphan.Amount, orphan.Position));
        // The counts include the first attack's requests, one more of each.
        Assert.Equal(2, Received<ApplyKnockbackToPlayerRequestRPC>(1).Count);
        Assert.Equal(2, Received<SpawnVFXRequest>(1).Count);
    }

    /// <summary>
    /// Player 1's ability is the six shooter and player 2's the poison vial, as the checks below
    /// show.
    /// </summary>
    [Fact]
    public void PlayerAbilities_SixShooterAlongTheCamera_PoisonVialThrown()
    {
        Start(3);
        var shooter = Get<LocalTransform>(Server, Owned<Player>(Server, 1)).Position;
        var thrower = Owned<Player>(Server, 2);
        // The thrower moves at (0, 0, 2) when it throws.
        Server.EntityManager.SetComponentData(thrower, new PhysicsVelocity { Linear = new float3(0f, 0f, 2f) });
        // A yaw of pi/2 turns both clients' cameras, since Input is shared, so forward becomes (1,
        // 0, 0).
        Input.SetAxis("Mouse X", (float)Math.PI / 2);
        // Both clients use their ability in the same tick.
        Click(KeyCode.Mouse1);
        Assert.Equal(shooter, Assert.Single(Effects(Clients[0])).Position);
        // Nobody is in the shooter's line yet, so no knockback.
        Assert.Empty(Received<ApplyKnockbackToPlayerRequestRPC>(1));
        var vial = Assert.Single(Received<SpawnGhostProjectileCommandRequest>(2));
        Assert.Equal((PlayerAbility.PoisonVial, Get<LocalTransform>(Server, thrower).Position), (vial.Ability, vial.Position));
        // The vial's velocity is 14 along the turned forward (1, 0, 0) plus the thrower's own (0,
        // 0, 2).
        Near(new float3(14f, 0f, 2f), vial.VelocityLinear);

        // The thrower is put 10 ahead of the shooter along x, in its line of fire.
        MoveOnServer(2, shooter + new float3(10f, 0f, 0f));
        Click(KeyCode.Mouse1);
        Assert.Equal(2, Effects(Clients[0]).Count);
        var knockback = Assert.Single(Received<ApplyKnockbackToPlayerRequestRPC>(1));
        // A six shooter hit knocks back with strength 25, along (1, 0, 0).
        Assert.Equal((Get<GhostInstance>(Server, thrower).ghostId, 25f), (knockback.PlayerGhostID, knockback.Strength));
        Near(new float3(1f, 0f, 0f), knockback.KnockbackDirection);
        // Without souls the hit orphans nothing.
        Assert.Empty(Received<OrphanSoulsRequestRPC>(1));

        GiveSouls(2, 5);
        Click(KeyCode.Mouse1);
        var orphan = Assert.Single(Received<OrphanSoulsRequestRPC>(1));
        var group = Get<GhostInstance>(Server, Owned<SoulGroupTag>(Server, 2)).ghostId;
        // Three of the 5 souls are orphaned at the thrower's server position.
        Assert.Equal((group, 3, Get<LocalTransform>(Server, thrower).Position), (orphan.GroupID, orphan.Amount, orphan.Position));
    }

    /// <summary>
    /// Both bodies start with inverse mass and inverse inertia 1; after one tick only the tagged
    /// one has its inverse inertia zeroed, and its mass is kept.
    /// </summary>
    [Fact]
    public void FreezeRotation_LocksOnlyTheTaggedBodysRotation()
    {
        Start(1);
        var em = Server.EntityManager;
        var body = new PhysicsMass { InverseMass = 1f, InverseInertia = new float3(1f, 1f, 1f) };
        var tagged = em.CreateEntity();
        em.AddComponentData(tagged, new FreezeRotationTag());
        em.AddComponentData(tagged, body);
        var free = em.CreateEntity();
        em.AddComponentData(free, body);
        Run(1);
        Assert.Equal(new PhysicsMass { InverseMass = 1f }, Get<PhysicsMass>(Server, tagged));
        Assert.Equal(body, Get<PhysicsMass>(Server, free));
    }
}
