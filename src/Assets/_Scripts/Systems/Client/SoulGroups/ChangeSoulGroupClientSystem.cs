/*
 * Moves soul entities between soul groups on the client, keeping each group's SoulBufferElement
 * list, each soul's SoulGroupMember link, its VFX colour and the local player's soul counter in
 * step. Each update runs three passes in order: single souls tagged with ChangeSoulGroup switch
 * groups at once; then at most one queued bulk move is applied; then incoming
 * ChangeSoulGroupRequestRPC entities are matched to ghost groups and queued. Structural edits and
 * buffer appends go through one EntityCommandBuffer played back at the end, so a request queued
 * this update is applied in a later one. Emptied groups are not destroyed locally: a destroy RPC
 * is sent instead.
 */
using Unity.Burst;
using Unity.Entities;
using Unity.NetCode;
using Unity.Physics;
using Unity.Physics.Systems;
using Unity.Transforms;
using UnityEngine.VFX;
using UnityEngine.Scripting;
using Unity.Collections;
using Unity.Mathematics;
using UnityEngine;

[UpdateInGroup(typeof(AfterPhysicsSystemGroup))]
[UpdateAfter(typeof(DetectPlayerSoulCollisions))]
[WorldSystemFilter(WorldSystemFilterFlags.ClientSimulation)]
public partial class ChangeSoulGroupClientSystem : SystemBase
{
    #region Queries

    /// <summary>
    /// Persistent so queued bulk moves survive from one update to the next; filled by the RPC pass
    /// and drained one entry per update.
    /// </summary>
    private NativeQueue<ChangeSoulGroupData> _changeQueue =
        new(Allocator.Persistent);
    #endregion

