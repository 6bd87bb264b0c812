/*
 * Sets each Animator's "_velocity" float from its player's input-vector length, in the client
 * world only, once any ClientPlayerInput exists.
 */
using UnityEngine;
using Unity.Entities;
using Unity.NetCode;
using Unity.Transforms;

[WorldSystemFilter(WorldSystemFilterFlags.ClientSimulation)]
partial struct PlayerAnimatorSystem : ISystem
{
    public void OnCreate(ref SystemState state)
    {
        state.RequireForUpdate<ClientPlayerInput>();
    }

    public void OnUpdate(ref SystemState state)
    {
        foreach (var (input, animator) in SystemAPI.Query<RefRW<ClientPlayerInput>, UnityEngineComponent<Animator>>().WithNone<GhostOwnerIsLocal>())
        {
            // A diagonal input of (1,1) gives about 1.414, so the float may exceed 1.
            animator.Value.SetFloat("_velocity", Unity.Mathematics.math.length(input.ValueRO.ClientInput));

        }
    }
}
