/*
 * Destroys server-world entities whose EventDestroyAt deadline has passed, checking elapsed world
 * time each update and queueing destructions in a temporary command buffer that is played back
 * after the query finishes.
 */
using Unity.NetCode;
using Unity.Burst;
using Unity.Collections;
using Unity.Entities;

[BurstCompile]
[WorldSystemFilter(WorldSystemFilterFlags.ServerSimulation, WorldSystemFilterFlags.Default)]
public partial class DestroyEventsServerSystem : SystemBase
{
    protected override void OnCreate()
    {
        RequireForUpdate<EventDestroyAt>();
    }

    [BurstCompile]
    protected override void OnUpdate()
    {
        // Destruction is deferred because removing entities mid-iteration would be a structural
        // change during the query.
        var ecb = new EntityCommandBuffer(Allocator.Temp);
        var time = SystemAPI.Time.ElapsedTime;
        foreach ((var destroyComponent, var entity) in SystemAPI.Query<RefRO<EventDestroyAt>>().WithEntityAccess())
        {
            // An entity with deadline 5.0 is destroyed once elapsed time reaches 5.0.
            if (time >= destroyComponent.ValueRO.TimeToDestroyAt)
            {
                ecb.DestroyEntity(entity);
            }
        }
        ecb.Playback(EntityManager);
        ecb.Dispose();
    }
}