    /// <summary>
    /// Keeps OnUpdate from being removed by Unity's managed code stripping.
    /// </summary>
    [PreserveAttribute]
    protected override void OnUpdate()
    {
        // Changes made while a query is being iterated are recorded here and applied together at
        // the end of the update.
        EntityCommandBuffer ecb = new(Allocator.Temp);

        foreach (var (changeSoulGroup, soulGroupMember, entity) in SystemAPI.Query<RefRO<ChangeSoulGroup>, RefRW<SoulGroupMember>>().WithEntityAccess())
        {
            Entity newGroup = changeSoulGroup.ValueRO.SoulGroupToMoveTo;
            Entity oldGroup = soulGroupMember.ValueRO.MyGroup;

            DynamicBuffer<SoulBufferElement> children = GetBuffer<SoulBufferElement>(oldGroup);

            // A copy is needed because the old group's buffer is cleared and rebuilt further down.
            NativeArray<SoulBufferElement> arr = children.ToNativeArray(Allocator.Temp);

            NativeList<Entity> newChildBuffer = new(Allocator.Temp);
            foreach (var item in arr)
            {
                if (item.Soul != entity)
                {
                    newChildBuffer.Add(item.Soul);
                }
            }

            arr.Dispose();

            //Add child to new group
            GetBuffer<SoulBufferElement>(newGroup).Add(new SoulBufferElement { Soul = entity });

            //Change group
            soulGroupMember.ValueRW.MyGroup = newGroup;

            //Change color of soul
            SetSoulColor(entity, GetComponent<SoulGroupTarget>(newGroup).MyTarget);

            //Replace group buffer
            children = GetBuffer<SoulBufferElement>(oldGroup);
            // The old group is rebuilt from the copy minus the moving soul; if nothing is left it
            // stays empty and a destroy request is sent, whether or not the group has an owner.
            children.Clear();

            if (newChildBuffer.Length == 0)
            {
                DestroySoulGroup(oldGroup, ecb);
            }
            else
            {
                foreach (var item in newChildBuffer)
                {
                    children.Add(new SoulBufferElement { Soul = item });
                }
            }

            //Change UI
            if (GetComponent<SoulGroupTarget>(newGroup).MyTarget != Entity.Null && HasComponent<GhostOwnerIsLocal>(GetComponent<SoulGroupTarget>(newGroup).MyTarget))
            {
                // The soul was added to this buffer directly, so the length already counts it.
                UIManager.Instance.SetSoulCount(GetBuffer<SoulBufferElement>(newGroup).Length);
            }

            if (GetComponent<SoulGroupTarget>(oldGroup).MyTarget != Entity.Null && HasComponent<GhostOwnerIsLocal>(GetComponent<SoulGroupTarget>(oldGroup).MyTarget))
            {
                UIManager.Instance.SetSoulCount(GetBuffer<SoulBufferElement>(oldGroup).Length);
            }
            newChildBuffer.Dispose();


            // Removing the tag ensures the soul is handled only once; it is deferred because the
            // query is still being iterated.
            ecb.RemoveComponent<ChangeSoulGroup>(entity);
        }

        // Only one bulk move is applied per update; any others wait in the queue.
        if (_changeQueue.Count > 0)
        {
            ChangeSoulGroupData data = _changeQueue.Dequeue();

            Entity jumpTo = data.SoulGroupToMoveTo;
            Entity jumpFrom = data.SoulGroupToMoveFrom;
            NativeArray<SoulBufferElement> arr = GetBuffer<SoulBufferElement>(jumpFrom).ToNativeArray(Allocator.Temp);
            // Clamped to what the source holds: a request for 5 from a group of 3 moves 3.
            data.AmountOfSoulsToMove = math.min(data.AmountOfSoulsToMove, arr.Length);

            // Sized to the whole source, so slots past the moved amount keep the default
            // Entity.Null.
            NativeArray<Entity> movedSouls = new(arr.Length, Allocator.Temp);

            // Souls are taken from the front of the source buffer, in buffer order.
            for (int i = 0; i < data.AmountOfSoulsToMove; i++)
            {
                Entity childToMove = arr[i].Soul;

                movedSouls[i] = childToMove;
                // Appended through the command buffer, so the target buffer only gains these souls
                // at playback.
                ecb.AppendToBuffer(jumpTo, new SoulBufferElement { Soul = childToMove });

                SetComponent(childToMove, new SoulGroupMember { MyGroup = jumpTo });

                SetSoulColor(childToMove, GetComponent<SoulGroupTarget>(jumpTo).MyTarget);

            }

            NativeList<Entity> remainingSouls = new(Allocator.Temp);
            foreach (var item in arr)
            {
                if (!movedSouls.Contains(item.Soul))
                {
                    remainingSouls.Add(item.Soul);
                }
            }

            arr.Dispose();

            // An empty group is only destroyed when it has no target; a group whose target is set
            // is kept even when empty.
            if (remainingSouls.Length == 0 && GetComponent<SoulGroupTarget>(jumpFrom).MyTarget == Entity.Null)
            {
                DestroySoulGroup(jumpFrom, ecb);
            }
            else
            {
                DynamicBuffer<SoulBufferElement> buffer = GetBuffer<SoulBufferElement>(jumpFrom);

                // Cleared now and refilled with the remaining souls when the command buffer plays
                // back.
                buffer.Clear();

                foreach (var item in remainingSouls)
                {
                    ecb.AppendToBuffer(jumpFrom, new SoulBufferElement { Soul = item });
                }
            }

            //Change UI
            if(GetComponent<SoulGroupTarget>(jumpTo).MyTarget != Entity.Null && HasComponent<GhostOwnerIsLocal>(GetComponent<SoulGroupTarget>(jumpTo).MyTarget))
            {
                // The appends have not been played back yet, so the moved amount is added: 4 souls
                // present plus 3 moved shows 7.
                UIManager.Instance.SetSoulCount(GetBuffer<SoulBufferElement>(jumpTo).Length + data.AmountOfSoulsToMove);
            }

            if (GetComponent<SoulGroupTarget>(jumpFrom).MyTarget != Entity.Null && HasComponent<GhostOwnerIsLocal>(GetComponent<SoulGroupTarget>(jumpFrom).MyTarget))
            {
                UIManager.Instance.SetSoulCount(remainingSouls.Length);
            }
            remainingSouls.Dispose();
            movedSouls.Dispose();
        }

        foreach (var (changeSoulGroupRPC, receive,entity) in SystemAPI.Query<RefRO<ChangeSoulGroupRequestRPC>, RefRO<ReceiveRpcCommandRequest>>().WithEntityAccess())
        {
            Entity jumpTo = Entity.Null;
            Entity jumpFrom = Entity.Null;
            // Every ghost is scanned to map the RPC's two ghost ids onto local entities.
            foreach (var (ghost, ghostEntity) in SystemAPI.Query<RefRO<GhostInstance>>().WithEntityAccess())
            {
                if (ghost.ValueRO.ghostId == changeSoulGroupRPC.ValueRO.GroupIDTo)
                {
                    jumpTo = ghostEntity;
                }
                else if (ghost.ValueRO.ghostId == changeSoulGroupRPC.ValueRO.GroupIDFrom)
                {
                    jumpFrom = ghostEntity;
                }
            }

            // The request entity is not destroyed here, so it is retried on later updates until
            // both ghosts exist locally.
            if (jumpFrom == Entity.Null || jumpTo == Entity.Null) continue; //Waits for both groups to arrive

            // Missing buffers are added at playback, which comes before the queue drains this
            // entry in a later update.
            if (!HasBuffer<SoulBufferElement>(jumpFrom))
            {
                ecb.AddBuffer<SoulBufferElement>(jumpFrom);
            }

            if (!HasBuffer<SoulBufferElement>(jumpTo))
            {
                ecb.AddBuffer<SoulBufferElement>(jumpTo);
            }

            //Move some to this soul group
            _changeQueue.Enqueue(new ChangeSoulGroupData
            {
                SoulGroupToMoveFrom = jumpFrom,
                SoulGroupToMoveTo = jumpTo,
                AmountOfSoulsToMove = changeSoulGroupRPC.ValueRO.Amount
            });

            //Destroy request
            ecb.DestroyEntity(entity);
        }
        ecb.Playback(EntityManager);
        ecb.Dispose();
    }

