/*
 * Turns numeric type indices and system Type objects into concrete values through fixed, explicit
 * checks. ConstructComponentFromBuffer copies one unmanaged value out of raw memory and returns it
 * boxed. GetSystemAttributes returns a fresh array of world-filter, group, ordering and Burst
 * attributes for a known system type. CreateSystem builds a new instance of a known system type
 * with its parameterless constructor. The three methods share no state and can be called in any
 * order; each compares its input against its own list and throws when nothing matches.
 */
using System;
using System.Runtime.CompilerServices;
using Unity.Burst;
using Unity.Entities;
using Unity.NetCode;
using Unity.Physics.Systems;
using Unity.Transforms;

namespace Unity.Entities.CodeGeneratedRegistry
{
    /// <summary>
    /// PreserveAttribute is Unity's marker that keeps this class and its members from being removed
    /// by managed code stripping, even when nothing references them directly by type.
    /// </summary>
    [UnityEngine.Scripting.PreserveAttribute]
    public class AssemblyTypeRegistry
    {
        /// <summary>
        /// A single static instance seen by every caller of this class. Because it is readonly, it
        /// can only be assigned during type initialization, so its reference cannot be swapped once
        /// the type is initialized.
        /// </summary>
        public static readonly TypeRegistry TypeRegistry;
        /// <summary>
        /// Reads one value of the type that typeIndexNoFlags selects from the memory at buffer and
        /// returns it boxed as object. Casting to T* and dereferencing copies sizeof(T) bytes into
        /// a new value, so later writes to buffer do not reach the returned object, and the method
        /// keeps no pointer. The caller must pass an address with at least that many readable bytes
        /// laid out as that exact type. Nothing here checks size, alignment or contents. Example:
        /// index 25 copies a Player out of buffer and returns it boxed.
        /// </summary>
        public static unsafe object ConstructComponentFromBuffer(void* buffer, int typeIndexNoFlags)
        {
        	// Every case reinterprets this same address as a different type, so the bytes mean
        	// whatever the index says they mean.
        	var b = buffer;
            // The cases run contiguously from 0 to 111, giving 112 indices. The index alone picks
            // the type. Passing one type's index for memory that holds another type reinterprets
            // the bytes instead of failing, so the caller must keep index and buffer in agreement.
            // Example: 44 reads a SoulBufferElement, 111 reads the settings input buffer type, and
            // 112 or -1 goes to default and throws.
            switch(typeIndexNoFlags)
            {
                // The numbering is positional and fixed. Inserting or removing a case without
                // renumbering the ones after it shifts every later index onto a different type for
                // any caller that already holds those numbers.
                case 0: // global::FightMusicManager
                    // C# only allows T* for unmanaged types, so every type named in this switch
                    // must be an unmanaged struct for the dereference to compile. Adding a type
                    // with a reference-type field here would not build.
                    return *(global::FightMusicManager*)b;
                case 1: // global::MenuMusicManager
                    return *(global::MenuMusicManager*)b;
                case 2: // global::RandomAudioPitchPlayer
                    return *(global::RandomAudioPitchPlayer*)b;
                case 3: // global::PoisonFieldAuthoring
                    return *(global::PoisonFieldAuthoring*)b;
                // Authoring-named and data-named types sit side by side in the numbering. The
                // switch copies each the same way, and the name has no effect on how a case reads.
                case 4: // global::PoisonFieldData
                    return *(global::PoisonFieldData*)b;
                case 5: // global::PoisonVialAuthoring
                    return *(global::PoisonVialAuthoring*)b;
                case 6: // global::PoisonVialTag
                    return *(global::PoisonVialTag*)b;
                case 7: // global::ChallengeAuthoring
                    return *(global::ChallengeAuthoring*)b;
                case 8: // global::ChallengeData
                    return *(global::ChallengeData*)b;
                case 9: // global::EventDestroyAt
                    return *(global::EventDestroyAt*)b;
                case 10: // global::ClientPlayerInputAuthoring
                    return *(global::ClientPlayerInputAuthoring*)b;
                case 11: // global::DisasterAuthoring
                    return *(global::DisasterAuthoring*)b;
                case 12: // global::DisasterData
                    return *(global::DisasterData*)b;
                case 13: // global::LavaFloodDisasterAuthoring
                    return *(global::LavaFloodDisasterAuthoring*)b;
                case 14: // global::LavaFloodDisasterData
                    return *(global::LavaFloodDisasterData*)b;
                case 15: // global::TornadoDisasterAuthoring
                    return *(global::TornadoDisasterAuthoring*)b;
                case 16: // global::TornadoDisasterData
                    return *(global::TornadoDisasterData*)b;
                case 17: // global::EntitySpawnerAuthoring
                    return *(global::EntitySpawnerAuthoring*)b;
                case 18: // global::EntitySpawnerPrefabs
                    return *(global::EntitySpawnerPrefabs*)b;
                case 19: // global::DisasterPrefabs
                    return *(global::DisasterPrefabs*)b;
                case 20: // global::AbilityPrefabs
                    return *(global::AbilityPrefabs*)b;
                case 21: // global::VFXPrefabs
                    return *(global::VFXPrefabs*)b;
                case 22: // global::GroundAuthoring
                    return *(global::GroundAuthoring*)b;
                // From here on the request-named and input-named types are read exactly like the
                // earlier ones, with a plain byte copy of the struct. No per-type serialization
                // happens in this method.
                case 23: // global::GroundTag
                    return *(global::GroundTag*)b;
                case 24: // global::PlayerAuthoring
                    return *(global::PlayerAuthoring*)b;
                case 25: // global::Player
                    return *(global::Player*)b;
                case 26: // global::PlayerSoulGroup
                    return *(global::PlayerSoulGroup*)b;
                case 27: // global::IsPlayerGrounded
                    return *(global::IsPlayerGrounded*)b;
                case 28: // global::SoulWorldCollider
                    return *(global::SoulWorldCollider*)b;
                case 29: // global::ColliderRequiredTag
                    return *(global::ColliderRequiredTag*)b;
                case 30: // global::FreezeRotationTag
                    return *(global::FreezeRotationTag*)b;
                case 31: // global::PlayerCameraAuthoring
                    return *(global::PlayerCameraAuthoring*)b;
                case 32: // global::PlayerCameraTag
                    return *(global::PlayerCameraTag*)b;
                case 33: // global::PlayerCameraFollowTarget
                    return *(global::PlayerCameraFollowTarget*)b;
                // The manager- and menu-named types in this stretch still go through the same
                // pointer copy, so they too must be unmanaged structs for this method to compile.
                case 34: // global::PlayerColliderAuthoring
                    return *(global::PlayerColliderAuthoring*)b;
                case 35: // global::PlayerCollider
                    return *(global::PlayerCollider*)b;
                case 36: // global::SoulAuthoring
                    return *(global::SoulAuthoring*)b;
                case 37: // global::Soul
                    return *(global::Soul*)b;
                case 38: // global::SoulGroupMember
                    // Indices 98 to 109 cover twelve serializer types. Each pairs by name with one
                    // of the twelve request types whose command request systems
                    // GetSystemAttributes lists. Each is copied with the same byte read as the
                    // components above.
                    return *(global::SoulGroupMember*)b;
                case 39: // global::SoulFacingDirection
                    return *(global::SoulFacingDirection*)b;
                case 40: // global::ChangeSoulGroup
                    return *(global::ChangeSoulGroup*)b;
                case 41: // global::SoulDepositAuthoring
                    return *(global::SoulDepositAuthoring*)b;
                case 42: // global::SoulDepositTag
                    return *(global::SoulDepositTag*)b;
                case 43: // global::SoulGroupAuthoring
                    return *(global::SoulGroupAuthoring*)b;
                case 44: // global::SoulBufferElement
                    // The last two indices are closed generic InputBufferData types. Each closed
                    // generic is a distinct type, so ClientPlayerInput at 68 and its buffer
                    // wrapper at 110 are separate entries, and reading memory of one with the
                    // other's index misinterprets it.
                    return *(global::SoulBufferElement*)b;
                case 45: // global::SoulGroupTarget
                    return *(global::SoulGroupTarget*)b;
                case 46: // global::SoulGroupTag
                    return *(global::SoulGroupTag*)b;
                case 47: // global::SpawnSoulGroupAuthoring
                    return *(global::SpawnSoulGroupAuthoring*)b;
                case 48: // global::SoulGroupInitialise
                    return *(global::SoulGroupInitialise*)b;
                case 49: // global::SixShooterTracerAuthoring
                    return *(global::SixShooterTracerAuthoring*)b;
                case 50: // global::VFXAuthoring
                    return *(global::VFXAuthoring*)b;
                case 51: // global::DestroyVFX
                    return *(global::DestroyVFX*)b;
                case 52: // global::VFXLifetime
                    return *(global::VFXLifetime*)b;
                case 53: // global::LocalPresentedEntityAuthoring
                    return *(global::LocalPresentedEntityAuthoring*)b;
                case 54: // global::LocalPresentationGameObjectPrefab
                    return *(global::LocalPresentationGameObjectPrefab*)b;
                case 55: // global::PresentationGameObject
                    return *(global::PresentationGameObject*)b;
                case 56: // global::PresentationGameObjectDestructionManager
                    return *(global::PresentationGameObjectDestructionManager*)b;
                case 57: // global::PresentedEntityAuthoring
                    return *(global::PresentedEntityAuthoring*)b;
                case 58: // global::PresentationGameObjectPrefab
                    return *(global::PresentationGameObjectPrefab*)b;
                case 59: // global::PresentationGameObjectCleanup
                    return *(global::PresentationGameObjectCleanup*)b;
                case 60: // global::PoisonVialImpact
                    return *(global::PoisonVialImpact*)b;
                case 61: // global::PlayerData
                    return *(global::PlayerData*)b;
                case 62: // global::MeteorImpact
                    return *(global::MeteorImpact*)b;
                case 63: // global::MeteorData
                    return *(global::MeteorData*)b;
                case 64: // global::EventSeed
                    return *(global::EventSeed*)b;
                case 65: // global::PlayFightMusicAt
                    return *(global::PlayFightMusicAt*)b;
                case 66: // global::DepositSoulCooldown
                    return *(global::DepositSoulCooldown*)b;
                case 67: // global::SpawnSoulsRequestRPC
                    return *(global::SpawnSoulsRequestRPC*)b;
                case 68: // global::ClientPlayerInput
                    return *(global::ClientPlayerInput*)b;
                case 69: // global::ClientPlayerInputSettings
                    return *(global::ClientPlayerInputSettings*)b;
                case 70: // global::OrphanSoulsRequestRPC
                    return *(global::OrphanSoulsRequestRPC*)b;
                case 71: // global::ApplyKnockbackToPlayerRequestRPC
                    return *(global::ApplyKnockbackToPlayerRequestRPC*)b;
                case 72: // global::DepositSoulsRequestRPC
                    return *(global::DepositSoulsRequestRPC*)b;
                case 73: // global::DestroySoulGroupRequestRPC
                    return *(global::DestroySoulGroupRequestRPC*)b;
                case 74: // global::DestroySoulGroup
                    return *(global::DestroySoulGroup*)b;
                case 75: // global::Knockback
                    return *(global::Knockback*)b;
                case 76: // global::SpawnGhostProjectileCommandRequest
                    return *(global::SpawnGhostProjectileCommandRequest*)b;
                case 77: // global::SpawnVFXRequest
                    return *(global::SpawnVFXRequest*)b;
                case 78: // global::StartChallengeRequestRPC
                    return *(global::StartChallengeRequestRPC*)b;
                case 79: // global::StartDisasterRequestRPC
                    return *(global::StartDisasterRequestRPC*)b;
                case 80: // global::ChangeSoulGroupRequestRPC
                    return *(global::ChangeSoulGroupRequestRPC*)b;
                case 81: // global::AddScoreRequestRPC
                    return *(global::AddScoreRequestRPC*)b;
                case 82: // global::PlayAnnouncementAt
                    return *(global::PlayAnnouncementAt*)b;
                case 83: // global::LoginPlayer
                    return *(global::LoginPlayer*)b;
                case 84: // global::Instructions
                    return *(global::Instructions*)b;
                case 85: // global::JoinOrCreateLobby
                    return *(global::JoinOrCreateLobby*)b;
                case 86: // global::LoadMenu
                    return *(global::LoadMenu*)b;
                case 87: // global::FaceMainCamera
                    return *(global::FaceMainCamera*)b;
                case 88: // global::SetText
                    return *(global::SetText*)b;
                case 89: // global::UIManager
                    return *(global::UIManager*)b;
                case 90: // global::TabElement
                    return *(global::TabElement*)b;
                case 91: // global::MainMenuTabs
                    return *(global::MainMenuTabs*)b;
                case 92: // global::VersionText
                    return *(global::VersionText*)b;
                case 93: // global::GoInGameRequestRPC
                    return *(global::GoInGameRequestRPC*)b;
                case 94: // global::PlayerDataFromLobby
                    return *(global::PlayerDataFromLobby*)b;
                case 95: // global::PlayerSetupRequired
                    return *(global::PlayerSetupRequired*)b;
                case 96: // global::LobbyManager
                    return *(global::LobbyManager*)b;
                case 97: // global::StartGameManager
                    return *(global::StartGameManager*)b;
                case 98: // global::Assembly_CSharp_Generated.Assembly_CSharp_Generated_SpawnSoulsRequestRPCSerializer
                    return *(global::Assembly_CSharp_Generated.Assembly_CSharp_Generated_SpawnSoulsRequestRPCSerializer*)b;
                case 99: // global::Assembly_CSharp_Generated.Assembly_CSharp_Generated_OrphanSoulsRequestRPCSerializer
                    return *(global::Assembly_CSharp_Generated.Assembly_CSharp_Generated_OrphanSoulsRequestRPCSerializer*)b;
                case 100: // global::Assembly_CSharp_Generated.Assembly_CSharp_Generated_ApplyKnockbackToPlayerRequestRPCSerializer
                    return *(global::Assembly_CSharp_Generated.Assembly_CSharp_Generated_ApplyKnockbackToPlayerRequestRPCSerializer*)b;
                case 101: // global::Assembly_CSharp_Generated.Assembly_CSharp_Generated_DepositSoulsRequestRPCSerializer
                    return *(global::Assembly_CSharp_Generated.Assembly_CSharp_Generated_DepositSoulsRequestRPCSerializer*)b;
                case 102: // global::Assembly_CSharp_Generated.Assembly_CSharp_Generated_DestroySoulGroupRequestRPCSerializer
                    return *(global::Assembly_CSharp_Generated.Assembly_CSharp_Generated_DestroySoulGroupRequestRPCSerializer*)b;
                case 103: // global::Assembly_CSharp_Generated.Assembly_CSharp_Generated_SpawnGhostProjectileCommandRequestSerializer
                    return *(global::Assembly_CSharp_Generated.Assembly_CSharp_Generated_SpawnGhostProjectileCommandRequestSerializer*)b;
                case 104: // global::Assembly_CSharp_Generated.Assembly_CSharp_Generated_SpawnVFXRequestSerializer
                    return *(global::Assembly_CSharp_Generated.Assembly_CSharp_Generated_SpawnVFXRequestSerializer*)b;
                case 105: // global::Assembly_CSharp_Generated.Assembly_CSharp_Generated_StartChallengeRequestRPCSerializer
                    return *(global::Assembly_CSharp_Generated.Assembly_CSharp_Generated_StartChallengeRequestRPCSerializer*)b;
                case 106: // global::Assembly_CSharp_Generated.Assembly_CSharp_Generated_StartDisasterRequestRPCSerializer
                    return *(global::Assembly_CSharp_Generated.Assembly_CSharp_Generated_StartDisasterRequestRPCSerializer*)b;
                case 107: // global::Assembly_CSharp_Generated.Assembly_CSharp_Generated_ChangeSoulGroupRequestRPCSerializer
                    return *(global::Assembly_CSharp_Generated.Assembly_CSharp_Generated_ChangeSoulGroupRequestRPCSerializer*)b;
                case 108: // global::Assembly_CSharp_Generated.Assembly_CSharp_Generated_AddScoreRequestRPCSerializer
                    return *(global::Assembly_CSharp_Generated.Assembly_CSharp_Generated_AddScoreRequestRPCSerializer*)b;
                case 109: // global::Assembly_CSharp_Generated.Assembly_CSharp_Generated_GoInGameRequestRPCSerializer
                    return *(global::Assembly_CSharp_Generated.Assembly_CSharp_Generated_GoInGameRequestRPCSerializer*)b;
                case 110: // global::Unity.NetCode.InputBufferData<global::ClientPlayerInput>
                    return *(global::Unity.NetCode.InputBufferData<global::ClientPlayerInput>*)b;
                case 111: // global::Unity.NetCode.InputBufferData<global::ClientPlayerInputSettings>
                    return *(global::Unity.NetCode.InputBufferData<global::ClientPlayerInputSettings>*)b;
                // Any index not listed, negative values included, ends here. Every listed case
                // returns a boxed struct, so this method never returns null; a bad index always
                // surfaces as NotSupportedException.
                default:
                    throw new NotSupportedException("FATAL: Tried to construct a type that is unknown to the StaticTypeRegistry");
            }
        }

