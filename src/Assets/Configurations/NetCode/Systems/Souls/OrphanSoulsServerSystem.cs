using Unity.Burst;
using Unity.Collections;
using Unity.Entities;
using Unity.Mathematics;
using Unity.NetCode;
using Unity.Transforms;

[BurstCompile]
//Server only logic
[WorldSystemFilter(WorldSystemFilterFlags.ServerSimulation)]
[UpdateInGroup(typeof(PredictedSimulationSystemGroup))]
public partial class OrphanSoulsServerSystem : SystemBase
{
    /// <summary>
    /// These three queues are read in lockstep, so the Nth item of each belongs to the same
    /// request.
    /// </summary>
    NativeQueue<int> GroupQueue, AmountQueue;
    NativeQueue<Entity> NewGroupQueue;
    protected override void OnCreate()
    {

        // Persistent allocations outlive single updates, which lets a request queued in one update
        // be sent in a later one.
        GroupQueue = new NativeQueue<int>(Allocator.Persistent);
        AmountQueue = new NativeQueue<int>(Allocator.Persistent);

        NewGroupQueue = new NativeQueue<Entity>(Allocator.Persistent);
    }
    protected override void OnDestroy()
    {
        if (GroupQueue.IsCreated) GroupQueue.Dispose();
        if (AmountQueue.IsCreated) AmountQueue.Dispose();
        if (NewGroupQueue.IsCreated) NewGroupQueue.Dispose();
    }
    [BurstCompile]
    protected override void OnUpdate()
    {
        EntityCommandBuffer ecb = new(Allocator.TempJob);

        // Only one group is sent per update, and checking only GroupQueue relies on all three
        // queues holding equal counts.
        if (GroupQueue.Count > 0) //If there is an group to create
        {
            //Creates an group entity
            Entity groupEntity = EntityManager.CreateEntity();

            //Adds an entity creation request rpc to the new entity
            ecb.AddComponent(groupEntity,
                new ChangeSoulGroupRequestRPC
                {
                    Amount = AmountQueue.Dequeue(),
                    GroupIDFrom = GroupQueue.Dequeue(),
                    GroupIDTo = SystemAPI.GetComponent<GhostInstance>(
                        NewGroupQueue.Dequeue() //Gets the first enqueued entity
                        ).ghostId,
                }
                );

            /*Adds an send RPC command to indicate to NetCode framework that the Entity creation
            request must be sent to the client/clients*/
            ecb.AddComponent(groupEntity,
                new SendRpcCommandRequest
                {
                }
                );
        }

        //Foreach request
        foreach (Entity entity in
            SystemAPI.QueryBuilder().WithAll<ReceiveRpcCommandRequest>().WithAll<OrphanSoulsRequestRPC>().Build().ToEntityArray(Allocator.Temp))
        {
            OrphanSoulsRequestRPC request = EntityManager.GetComponentData<OrphanSoulsRequestRPC>(entity);

            //Instantiates the group prefab
            Entity newGroupToSummon = EntityManager.Instantiate(SystemAPI.GetSingleton<EntitySpawnerPrefabs>().SoulGroupPrefabEntity);

            //Sets transform component
            ecb.SetComponent(newGroupToSummon, new LocalTransform
            {
                Position = request.Position,
                Scale = 1,
                Rotation = quaternion.identity,
            }
            );

            //Enques values
            NewGroupQueue.Enqueue(newGroupToSummon);
            // Keep these enqueues next to the NewGroupQueue enqueue so the three queues stay
            // aligned.
            GroupQueue.Enqueue(request.GroupID);
            AmountQueue.Enqueue(request.Amount);

            //Destroys the request
            ecb.DestroyEntity(entity);
        }

        // Playback applies the transform and the request destruction, so each request is handled
        // only once.
        ecb.Playback(EntityManager);
        ecb.Dispose();
    }
}