    /// <summary>
    /// Does not destroy the group itself; it records an RPC entity carrying the group's ghost id
    /// for NetCode to send.
    /// </summary>
    public void DestroySoulGroup(Entity soulGroup, EntityCommandBuffer ecb)
    {
        int soulGroupID = GetComponent<GhostInstance>(soulGroup).ghostId;

        Entity destroySoulGroupRequestEntity = ecb.CreateEntity();
        ecb.AddComponent(destroySoulGroupRequestEntity, new DestroySoulGroupRequestRPC { GroupToDestroyID = soulGroupID });
        ecb.AddComponent<SendRpcCommandRequest>(destroySoulGroupRequestEntity);
    }

    /// <summary>
    /// The colour is written into the soul's VisualEffect as the "SoulColor" property; a soul with
    /// no owner gets a fixed default, otherwise it takes the owner's PlayerData colour.
    /// </summary>
    public void SetSoulColor(Entity soul, Entity owner)
    {
        VisualEffect vfx = EntityManager.GetComponentObject<VisualEffect>(soul);
        Vector4 colour;
        if (owner == Entity.Null)
        {
            colour = new Vector4(0.32f, 0.2f, 0.7f, 1); //Using default colour
        }
        else
        {
            colour = GetComponent<PlayerData>(owner).MyColour;
        }
        vfx.SetVector4("SoulColor", colour);
    }

    /// <summary>
    /// One bulk move waiting in _changeQueue: the source and target group entities and how many
    /// souls to move.
    /// </summary>
    private struct ChangeSoulGroupData
    {
        public Entity SoulGroupToMoveFrom;
        public Entity SoulGroupToMoveTo;
        public int AmountOfSoulsToMove;
    }
}
