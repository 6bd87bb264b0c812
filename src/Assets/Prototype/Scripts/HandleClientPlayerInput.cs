/*
 * Turns the local player's keyboard and mouse state into ClientPlayerInput each frame, running
 * only in client worlds once the connection is in game. For each locally owned player it writes a
 * normalized move vector, one-frame jump and ability flags, a cooldown-gated attack flag and look
 * rotations, and drives matching Animator parameters. Camera pitch and yaw build up in fields on
 * the system across frames, and the player's yaw is copied from the camera's.
 */
using Unity.Burst;
using Unity.Collections;
using Unity.Entities;
using Unity.Mathematics;
using Unity.NetCode;
using Unity.Transforms;
using UnityEngine;

[UpdateInGroup(typeof(GhostInputSystemGroup))]
[WorldSystemFilter(WorldSystemFilterFlags.ClientSimulation)]
partial struct HandleClientPlayerInput : ISystem
{
    /// <summary>
    /// Pitch (x) and yaw (y) in radians; the player rotation only ever takes the camera yaw, so its
    /// x and z stay zero and the body turns only horizontally.
    /// </summary>
    private float3 _playerRotation;
    private float3 _cameraRotation;

    public void OnCreate(ref SystemState state)
    {
        // Both requirements keep the system idle until the client is in game and some entity
        // carries ClientPlayerInput.
        state.RequireForUpdate<NetworkStreamInGame>();
        state.RequireForUpdate<ClientPlayerInput>();
    }
    
    public void OnUpdate(ref SystemState state)
    {
        var ecb = new EntityCommandBuffer(Allocator.Temp);

        foreach ((var input, var animator, var settings, var soulGroup, var player, var transform) 
                 in SystemAPI.Query<
                     RefRW<ClientPlayerInput>,
                     UnityEngineComponent<Animator>,
                     RefRO<ClientPlayerInputSettings>,
                     RefRO<PlayerSoulGroup>,
                     RefRO<Player>, 
                     RefRO<LocalTransform>>()
                     .WithAll<GhostOwnerIsLocal>()
            )
        {
            // Movement
            var movement = float2.zero;
            if (Input.GetKey(KeyCode.W))
            {
                movement.y++;
            }

            if (Input.GetKey(KeyCode.S))
            {
                movement.y += -1f;
            }

            if (Input.GetKey(KeyCode.D))
            {
                movement.x++;
            }

            if (Input.GetKey(KeyCode.A))
            {
                movement.x += -1f;
            }

            // Normalizing keeps diagonals from being faster: W+D gives (1, 1), which becomes about
            // (0.707, 0.707); W+S cancels to zero, which normalizesafe leaves at zero, so
            // IsRunning goes false.
            movement = math.normalizesafe(movement);
            input.ValueRW.ClientInput = movement;

            // animation
            if (movement.x != 0 || movement.y != 0)
            {
                animator.Value.SetBool("IsRunning", true);
            }
            else
            {
                animator.Value.SetBool("IsRunning", false);
            }
            
            // Jump
            if(Input.GetKeyDown(KeyCode.Space))
            {
                // GetKeyDown is true only on the press frame, so the flag is cleared on every
                // other frame and one press yields one jump.
                input.ValueRW.IsJumping = true;
                animator.Value.SetTrigger("Jump");
            }
            else
            {
                input.ValueRW.IsJumping = false;
            }
            
            // Use Soul Ability
            if (Input.GetKeyDown(KeyCode.Mouse1))
            {
                input.ValueRW.IsUsingAbility = true;
                animator.Value.SetTrigger("Shoot");
            }
            else
            {
                input.ValueRW.IsUsingAbility = false;
            }
            
            
            // Attack
            if(Input.GetKeyDown(KeyCode.Mouse0))
            {
                // Attack fires only once the cooldown has passed: with a 0.5 s cooldown and
                // LastAttackedAt 10.0, elapsed 10.4 gives 10.0 <= 9.9, false, while 10.5 gives
                // true.
                if (input.ValueRO.LastAttackedAt <= state.WorldUnmanaged.Time.ElapsedTime - player.ValueRO.AttackCooldownSeconds)
                {
                    input.ValueRW.IsAttacking = true;
                    animator.Value.SetTrigger("Attack");
                }
            }

            // Look
            _cameraRotation.x = Mathf.Clamp(_cameraRotation.x - Input.GetAxisRaw("Mouse Y") * settings.ValueRO.LookSensitivity, -1.6f, 1.6f);
            // Pitch above is clamped to ±1.6 radians with mouse Y inverted; yaw here keeps
            // accumulating without wrapping.
            _cameraRotation.y += Input.GetAxisRaw("Mouse X") * settings.ValueRO.LookSensitivity;
            _playerRotation.y = _cameraRotation.y;
            input.ValueRW.ClientPlayerRotationEuler = _playerRotation;
            // EulerXYZ reads the vector as radians; MovePlayerCamera copies this quaternion onto
            // the camera transform.
            input.ValueRW.ClientCameraRotation = quaternion.EulerXYZ(_cameraRotation);
            input.ValueRW.ClientCameraRotationEuler = _cameraRotation;
        }
        
        ecb.Playback(state.EntityManager);
        ecb.Dispose();
    }
}
