// Starts the worlds through the example's own start-up, runs ticks, and finds entities in them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Unity.Collections;
using Unity.Entities;
using Unity.NetCode;

/// <summary>
/// The server and client worlds live in static bootstrap state shared by all tests.
/// </summary>
static class Worlds
{
    public static World Server => ClientServerBootstrap.ServerWorld;
    /// <summary>
    /// A fresh array on every access.
    /// </summary>
    public static World[] Clients => ClientServerBootstrap.ClientWorlds.ToArray();

    public static void Start(int ticks, PlayerAbility[] lobbyChoices = null)
    {
        Program.Start(lobbyChoices ?? Program.LobbyChoices);
        Run(ticks);
    }

    public static void Run(int ticks)
    {
        for (int i = 0; i < ticks; i++)
            ClientServerBootstrap.Tick();
    }

    // Runs the ticks with Debug.Log and Debug.LogError caught: (log, error log).
    public static (string, string) Logged(int ticks)
    {
        // Kept so the console can be put back even if a tick throws; otherwise later output would
        // go to these writers.
        var (outWas, errorWas, log, errors) = (Console.Out, Console.Error, new StringWriter(), new StringWriter());
        Console.SetOut(log);
        Console.SetError(errors);
        try { Run(ticks); }
        finally { Console.SetOut(outWas); Console.SetError(errorWas); }
        return (log.ToString(), errors.ToString());
    }

    // The world's entities that have all these components (prefabs left out).
    public static List<Entity> With(World world, params ComponentType[] types)
    {
        var entities = new List<Entity>();
        // Temp allocation needs no Dispose; the query leaves prefabs out by default.
        foreach (var entity in world.EntityManager.CreateEntityQuery(types).ToEntityArray(Allocator.Temp))
            entities.Add(entity);
        return entities;
    }

    /// <summary>
    /// Throws if the entity lacks T.
    /// </summary>
    public static T Get<T>(World world, Entity entity) => world.EntityManager.GetComponentData<T>(entity);

    // The world's entity with T whose GhostOwner is that network id.
    public static Entity Owned<T>(World world, int networkId) =>
        With(world, typeof(T), typeof(GhostOwner)).Single(e => Get<GhostOwner>(world, e).NetworkId == networkId);

    // An RPC sent from that world, as the system that would send it (GAPS B, or the input a job gets) does.
    public static void Send<T>(World world, T rpc) where T : struct, IRpcCommand
    {
        var entity = world.EntityManager.CreateEntity();
        world.EntityManager.AddComponentData(entity, rpc);
        // With no target connection, the server sends the RPC to every client and a client sends
        // it to the server.
        world.EntityManager.AddComponentData(entity, new SendRpcCommandRequest());
    }
}