        /// <summary>
        /// Tests systemType for exact Type equality against each branch in the order written and
        /// returns a newly allocated array for the first match. Each call builds new attribute
        /// instances, so callers may keep or change the returned array without affecting later
        /// calls. Only exact closed types match: a subclass of a listed type, or a generic with
        /// other type arguments, falls through. A null argument equals no typeof result and so
        /// reaches the ArgumentException at the end.
        /// </summary>
        public static Attribute[] GetSystemAttributes(Type systemType)
        {
            // Attribute order inside the arrays differs from branch to branch, so code reading
            // them should search by attribute type, not by position. ClientSimulation keeps this
            // system to client simulation worlds. With no UpdateInGroupAttribute, the library's
            // default group placement applies.
            if (systemType == typeof(global::PresentationGameObjectCleanupSystem))
            {
                return new Attribute[]{
                	new WorldSystemFilterAttribute(WorldSystemFilterFlags.ClientSimulation),
                	new CompilerGeneratedAttribute()
                };
            }
            // This entry has the same attribute set as the cleanup entry above, but the two arrays
            // are built separately, so editing one leaves the other unchanged.
            if (systemType == typeof(global::PresentationGameObjectSpawnSystem))
            {
                return new Attribute[]{
                	new WorldSystemFilterAttribute(WorldSystemFilterFlags.ClientSimulation),
                	new CompilerGeneratedAttribute()
                };
            }
            // RequireMatchingQueriesForUpdateAttribute makes the system skip its update whenever
            // none of its entity queries match. UpdateAfter TransformSystemGroup makes it update
            // after that group within their shared parent group in the same frame.
            if (systemType == typeof(global::PresentationGameObjectSyncSystem))
            {
                return new Attribute[]{
                	new WorldSystemFilterAttribute(WorldSystemFilterFlags.ClientSimulation),
                	new RequireMatchingQueriesForUpdateAttribute(),
                	new UpdateAfterAttribute(typeof(TransformSystemGroup)),
                	new CompilerGeneratedAttribute()
                };
            }
            // Client-only, with neither a group attribute nor BurstCompileAttribute, so it runs in
            // the default group as ordinary managed code.
            if (systemType == typeof(global::SetPlayerNicknameSystem))
            {
                return new Attribute[]{
                	new WorldSystemFilterAttribute(WorldSystemFilterFlags.ClientSimulation),
                	new CompilerGeneratedAttribute()
                };
            }
            // Server-only and placed in AfterPhysicsSystemGroup, so it updates each time that
            // group runs, following the physics step. BurstCompileAttribute marks it for Burst
            // compilation.
            if (systemType == typeof(global::PoisonVialSystem))
            {
                return new Attribute[]{
                	new BurstCompileAttribute(),
                	new UpdateInGroupAttribute(typeof(AfterPhysicsSystemGroup)),
                	new WorldSystemFilterAttribute(WorldSystemFilterFlags.ServerSimulation),
                	new CompilerGeneratedAttribute()
                };
            }
            // Updates inside GhostInputSystemGroup, after HandleClientPlayerInput, which is placed
            // in the same group and world filter further down. UpdateAfter only orders systems
            // that share a group. Moving either one to another group would drop this ordering.
            if (systemType == typeof(global::TriggerPlayerAbilities))
            {
                return new Attribute[]{
                	new BurstCompileAttribute(),
                	new UpdateInGroupAttribute(typeof(GhostInputSystemGroup)),
                	new UpdateAfterAttribute(typeof(global::HandleClientPlayerInput)),
                	new WorldSystemFilterAttribute(WorldSystemFilterFlags.ClientSimulation),
                	new CompilerGeneratedAttribute()
                };
            }
            // Burst, client-only and default group. TriggerChallengeServerSystem further down has
            // the same settings with the server filter, so each world type gets exactly one of the
            // pair.
            if (systemType == typeof(global::TriggerChallengeClientSystem))
            {
                return new Attribute[]{
                	new BurstCompileAttribute(),
                	new WorldSystemFilterAttribute(WorldSystemFilterFlags.ClientSimulation),
                	new CompilerGeneratedAttribute()
                };
            }
            // Same group placement as PoisonVialSystem, after physics, but with the client filter
            // instead of the server filter.
            if (systemType == typeof(global::DetectMeteorCollision))
            {
                return new Attribute[]{
                	new BurstCompileAttribute(),
                	new UpdateInGroupAttribute(typeof(AfterPhysicsSystemGroup)),
                	new WorldSystemFilterAttribute(WorldSystemFilterFlags.ClientSimulation),
                	new CompilerGeneratedAttribute()
                };
            }
            // LavaFloodDisasterSystem, LightningStormDisasterSystem and MeteorShowerDisasterSystem
            // share one attribute set: Burst, client-only and default group placement, with no
            // ordering declared among them.
            if (systemType == typeof(global::LavaFloodDisasterSystem))
            {
                return new Attribute[]{
                	new BurstCompileAttribute(),
                	new WorldSystemFilterAttribute(WorldSystemFilterFlags.ClientSimulation),
                	new CompilerGeneratedAttribute()
                };
            }
            if (systemType == typeof(global::LightningStormDisasterSystem))
            {
                return new Attribute[]{
                	new BurstCompileAttribute(),
                	new WorldSystemFilterAttribute(WorldSystemFilterFlags.ClientSimulation),
                	new CompilerGeneratedAttribute()
                };
            }
            if (systemType == typeof(global::MeteorShowerDisasterSystem))
            {
                return new Attribute[]{
                	new BurstCompileAttribute(),
                	new WorldSystemFilterAttribute(WorldSystemFilterFlags.ClientSimulation),
                	new CompilerGeneratedAttribute()
                };
            }
            // FixedStepSimulationSystemGroup steps at a fixed rate, so this system may update
            // zero, one or several times in a single frame depending on elapsed time.
            if (systemType == typeof(global::MoveMeteors))
            {
                return new Attribute[]{
                	new BurstCompileAttribute(),
                	new UpdateInGroupAttribute(typeof(FixedStepSimulationSystemGroup)),
                	new WorldSystemFilterAttribute(WorldSystemFilterFlags.ClientSimulation),
                	new CompilerGeneratedAttribute()
                };
            }
            // The same three settings as MoveMeteors in a different order. The order of attributes
            // in the array does not change what they mean here.
            if (systemType == typeof(global::TornadoDisasterSystem))
            {
                return new Attribute[]{
                	new BurstCompileAttribute(),
                	new WorldSystemFilterAttribute(WorldSystemFilterFlags.ClientSimulation),
                	new UpdateInGroupAttribute(typeof(FixedStepSimulationSystemGroup)),
                	new CompilerGeneratedAttribute()
                };
            }
            // Client counterpart of TriggerDisasterServerSystem below. Each carries its own world
            // filter, so an instance is created only in the matching kind of world.
            if (systemType == typeof(global::TriggerDisasterClientSystem))
            {
                return new Attribute[]{
                	new BurstCompileAttribute(),
                	new WorldSystemFilterAttribute(WorldSystemFilterFlags.ClientSimulation),
                	new CompilerGeneratedAttribute()
                };
            }
            // Only Burst is set. Without a world filter or a group attribute, both the worlds it
            // appears in and its group come from the library defaults.
            if (systemType == typeof(global::FreezeRotation))
            {
                return new Attribute[]{
                	new BurstCompileAttribute(),
                	new CompilerGeneratedAttribute()
                };
            }
            // PredictedSimulationSystemGroup can re-run the same ticks on clients while rolling
            // back prediction, so a system placed here is expected to give the same result each
            // time a tick is replayed. No world filter is set on this entry.
            if (systemType == typeof(global::DetectPlayerGrounded))
            {
                return new Attribute[]{
                	new BurstCompileAttribute(),
                	new UpdateInGroupAttribute(typeof(PredictedSimulationSystemGroup)),
                	new CompilerGeneratedAttribute()
                };
            }
            // Client-only and after physics, like DetectPlayerSoulCollisions further down, but no
            // ordering between those two is declared here.
            if (systemType == typeof(global::DetectSoulDeposit))
            {
                return new Attribute[]{
                	new BurstCompileAttribute(),
                	new UpdateInGroupAttribute(typeof(AfterPhysicsSystemGroup)),
                	new WorldSystemFilterAttribute(WorldSystemFilterFlags.ClientSimulation),
                	new CompilerGeneratedAttribute()
                };
            }
            // This is the system that TriggerPlayerAbilities orders itself after. Unlike that
            // system, it carries no BurstCompileAttribute.
            if (systemType == typeof(global::HandleClientPlayerInput))
            {
                return new Attribute[]{
                	new UpdateInGroupAttribute(typeof(GhostInputSystemGroup)),
                	new WorldSystemFilterAttribute(WorldSystemFilterFlags.ClientSimulation),
                	new CompilerGeneratedAttribute()
                };
            }
            // MovePlayerCamera and the MovePlayerCollider entry below share Burst, the client-only
            // filter and default group placement.
            if (systemType == typeof(global::MovePlayerCamera))
            {
                return new Attribute[]{
                	new BurstCompileAttribute(),
                	new WorldSystemFilterAttribute(WorldSystemFilterFlags.ClientSimulation),
                	new CompilerGeneratedAttribute()
                };
            }
            if (systemType == typeof(global::MovePlayerCollider))
            {
                return new Attribute[]{
                	new BurstCompileAttribute(),
                	new WorldSystemFilterAttribute(WorldSystemFilterFlags.ClientSimulation),
                	new CompilerGeneratedAttribute()
                };
            }
            // Same Burst and PredictedSimulationSystemGroup placement as DetectPlayerGrounded. No
            // UpdateBefore or UpdateAfter links the two here, so these attributes do not fix their
            // relative order within that group.
            if (systemType == typeof(global::MovePlayers))
            {
                return new Attribute[]{
                	new BurstCompileAttribute(),
                	new UpdateInGroupAttribute(typeof(PredictedSimulationSystemGroup)),
                	new CompilerGeneratedAttribute()
                };
            }
            // Client-only and the only system in this client stretch without Burst besides
            // HandleClientPlayerInput and the presentation and nickname entries at the top.
            if (systemType == typeof(global::PlayerAnimatorSystem))
            {
                return new Attribute[]{
                	new WorldSystemFilterAttribute(WorldSystemFilterFlags.ClientSimulation),
                	new CompilerGeneratedAttribute()
                };
            }
            // This and the next two entries share Burst, the client-only filter and default group
            // placement.
            if (systemType == typeof(global::PlayerAttackSystem))
            {
                return new Attribute[]{
                	new BurstCompileAttribute(),
                	new WorldSystemFilterAttribute(WorldSystemFilterFlags.ClientSimulation),
                	new CompilerGeneratedAttribute()
                };
            }
            if (systemType == typeof(global::SetupPlayerClientSystem))
            {
                return new Attribute[]{
                	new BurstCompileAttribute(),
                	new WorldSystemFilterAttribute(WorldSystemFilterFlags.ClientSimulation),
                	new CompilerGeneratedAttribute()
                };
            }
            if (systemType == typeof(global::SpawnSoulWorldColliderClientSystem))
            {
                return new Attribute[]{
                	new BurstCompileAttribute(),
                	new WorldSystemFilterAttribute(WorldSystemFilterFlags.ClientSimulation),
                	new CompilerGeneratedAttribute()
                };
            }
            // Start of the server block. Every entry through AddScoreServerSystem carries
            // ServerSimulation and Burst with default group placement, except
            // OrphanSoulsServerSystem, which also names a group.
            if (systemType == typeof(global::ChangeSoulGroupServerSystem))
            {
                return new Attribute[]{
                	new BurstCompileAttribute(),
                	new WorldSystemFilterAttribute(WorldSystemFilterFlags.ServerSimulation),
                	new CompilerGeneratedAttribute()
                };
            }
            if (systemType == typeof(global::DepositSoulsServerSystem))
            {
                return new Attribute[]{
                	new BurstCompileAttribute(),
                	new WorldSystemFilterAttribute(WorldSystemFilterFlags.ServerSimulation),
                	new CompilerGeneratedAttribute()
                };
            }
            if (systemType == typeof(global::DestroyEventsServerSystem))
            {
                return new Attribute[]{
                	new BurstCompileAttribute(),
                	new WorldSystemFilterAttribute(WorldSystemFilterFlags.ServerSimulation),
                	new CompilerGeneratedAttribute()
                };
            }
            if (systemType == typeof(global::DestroySoulGroupsServerSystem))
            {
                return new Attribute[]{
                	new BurstCompileAttribute(),
                	new WorldSystemFilterAttribute(WorldSystemFilterFlags.ServerSimulation),
                	new CompilerGeneratedAttribute()
                };
            }
            if (systemType == typeof(global::InitialiseSoulGroupServerSystem))
            {
                return new Attribute[]{
                	new BurstCompileAttribute(),
                	new WorldSystemFilterAttribute(WorldSystemFilterFlags.ServerSimulation),
                	new CompilerGeneratedAttribute()
                };
            }
            // Pairs the server filter with PredictedSimulationSystemGroup, so on the server it
            // updates inside that group rather than in the default group.
            if (systemType == typeof(global::OrphanSoulsServerSystem))
            {
                return new Attribute[]{
                	new BurstCompileAttribute(),
                	new WorldSystemFilterAttribute(WorldSystemFilterFlags.ServerSimulation),
                	new UpdateInGroupAttribute(typeof(PredictedSimulationSystemGroup)),
                	new CompilerGeneratedAttribute()
                };
            }
            if (systemType == typeof(global::PlayerKnockbackServerSystem))
            {
                return new Attribute[]{
                	new BurstCompileAttribute(),
                	new WorldSystemFilterAttribute(WorldSystemFilterFlags.ServerSimulation),
                	new CompilerGeneratedAttribute()
                };
            }
            // Same server-only, Burst, default-group settings as its neighbours. Moving it to
            // another group would need an added UpdateInGroupAttribute entry here.
            if (systemType == typeof(global::SpawnGhostProjectileServerSystem))
            {
                return new Attribute[]{
                	new BurstCompileAttribute(),
                	new WorldSystemFilterAttribute(WorldSystemFilterFlags.ServerSimulation),
                	new CompilerGeneratedAttribute()
                };
            }
            if (systemType == typeof(global::SpawnSoulsOverTimeServerSystem))
            {
                return new Attribute[]{
                	new BurstCompileAttribute(),
                	new WorldSystemFilterAttribute(WorldSystemFilterFlags.ServerSimulation),
                	new CompilerGeneratedAttribute()
                };
            }
            if (systemType == typeof(global::SpawnSoulsServerSystem))
            {
                return new Attribute[]{
                	new BurstCompileAttribute(),
                	new WorldSystemFilterAttribute(WorldSystemFilterFlags.ServerSimulation),
                	new CompilerGeneratedAttribute()
                };
            }
            if (systemType == typeof(global::SpawnVFXServerSystem))
            {
                return new Attribute[]{
                	new BurstCompileAttribute(),
                	new WorldSystemFilterAttribute(WorldSystemFilterFlags.ServerSimulation),
                	new CompilerGeneratedAttribute()
                };
            }
            if (systemType == typeof(global::TriggerChallengeServerSystem))
            {
                return new Attribute[]{
                	new BurstCompileAttribute(),
                	new WorldSystemFilterAttribute(WorldSystemFilterFlags.ServerSimulation),
                	new CompilerGeneratedAttribute()
                };
            }
            if (systemType == typeof(global::TriggerDisasterServerSystem))
            {
                return new Attribute[]{
                	new BurstCompileAttribute(),
                	new WorldSystemFilterAttribute(WorldSystemFilterFlags.ServerSimulation),
                	new CompilerGeneratedAttribute()
                };
            }
            if (systemType == typeof(global::AddScoreServerSystem))
            {
                return new Attribute[]{
                	new BurstCompileAttribute(),
                	new WorldSystemFilterAttribute(WorldSystemFilterFlags.ServerSimulation),
                	new CompilerGeneratedAttribute()
                };
            }
            // No Burst on this entry. It updates in AfterPhysicsSystemGroup after
            // DetectPlayerSoulCollisions, which shares that group and the client filter, so within
            // each run of the group DetectPlayerSoulCollisions updates first.
            if (systemType == typeof(global::ChangeSoulGroupClientSystem))
            {
                return new Attribute[]{
                	new UpdateInGroupAttribute(typeof(AfterPhysicsSystemGroup)),
                	new UpdateAfterAttribute(typeof(global::DetectPlayerSoulCollisions)),
                	new WorldSystemFilterAttribute(WorldSystemFilterFlags.ClientSimulation),
                	new CompilerGeneratedAttribute()
                };
            }
            if (systemType == typeof(global::DepositSoulsClientSystem))
            {
                return new Attribute[]{
                	new BurstCompileAttribute(),
                	new WorldSystemFilterAttribute(WorldSystemFilterFlags.ClientSimulation),
                	new CompilerGeneratedAttribute()
                };
            }
            if (systemType == typeof(global::DestroySoulGroupsClientSystem))
            {
                return new Attribute[]{
                	new BurstCompileAttribute(),
                	new WorldSystemFilterAttribute(WorldSystemFilterFlags.ClientSimulation),
                	new CompilerGeneratedAttribute()
                };
            }
            // This is the system ChangeSoulGroupClientSystem orders itself after. Moving it out of
            // AfterPhysicsSystemGroup, or changing its world filter, would leave that UpdateAfter
            // with nothing in the same group to order against.
            if (systemType == typeof(global::DetectPlayerSoulCollisions))
            {
                return new Attribute[]{
                	new BurstCompileAttribute(),
                	new UpdateInGroupAttribute(typeof(AfterPhysicsSystemGroup)),
                	new WorldSystemFilterAttribute(WorldSystemFilterFlags.ClientSimulation),
                	new CompilerGeneratedAttribute()
                };
            }
            // Server-only in FixedStepSimulationSystemGroup, while MoveSouls below is client-only
            // in the same group type, so each world runs only one of the two.
            if (systemType == typeof(global::MoveSoulGroups))
            {
                return new Attribute[]{
                	new BurstCompileAttribute(),
                	new UpdateInGroupAttribute(typeof(FixedStepSimulationSystemGroup)),
                	new WorldSystemFilterAttribute(WorldSystemFilterFlags.ServerSimulation),
                	new CompilerGeneratedAttribute()
                };
            }
            // Client-only and fixed-step. RequireMatchingQueriesForUpdateAttribute lets it skip
            // its update whenever no entities match its queries.
            if (systemType == typeof(global::MoveSouls))
            {
                return new Attribute[]{
                	new BurstCompileAttribute(),
                	new RequireMatchingQueriesForUpdateAttribute(),
                	new UpdateInGroupAttribute(typeof(FixedStepSimulationSystemGroup)),
                	new WorldSystemFilterAttribute(WorldSystemFilterFlags.ClientSimulation),
                	new CompilerGeneratedAttribute()
                };
            }
            if (systemType == typeof(global::SpawnSoulsClientSystem))
            {
                return new Attribute[]{
                	new BurstCompileAttribute(),
                	new WorldSystemFilterAttribute(WorldSystemFilterFlags.ClientSimulation),
                	new CompilerGeneratedAttribute()
                };
            }
            if (systemType == typeof(global::SpawnVFXClientSystem))
            {
                return new Attribute[]{
                	new BurstCompileAttribute(),
                	new WorldSystemFilterAttribute(WorldSystemFilterFlags.ClientSimulation),
                	new CompilerGeneratedAttribute()
                };
            }
            // AddScoreClientSystem, PlayAnnouncementSystem and DestroyOldVFXClientSystem share
            // Burst, the client filter and default placement.
            if (systemType == typeof(global::AddScoreClientSystem))
            {
                return new Attribute[]{
                	new BurstCompileAttribute(),
                	new WorldSystemFilterAttribute(WorldSystemFilterFlags.ClientSimulation),
                	new CompilerGeneratedAttribute()
                };
            }
            if (systemType == typeof(global::PlayAnnouncementSystem))
            {
                return new Attribute[]{
                	new BurstCompileAttribute(),
                	new WorldSystemFilterAttribute(WorldSystemFilterFlags.ClientSimulation),
                	new CompilerGeneratedAttribute()
                };
            }
            if (systemType == typeof(global::DestroyOldVFXClientSystem))
            {
                return new Attribute[]{
                	new BurstCompileAttribute(),
                	new WorldSystemFilterAttribute(WorldSystemFilterFlags.ClientSimulation),
                	new CompilerGeneratedAttribute()
                };
            }
            // GoInGameClientSystem and GoInGameServerSystem below differ only in world filter.
            if (systemType == typeof(global::GoInGameClientSystem))
            {
                return new Attribute[]{
                	new BurstCompileAttribute(),
                	new WorldSystemFilterAttribute(WorldSystemFilterFlags.ClientSimulation),
                	new CompilerGeneratedAttribute()
                };
            }
            if (systemType == typeof(global::GoInGameServerSystem))
            {
                return new Attribute[]{
                	new BurstCompileAttribute(),
                	new WorldSystemFilterAttribute(WorldSystemFilterFlags.ServerSimulation),
                	new CompilerGeneratedAttribute()
                };
            }
            // This entry has no Burst attribute. It places SoulPhysicsSystemGroup inside
            // FixedStepSimulationSystemGroup in client worlds, so any system updating in it runs
            // only when it runs, at the fixed step.
            if (systemType == typeof(global::SoulPhysicsSystemGroup))
            {
                return new Attribute[]{
                	new WorldSystemFilterAttribute(WorldSystemFilterFlags.ClientSimulation),
                	new UpdateInGroupAttribute(typeof(FixedStepSimulationSystemGroup))
                };
            }
            // Updates in GhostComponentSerializerCollectionSystemGroup. CreateAfter that group and
            // CreateBefore DefaultVariantSystemGroup fix its construction order separately from
            // its update order. BakingVersionAttribute(true) is part of its set.
            if (systemType == typeof(global::Assembly_CSharp.Generated.GhostComponentSerializerRegistrationSystem))
            {
                return new Attribute[]{
                	new BurstCompileAttribute(),
                	new CompilerGeneratedAttribute(),
                	new UpdateInGroupAttribute(typeof(GhostComponentSerializerCollectionSystemGroup)),
                	new CreateAfterAttribute(typeof(GhostComponentSerializerCollectionSystemGroup)),
                	new CreateBeforeAttribute(typeof(DefaultVariantSystemGroup)),
                	new BakingVersionAttribute(true)
                };
            }
            // The three ClientPlayerInput command entries split sending, receiving and comparison
            // into CommandSendSystemGroup, CommandReceiveSystemGroup and
            // CompareCommandSystemGroup. None of them sets a world filter here.
            if (systemType == typeof(global::Assembly_CSharp_Generated.Assembly_CSharp_Generated_ClientPlayerInputClientPlayerInputInputBufferDataSendCommandSystem))
            {
                return new Attribute[]{
                	new CompilerGeneratedAttribute(),
                	new UpdateInGroupAttribute(typeof(CommandSendSystemGroup)),
                	new BurstCompileAttribute()
                };
            }
            if (systemType == typeof(global::Assembly_CSharp_Generated.Assembly_CSharp_Generated_ClientPlayerInputClientPlayerInputInputBufferDataReceiveCommandSystem))
            {
                return new Attribute[]{
                	new CompilerGeneratedAttribute(),
                	new UpdateInGroupAttribute(typeof(CommandReceiveSystemGroup)),
                	new BurstCompileAttribute()
                };
            }
            if (systemType == typeof(global::Assembly_CSharp_Generated.Assembly_CSharp_Generated_ClientPlayerInputClientPlayerInputInputBufferDataCompareCommandSystem))
            {
                return new Attribute[]{
                	new UpdateInGroupAttribute(typeof(CompareCommandSystemGroup)),
                	new BurstCompileAttribute(),
                	new CompilerGeneratedAttribute()
                };
            }
            // The same three-group split for ClientPlayerInputSettings. Each input type has its
            // own send, receive and compare trio because each trio is a distinct type.
            if (systemType == typeof(global::Assembly_CSharp_Generated.Assembly_CSharp_Generated_ClientPlayerInputSettingsClientPlayerInputSettingsInputBufferDataSendCommandSystem))
            {
                return new Attribute[]{
                	new CompilerGeneratedAttribute(),
                	new UpdateInGroupAttribute(typeof(CommandSendSystemGroup)),
                	new BurstCompileAttribute()
                };
            }
            if (systemType == typeof(global::Assembly_CSharp_Generated.Assembly_CSharp_Generated_ClientPlayerInputSettingsClientPlayerInputSettingsInputBufferDataReceiveCommandSystem))
            {
                return new Attribute[]{
                	new CompilerGeneratedAttribute(),
                	new UpdateInGroupAttribute(typeof(CommandReceiveSystemGroup)),
                	new BurstCompileAttribute()
                };
            }
            if (systemType == typeof(global::Assembly_CSharp_Generated.Assembly_CSharp_Generated_ClientPlayerInputSettingsClientPlayerInputSettingsInputBufferDataCompareCommandSystem))
            {
                return new Attribute[]{
                	new UpdateInGroupAttribute(typeof(CompareCommandSystemGroup)),
                	new BurstCompileAttribute(),
                	new CompilerGeneratedAttribute()
                };
            }
            // Each of the twelve request types from here on has an entry with the same attributes:
            // placed in RpcCommandRequestSystemGroup and created after RpcSystem, so RpcSystem
            // already exists when each of them is constructed.
            if (systemType == typeof(global::Assembly_CSharp_Generated.Assembly_CSharp_Generated_SpawnSoulsRequestRPCRpcCommandRequestSystem))
            {
                return new Attribute[]{
                	new CompilerGeneratedAttribute(),
                	new UpdateInGroupAttribute(typeof(RpcCommandRequestSystemGroup)),
                	new CreateAfterAttribute(typeof(RpcSystem)),
                	new BurstCompileAttribute()
                };
            }
            if (systemType == typeof(global::Assembly_CSharp_Generated.Assembly_CSharp_Generated_OrphanSoulsRequestRPCRpcCommandRequestSystem))
            {
                return new Attribute[]{
                	new CompilerGeneratedAttribute(),
                	new UpdateInGroupAttribute(typeof(RpcCommandRequestSystemGroup)),
                	new CreateAfterAttribute(typeof(RpcSystem)),
                	new BurstCompileAttribute()
                };
            }
            if (systemType == typeof(global::Assembly_CSharp_Generated.Assembly_CSharp_Generated_ApplyKnockbackToPlayerRequestRPCRpcCommandRequestSystem))
            {
                return new Attribute[]{
                	new CompilerGeneratedAttribute(),
                	new UpdateInGroupAttribute(typeof(RpcCommandRequestSystemGroup)),
                	new CreateAfterAttribute(typeof(RpcSystem)),
                	new BurstCompileAttribute()
                };
            }
            if (systemType == typeof(global::Assembly_CSharp_Generated.Assembly_CSharp_Generated_DepositSoulsRequestRPCRpcCommandRequestSystem))
            {
                return new Attribute[]{
                	new CompilerGeneratedAttribute(),
                	new UpdateInGroupAttribute(typeof(RpcCommandRequestSystemGroup)),
                	new CreateAfterAttribute(typeof(RpcSystem)),
                	new BurstCompileAttribute()
                };
            }
            if (systemType == typeof(global::Assembly_CSharp_Generated.Assembly_CSharp_Generated_DestroySoulGroupRequestRPCRpcCommandRequestSystem))
            {
                return new Attribute[]{
                	new CompilerGeneratedAttribute(),
                	new UpdateInGroupAttribute(typeof(RpcCommandRequestSystemGroup)),
                	new CreateAfterAttribute(typeof(RpcSystem)),
                	new BurstCompileAttribute()
                };
            }
            if (systemType == typeof(global::Assembly_CSharp_Generated.Assembly_CSharp_Generated_SpawnGhostProjectileCommandRequestRpcCommandRequestSystem))
            {
                return new Attribute[]{
                	new CompilerGeneratedAttribute(),
                	new UpdateInGroupAttribute(typeof(RpcCommandRequestSystemGroup)),
                	new CreateAfterAttribute(typeof(RpcSystem)),
                	new BurstCompileAttribute()
                };
            }
            if (systemType == typeof(global::Assembly_CSharp_Generated.Assembly_CSharp_Generated_SpawnVFXRequestRpcCommandRequestSystem))
            {
                return new Attribute[]{
                	new CompilerGeneratedAttribute(),
                	new UpdateInGroupAttribute(typeof(RpcCommandRequestSystemGroup)),
                	new CreateAfterAttribute(typeof(RpcSystem)),
                	new BurstCompileAttribute()
                };
            }
            if (systemType == typeof(global::Assembly_CSharp_Generated.Assembly_CSharp_Generated_StartChallengeRequestRPCRpcCommandRequestSystem))
            {
                return new Attribute[]{
                	new CompilerGeneratedAttribute(),
                	new UpdateInGroupAttribute(typeof(RpcCommandRequestSystemGroup)),
                	new CreateAfterAttribute(typeof(RpcSystem)),
                	new BurstCompileAttribute()
                };
            }
            if (systemType == typeof(global::Assembly_CSharp_Generated.Assembly_CSharp_Generated_StartDisasterRequestRPCRpcCommandRequestSystem))
            {
                return new Attribute[]{
                	new CompilerGeneratedAttribute(),
                	new UpdateInGroupAttribute(typeof(RpcCommandRequestSystemGroup)),
                	new CreateAfterAttribute(typeof(RpcSystem)),
                	new BurstCompileAttribute()
                };
            }
            if (systemType == typeof(global::Assembly_CSharp_Generated.Assembly_CSharp_Generated_ChangeSoulGroupRequestRPCRpcCommandRequestSystem))
            {
                return new Attribute[]{
                	new CompilerGeneratedAttribute(),
                	new UpdateInGroupAttribute(typeof(RpcCommandRequestSystemGroup)),
                	new CreateAfterAttribute(typeof(RpcSystem)),
                	new BurstCompileAttribute()
                };
            }
            if (systemType == typeof(global::Assembly_CSharp_Generated.Assembly_CSharp_Generated_AddScoreRequestRPCRpcCommandRequestSystem))
            {
                return new Attribute[]{
                	new CompilerGeneratedAttribute(),
                	new UpdateInGroupAttribute(typeof(RpcCommandRequestSystemGroup)),
                	new CreateAfterAttribute(typeof(RpcSystem)),
                	new BurstCompileAttribute()
                };
            }
            if (systemType == typeof(global::Assembly_CSharp_Generated.Assembly_CSharp_Generated_GoInGameRequestRPCRpcCommandRequestSystem))
            {
                return new Attribute[]{
                	new CompilerGeneratedAttribute(),
                	new UpdateInGroupAttribute(typeof(RpcCommandRequestSystemGroup)),
                	new CreateAfterAttribute(typeof(RpcSystem)),
                	new BurstCompileAttribute()
                };
            }
            // Matches only this exact closed generic, built for ClientPlayerInput with its event
            // helper. OrderFirst puts it at the start of CopyCommandBufferToInputSystemGroup, and
            // UpdateBefore orders it ahead of PredictedFixedStepSimulationSystemGroup.
            if (systemType == typeof(global::Unity.NetCode.ApplyCurrentInputBufferElementToInputDataSystem<global::ClientPlayerInput, global::Assembly_CSharp_Generated.Assembly_CSharp_Generated_ClientPlayerInputEventHelper>))
            {
                return new Attribute[]{
                	new BurstCompileAttribute(),
                	new UpdateInGroupAttribute(typeof(CopyCommandBufferToInputSystemGroup)){OrderFirst = true},
                	new UpdateBeforeAttribute(typeof(PredictedFixedStepSimulationSystemGroup)),
                	new CompilerGeneratedAttribute()
                };
            }
            // ClientSimulation | ThinClientSimulation is a flag union, so this system is created
            // in full client worlds and in thin client worlds, but not in server worlds.
            if (systemType == typeof(global::Unity.NetCode.CopyInputToCommandBufferSystem<global::ClientPlayerInput, global::Assembly_CSharp_Generated.Assembly_CSharp_Generated_ClientPlayerInputEventHelper>))
            {
                return new Attribute[]{
                	new BurstCompileAttribute(),
                	new UpdateInGroupAttribute(typeof(CopyInputToCommandBufferSystemGroup)),
                	new WorldSystemFilterAttribute(WorldSystemFilterFlags.ClientSimulation | WorldSystemFilterFlags.ThinClientSimulation),
                	new CompilerGeneratedAttribute()
                };
            }
            // Settings counterpart of the ClientPlayerInput entry above. A different type argument
            // makes it a separate Type, so it needs its own branch to match.
            if (systemType == typeof(global::Unity.NetCode.ApplyCurrentInputBufferElementToInputDataSystem<global::ClientPlayerInputSettings, global::Assembly_CSharp_Generated.Assembly_CSharp_Generated_ClientPlayerInputSettingsEventHelper>))
            {
                return new Attribute[]{
                	new BurstCompileAttribute(),
                	new UpdateInGroupAttribute(typeof(CopyCommandBufferToInputSystemGroup)){OrderFirst = true},
                	new UpdateBeforeAttribute(typeof(PredictedFixedStepSimulationSystemGroup)),
                	new CompilerGeneratedAttribute()
                };
            }
            // Same client and thin-client filter and group as the ClientPlayerInput copy system.
            // The two are distinct types with identical attributes.
            if (systemType == typeof(global::Unity.NetCode.CopyInputToCommandBufferSystem<global::ClientPlayerInputSettings, global::Assembly_CSharp_Generated.Assembly_CSharp_Generated_ClientPlayerInputSettingsEventHelper>))
            {
                return new Attribute[]{
                	new BurstCompileAttribute(),
                	new UpdateInGroupAttribute(typeof(CopyInputToCommandBufferSystemGroup)),
                	new WorldSystemFilterAttribute(WorldSystemFilterFlags.ClientSimulation | WorldSystemFilterFlags.ThinClientSimulation),
                	new CompilerGeneratedAttribute()
                };
            }
            // Reached for null and for any type without a branch. This is ArgumentException,
            // unlike the NotSupportedException in ConstructComponentFromBuffer, so a handler
            // catching one does not catch the other.
            throw new System.ArgumentException("FATAL: GetSystemAttributes asked to create an unknown Type.");
        }

