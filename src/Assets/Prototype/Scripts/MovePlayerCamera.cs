/*
 * Places camera entities on the player they follow in client worlds, copying the rotation from
 * that player's ClientPlayerInput and setting the position slightly above the player. The cursor
 * is locked and hidden when the system is created.
 */
using Unity.Burst;
using Unity.Entities;
using Unity.Mathematics;
using Unity.NetCode;
using Unity.Transforms;
using UnityEngine;

[WorldSystemFilter(WorldSystemFilterFlags.ClientSimulation)]
[BurstCompile]
public partial class MovePlayerCamera : SystemBase
{
    private float3 _cameraRotation = float3.zero;
    
    [UnityEngine.Scripting.Preserve]
    protected override void OnCreate()
    {
        RequireForUpdate<PlayerCameraFollowTarget>();
        UnityEngine.Cursor.lockState = CursorLockMode.Locked;
        UnityEngine.Cursor.visible = false;
    }

    [BurstCompile]
    [UnityEngine.Scripting.Preserve]
    protected override void OnUpdate()
    {
        foreach ((var target, var transform) 
                 in SystemAPI.Query<RefRO<PlayerCameraFollowTarget>, 
                     RefRW<LocalTransform>>())
        {
            transform.ValueRW.Rotation = GetComponent<ClientPlayerInput>(target.ValueRO.Target).ClientCameraRotation;
            // The camera sits 0.3 units above the target's origin, so a target at (2, 0, 5) puts
            // it at (2, 0.3, 5).
            var targetPosition = GetComponent<LocalTransform>(target.ValueRO.Target).Position + new float3(0f, 0.3f, 0f);
            // If any coordinate is NaN, the camera goes to the world origin instead of taking an
            // invalid position.
            if (float.IsNaN(targetPosition.x) || float.IsNaN(targetPosition.y) || float.IsNaN(targetPosition.z))
            {
                transform.ValueRW.Position = float3.zero;
            }
            else
            {
                transform.ValueRW.Position = targetPosition;
            }
        }
    }
}
