/*
 * Raises a lava flood on the client each frame, sizes its visual along a Z range, and hits the
 * players it reaches. For each entity with disaster and lava-flood data, the height grows by
 * RisingSpeed times delta time and is capped at EndPointZ. When the disaster is Evolved and the
 * swap switch is zero, the entity is replaced by an instance of the swap prefab whose switch is
 * one, and the update ends there. Otherwise calculateTransform places and scales the flood from
 * the player's forward direction. Players in soul groups 0 or 2 who are reached spawn a soul
 * request, release parts of their soul buffer into chaos and take damage. The disaster is marked
 * Terminated at the end point, with structural changes recorded in one temporary command buffer
 * while player and chaos data are written directly.
 */
using Unity.Burst;
using Unity.Entities;
using Unity.NetCode;
using Unity.Transforms;
using Unity.Collections;
using Unity.Mathematics;

[WorldSystemFilter(WorldSystemFilterFlags.ClientSimulation, WorldSystemFilterFlags.Default)]
[BurstCompile]
public partial class LavaFloodDisasterSystem : SystemBase
{
    protected override void OnCreate()
    {
        // The system skips updates until at least one entity has LavaFloodDisasterData.
        RequireForUpdate<LavaFloodDisasterData>();
    }

    protected override void OnUpdate()
    {
        ref var state = ref CheckedStateRef;
        float dt = SystemAPI.Time.DeltaTime;
        // Lookups are fetched once per update and read by player entity below; only the soul
        // buffer lookup is requested as writable.
        var ghostLookup = SystemAPI.GetComponentLookup<GhostInstance>(true);
        var soulBufferLookup = SystemAPI.GetBufferLookup<SoulBufferElement>(false);
        var soulGroupLookup = SystemAPI.GetComponentLookup<PlayerSoulGroup>(true);
        var localTransformLookup = SystemAPI.GetComponentLookup<LocalTransform>(true);
        // The Temp buffer lives for this update only and is played back either in the swap branch
        // or after the loop.
        var ecb = new EntityCommandBuffer(Allocator.Temp);

        foreach (var (disasterData, lavaFlood, disasterTransform, entity) in 
            SystemAPI.Query<RefRO<DisasterData>, RefRW<LavaFloodDisasterData>, RefRW<LocalTransform>>().WithEntityAccess())
        {
            // 读时间增加高度
            float newHeight = lavaFlood.ValueRO.LavaHeightYZ + lavaFlood.ValueRO.RisingSpeed * dt;
            // StartPointZ and EndPointZ bound the stored height, and calculateTransform also uses
            // them as the length of the flood.
            float minZ = lavaFlood.ValueRO.StartPointZ;
            float maxZ = lavaFlood.ValueRO.EndPointZ;

            // 计算底部起始点与当前高度的投影距离
            float leftDistance = newHeight - minZ;
            // 超过最大距离的break掉
            leftDistance = math.min(leftDistance, maxZ - minZ);
            // Example: start 10, end 110, stored height 100, speed 20 and dt 1 give newHeight 120
            // and leftDistance 110, capped to 100, so the stored height is 110. That equals maxZ
            // and sets Terminated below. There is no lower limit, so a height below StartPointZ
            // gives a negative distance.
            lavaFlood.ValueRW.LavaHeightYZ = minZ + leftDistance;

            // 根据比例计算和适配洪流尺寸  
            if (lavaFlood.ValueRO.SwapEntitySwitch == 0 && lavaFlood.ValueRO.SwapEntityPrefab != Entity.Null && disasterData.ValueRO.State == DisasterState.Evolved)
            {
                // 清除原位置的Lava实体
                ecb.DestroyEntity(entity);
                // 生成箱子用来做洪流显示
                var lavaEntity = ecb.Instantiate(lavaFlood.ValueRO.SwapEntityPrefab);
                // The replacement takes the current transform unchanged, even though it is read
                // through the writable handle.
                ecb.SetComponent(lavaEntity, new LocalTransform
                {
                    Position = disasterTransform.ValueRW.Position,
                    Rotation = disasterTransform.ValueRW.Rotation,
                    Scale = disasterTransform.ValueRW.Scale
                });
                // The clamped height and SwapEntitySwitch 1 let the new entity rise on from where
                // the old one stopped without taking this branch again. Fields not set here, such
                // as DropAmount, RandomRangeYZ, SplitTimer and Duration, get their default values.
                ecb.SetComponent(lavaEntity, new LavaFloodDisasterData
                {
                    ForceValue = lavaFlood.ValueRO.ForceValue,
                    RisingSpeed = lavaFlood.ValueRO.RisingSpeed,
                    StartPointZ = minZ,
                    EndPointZ = maxZ,
                    LavaHeightYZ = minZ + leftDistance,
                    BeginPoint = lavaFlood.ValueRO.BeginPoint,
                    SwapEntityPrefab = lavaFlood.ValueRO.SwapEntityPrefab,
                    SoulPrefab = lavaFlood.ValueRO.SoulPrefab,
                    SwapEntitySwitch = 1,
                });
                // Playback runs at once and the update returns, so no other lava entity or player
                // is handled this frame.
                ecb.Playback(state.EntityManager);
                ecb.Dispose();
                return;
            }
            // LocalTransform.Scale is a single float, so oldScale holds that value in all three
            // components.
            float3 oldScale = disasterTransform.ValueRW.Scale;
            float3 finalPos;
            float3 finalScale;
            (leftDistance, finalPos, finalScale) = calculateTransform(oldScale,leftDistance, minZ, maxZ, state.WorldUnmanaged);
            // 用最原始的Lava刷新Lava到的位置
            disasterTransform.ValueRW.Position = finalPos;
            // Only the Z part is kept because the transform has one uniform scale. It is
            // leftDistance / (maxZ - minZ), or the old scale when the range is zero.
            disasterTransform.ValueRW.Scale = finalScale.z;

            // 急剧投影查询，确定被吞没的具体玩家
            foreach (var (playerData, playerTransform, playerEntity) in SystemAPI.Query<RefRW<Player>, RefRO<LocalTransform>>().WithEntityAccess())
            {
                // Only soul groups 0 and 2 are handled; players in any other group are skipped.
                switch (playerData.ValueRO.SoulGroup)
                {
                    case 0:
                    case 2:
                        // The test uses the uncapped newHeight, not the stored height. Example: at
                        // newHeight 30, a player at y 70 passes here but is skipped on the next
                        // line because 30 is below 50.
                        if (playerTransform.ValueRO.Position.y < (newHeight+50.0f))
                        {
                            if (newHeight < 50.0f) continue;

                            // The soul buffer comes from the first entity with SoulBufferElement
                            // and TotalPlayerCount, or from an entity recorded in the command
                            // buffer if none exists.
                            var soulBuffer = GetOrAddSoulBuffer(ref state, ecb);                            
                            // 获取该玩家的网络 ID (NetworkId) 传入身份映射
                            var ghost = ghostLookup[playerEntity];
                            // 寻找该玩家专属的扇形池
                            Entity pool = SoulQueryHelper.FindPoolEntity(ghost.ghostId, soulGroupLookup, state.WorldUnmanaged);

                            // A player with no matching pool gets no soul, no release and no
                            // damage.
                            if (pool != Entity.Null)
                            {
                                
                                // The seed joins the lava entity index and the ghost id, so the
                                // same pair gives the same sequence each frame. Each Chaos below
                                // receives a copy of this Random.
                                var random = new Random((uint)entity.Index + (uint)ghost.ghostId);
                                int damage = lavaFlood.ValueRO.ForceValue;
                                var startEntity = ecb.Instantiate(lavaFlood.ValueRO.SoulPrefab);
                                var startLocalTransform = localTransformLookup[playerEntity];
                                float3 ipos = startLocalTransform.Position;
                                // randomXZ is uniform between RandomRangeYZ.x and RandomRangeYZ.y.
                                // With a range of (2, 6) and NextFloat 0.5 it is 4.
                                float randomXZ= (lavaFlood.ValueRO.RandomRangeYZ.y-lavaFlood.ValueRO.RandomRangeYZ.x) * random.NextFloat() + lavaFlood.ValueRO.RandomRangeYZ.x;
                                // A player with x above 50 gets the soul at -randomXZ and one
                                // below 50 at +randomXZ. At exactly 50 the player's x is kept.
                                if (ipos.x > 50.0f) ipos.x= -randomXZ;
                                else if (ipos.x < 50.0f) ipos.x=  randomXZ;
                                // The spawn point is lifted by RandomRangeY above the player's
                                // height.
                                ipos.y +=  lavaFlood.ValueRO.RandomRangeY;                                
                                // The instance's transform matches the StartTransform in the
                                // request below.
                                ecb.SetComponent(startEntity, new LocalTransform
                                {
                                    Position = ipos,
                                    Rotation = quaternion.identity,
                                    Scale = 1.0f
                                });
                                
                                // 注入图纸 (SoulRequest)
                                ecb.AddComponent(startEntity, new SoulRequest
                                {
                                    TargetPool = pool,
                                    DropAmount = lavaFlood.ValueRO.DropAmount,
                                    StartTransform = new SoulTransform
                                    {
                                        Position = ipos,
                                        Rotation = quaternion.identity,
                                        Scale = 1.0f
                                    },
                                    Controller = new SoulController
                                    {
                                        StringList = new NativeList<ControllPoint>(Allocator.Persistent),
                                        IterStep = 3.0f,                                                        // 模拟旧版的等待与散射效果
                                        RandomRangeYZ = lavaFlood.ValueRO.RandomRangeYZ,
                                        RandomRangeY = lavaFlood.ValueRO.RandomRangeY,                          // 火山灰Y轴延长
                                        SpiralData_SinConfig = lavaFlood.ValueRO.SpiralData,                    // 火山灰螺旋参数,
                                        RisingStep = lavaFlood.ValueRO.RisingStep                               // 火山灰Y轴上浮步长
                                    }
                                });
                                
                                // 灵魂收集中心处理灵魂搜集
                                var splitBufferIndex = lavaFlood.ValueRO.SoulNumber;
                                // When the group index is past the buffer length the count is zero
                                // and the loop does nothing.
                                var soulPartCount = playerData.ValueRO.SoulGroup < soulBuffer.Length ? soulBuffer[playerData.ValueRO.SoulGroup].Part.Length : 0;
                                // Parts after index SoulNumber are released. With SoulNumber 2 and
                                // 6 parts, indices 3, 4 and 5 are visited.
                                for (int k = splitBufferIndex + 1; k < soulPartCount; k++)
                                {
                                    // Empty slots are skipped, so a slot cleared on an earlier hit
                                    // is not released again.
                                    if (soulBuffer[playerData.ValueRO.SoulGroup].Part[k].SoulEntity != Entity.Null) 
                                    {
                                        // ContinuesExtraction is only recorded and is added at
                                        // playback.
                                        ecb.AddComponent<ContinuesExtraction>(soulBuffer[playerData.ValueRO.SoulGroup].Part[k].SoulEntity);
                                        // Chaos is written at once through EntityManager, which
                                        // throws if the soul entity has no Chaos component.
                                        state.EntityManager.SetComponentData(soulBuffer[playerData.ValueRO.SoulGroup].Part[k].SoulEntity, new Chaos
                                        {
                                            Value = 0.0001f,
                                            Duration = lavaFlood.ValueRO.SplitTimer,
                                            ActualDuration = lavaFlood.ValueRO.SplitTimer,
                                            SpiralData = lavaFlood.ValueRO.SpiralData,                              // 才是真正的混沌参数来源
                                            Random = random
                                        });
                                        // ElementAt returns a reference to the buffer element, so
                                        // the slot is cleared in the stored buffer and not in a
                                        // copy.
                                        soulBuffer.ElementAt(playerData.ValueRO.SoulGroup).Part[k] = new SoulPart
                                        {
                                            SoulEntity = Entity.Null,
                                            PoolEntity = Entity.Null,
                                            RootEntity = Entity.Null
                                        };
                                    }
                                }
                                // 血量结算
                                state.EntityManager.SetComponentData(playerEntity, new Player
                                {
                                    Hp = math.max(playerData.ValueRO.Hp - damage, 0),
                                    Cancer = playerData.ValueRO.Cancer,
                                    AttackSoulProgress = playerData.ValueRO.AttackSoulProgress,
                                    CancerSoulProgress = playerData.ValueRO.CancerSoulProgress,
                                    TotalDayCount = playerData.ValueRO.TotalDayCount,
                                    DayCount = playerData.ValueRO.DayCount,
                                    DayPalstageCount = playerData.ValueRO.DayPalstageCount,
                                    ControllID = playerData.ValueRO.ControllID,
                                    Reputation = playerData.ValueRO.Reputation,
                                    Intimacy = playerData.ValueRO.Intimacy,
                                    ImmortalityTimer = playerData.ValueRO.ImmortalityTimer,
                                    SoulGroup = playerData.ValueRO.SoulGroup,
                                    SoulGroupSplitNumber = playerData.ValueRO.SoulGroupSplitNumber,
                                    WorldIndex = playerData.ValueRO.WorldIndex,
                                    IsDamageBleedFlow = 1,
                                    BleedFlowDamageForm = playerData.ValueRO.BleedFlowDamageForm,
                                    BleedFlowDamage = playerData.ValueRO.BleedFlowDamage,
                                    BleedFlowLateTimer = 0.0f,
                                    BleedFlowTimer = playerData.ValueRO.BleedFlowTimer,
                                    CancerAddiationNumber = playerData.ValueRO.CancerAddiationNumber,
                                    IsBleedFlowStack = playerData.ValueRO.IsBleedFlowStack,
                                    PropagationConsumptionAmount = playerData.ValueRO.PropagationConsumptionAmount,
                                    StrengthenConsumptionAmount = playerData.ValueRO.StrengthenConsumptionAmount,
                                    BuffList = playerData.ValueRO.BuffList,
                                    BeginPoint = lavaFlood.ValueRO.BeginPoint,
                                    Constantlydamagetimer = math.max(playerData.ValueRO.Constantlydamagetimer, lavaFlood.ValueRO.Duration-50.0f)
                                });
                            }
                        }
                        break;
                }
            }
            // The capped stored height is checked here, so the state changes on the frame the
            // flood reaches EndPointZ, and the entity itself is kept.
            if (lavaFlood.ValueRO.LavaHeightYZ >= maxZ)
            {
                // The component is copied, changed and written back, which leaves its other fields
                // as they were.
                var terminatedData = disasterData.ValueRO;
                terminatedData.State = DisasterState.Terminated;
                state.EntityManager.SetComponentData(entity, terminatedData);
            }
        }
        // This plays back every recorded destroy, instantiate, set and add from the loop in order.
        ecb.Playback(state.EntityManager);
        ecb.Dispose();
    }
    // 提取兼容缓冲区的重复逻辑
    private DynamicBuffer<SoulBufferElement> GetOrAddSoulBuffer(ref SystemState state, EntityCommandBuffer ecb)
    {
        // WithPresent matches TotalPlayerCount whether or not that component is enabled.
        var query = new EntityQueryBuilder(Allocator.Temp)
            .WithAll<SoulBufferElement>()
            .WithPresent<TotalPlayerCount>() // 关键点：必须显式声明该组件在查询任务范围内
            .Build(ref state);

        // Only the first matching entity is used when more than one has the buffer.
        var entities = query.ToEntityArray(Allocator.Temp);
        if (entities.Length > 0)
        {
            Entity soulAccount = entities[0];
            DynamicBuffer<SoulBufferElement> soulBuffer;
            if (state.EntityManager.HasBuffer<SoulBufferElement>(soulAccount))
            {
                soulBuffer = state.EntityManager.GetBuffer<SoulBufferElement>(soulAccount);
            }
            else
            {
                soulBuffer = state.EntityManager.AddBuffer<SoulBufferElement>(soulAccount);
            }
            // The temporary array is released before returning; the buffer refers to entity data,
            // not to the array.
            entities.Dispose();
            return soulBuffer;
        }

        // 如果实在没有，记得释放临时内存块并通过命令缓冲 AddBuffer
        entities.Dispose();
        // The query becomes an update requirement, so later updates run only while some entity
        // matches it.
        state.RequireForUpdate(query);
        // The fallback entity and its buffer exist only in the command buffer until playback.
        var fallbackEntity = ecb.CreateEntity();
        return ecb.AddBuffer<SoulBufferElement>(fallbackEntity);
    }
    (float, float3, float3) calculateTransform(float3 scale, float leftDistance, float minZ, float maxZ, WorldUnmanaged worldUnmanaged)
    {
        // maxlength is the full run from StartPointZ to EndPointZ.
        var maxlength = maxZ - minZ;
        // The helper returns the forward direction and writes the camera position through the out
        // parameter.
        var playerForward = SoulQueryHelper.FindPlayerForwardDirection(out float3 cameraPosition, worldUnmanaged);
        // A zero range returns the camera position and the unchanged scale, which avoids dividing
        // by zero below.
        if (maxlength == 0.0f) return (0,cameraPosition, scale);

        // X and Z come from the camera and Y from minZ, so StartPointZ serves as a height here.
        float3  current = new float3(cameraPosition.x,minZ,cameraPosition.z);
        float3  finalScale = new float3(1, 1, leftDistance / maxlength);
        // The center lies half the distance along forward. Example: leftDistance 40 and forward
        // (0,0,1) move it 20 along Z, and a range of 100 gives scale z 0.4.
        float3  finalPos = (current + playerForward * leftDistance / 2.0f);
        return (leftDistance,finalPos, finalScale);
        
    }
}