        /// <summary>
        /// Builds a new instance of systemType by calling its parameterless constructor directly,
        /// checking each listed type in turn and returning the first match as object. Each call
        /// creates a separate instance, and nothing is cached. Only the types tested in this method
        /// can be built. A type that GetSystemAttributes describes but that has no branch here,
        /// such as HandleClientPlayerInput, reaches the exception just as an unknown type does, and
        /// so does null.
        /// </summary>
        public static object CreateSystem(Type systemType)
        {
            // Each branch tests a distinct type, so the order of these checks never changes the
            // result. It only sets how many comparisons a later type costs;
            // SoulPhysicsSystemGroup, checked last, needs the full chain.
            if (systemType == typeof(global::TriggerPlayerAbilities))
            {
                return new global::TriggerPlayerAbilities();
            }
            if (systemType == typeof(global::TriggerChallengeClientSystem))
            {
                return new global::TriggerChallengeClientSystem();
            }
            if (systemType == typeof(global::DetectMeteorCollision))
            {
                return new global::DetectMeteorCollision();
            }
            if (systemType == typeof(global::LavaFloodDisasterSystem))
            {
                return new global::LavaFloodDisasterSystem();
            }
            if (systemType == typeof(global::LightningStormDisasterSystem))
            {
                return new global::LightningStormDisasterSystem();
            }
            if (systemType == typeof(global::MeteorShowerDisasterSystem))
            {
                return new global::MeteorShowerDisasterSystem();
            }
            if (systemType == typeof(global::MoveMeteors))
            {
                return new global::MoveMeteors();
            }
            if (systemType == typeof(global::TornadoDisasterSystem))
            {
                return new global::TornadoDisasterSystem();
            }
            if (systemType == typeof(global::TriggerDisasterClientSystem))
            {
                return new global::TriggerDisasterClientSystem();
            }
            if (systemType == typeof(global::DetectPlayerGrounded))
            {
                return new global::DetectPlayerGrounded();
            }
            if (systemType == typeof(global::DetectSoulDeposit))
            {
                return new global::DetectSoulDeposit();
            }
            if (systemType == typeof(global::MovePlayerCamera))
            {
                return new global::MovePlayerCamera();
            }
            if (systemType == typeof(global::MovePlayerCollider))
            {
                return new global::MovePlayerCollider();
            }
            if (systemType == typeof(global::SetupPlayerClientSystem))
            {
                return new global::SetupPlayerClientSystem();
            }
            if (systemType == typeof(global::SpawnSoulWorldColliderClientSystem))
            {
                return new global::SpawnSoulWorldColliderClientSystem();
            }
            // The server systems that follow are grouped by position only. Lookup is by exact
            // type, so reordering these branches is harmless.
            if (systemType == typeof(global::DepositSoulsServerSystem))
            {
                return new global::DepositSoulsServerSystem();
            }
            if (systemType == typeof(global::DestroyEventsServerSystem))
            {
                return new global::DestroyEventsServerSystem();
            }
            if (systemType == typeof(global::DestroySoulGroupsServerSystem))
            {
                return new global::DestroySoulGroupsServerSystem();
            }
            if (systemType == typeof(global::InitialiseSoulGroupServerSystem))
            {
                return new global::InitialiseSoulGroupServerSystem();
            }
            if (systemType == typeof(global::OrphanSoulsServerSystem))
            {
                return new global::OrphanSoulsServerSystem();
            }
            if (systemType == typeof(global::PlayerKnockbackServerSystem))
            {
                return new global::PlayerKnockbackServerSystem();
            }
            if (systemType == typeof(global::SpawnGhostProjectileServerSystem))
            {
                return new global::SpawnGhostProjectileServerSystem();
            }
            if (systemType == typeof(global::SpawnSoulsOverTimeServerSystem))
            {
                return new global::SpawnSoulsOverTimeServerSystem();
            }
            if (systemType == typeof(global::SpawnSoulsServerSystem))
            {
                return new global::SpawnSoulsServerSystem();
            }
            if (systemType == typeof(global::SpawnVFXServerSystem))
            {
                return new global::SpawnVFXServerSystem();
            }
            if (systemType == typeof(global::TriggerChallengeServerSystem))
            {
                return new global::TriggerChallengeServerSystem();
            }
            if (systemType == typeof(global::TriggerDisasterServerSystem))
            {
                return new global::TriggerDisasterServerSystem();
            }
            // From here the client systems resume. ChangeSoulGroupClientSystem is built here,
            // while its ordering partner DetectPlayerSoulCollisions has its own branch a few
            // entries below.
            if (systemType == typeof(global::ChangeSoulGroupClientSystem))
            {
                return new global::ChangeSoulGroupClientSystem();
            }
            if (systemType == typeof(global::DepositSoulsClientSystem))
            {
                return new global::DepositSoulsClientSystem();
            }
            if (systemType == typeof(global::DestroySoulGroupsClientSystem))
            {
                return new global::DestroySoulGroupsClientSystem();
            }
            if (systemType == typeof(global::DetectPlayerSoulCollisions))
            {
                return new global::DetectPlayerSoulCollisions();
            }
            if (systemType == typeof(global::MoveSouls))
            {
                return new global::MoveSouls();
            }
            if (systemType == typeof(global::SpawnSoulsClientSystem))
            {
                return new global::SpawnSoulsClientSystem();
            }
            if (systemType == typeof(global::SpawnVFXClientSystem))
            {
                return new global::SpawnVFXClientSystem();
            }
            if (systemType == typeof(global::AddScoreClientSystem))
            {
                return new global::AddScoreClientSystem();
            }
            if (systemType == typeof(global::PlayAnnouncementSystem))
            {
                return new global::PlayAnnouncementSystem();
            }
            if (systemType == typeof(global::DestroyOldVFXClientSystem))
            {
                return new global::DestroyOldVFXClientSystem();
            }
            if (systemType == typeof(global::GoInGameServerSystem))
            {
                return new global::GoInGameServerSystem();
            }
            // GetSystemAttributes places this group inside FixedStepSimulationSystemGroup for
            // client worlds, and this branch is how it gets constructed.
            if (systemType == typeof(global::SoulPhysicsSystemGroup))
            {
                return new global::SoulPhysicsSystemGroup();
            }
            // The message mentions ComponentSystemBase subclasses, but the checks above match only
            // the listed types. Any other subclass still reaches this throw.
            throw new System.ArgumentException("FATAL: CreateSystem asked to create an unknown type. Only subclasses of ComponentSystemBase can be constructed.");
        }
    }

}
