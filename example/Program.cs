// Starts the game as Unity would host it: a server and two clients in one process, playing ten seconds by themselves.
using System;
using Unity.Collections;
using Unity.Entities;
using Unity.NetCode;
using Unity.Transforms;
using UnityEngine;

public static class Program
{
    // Each client's choice in the lobby, in the order the clients connect.
    public static readonly PlayerAbility[] LobbyChoices = { PlayerAbility.SixShooter, PlayerAbility.PoisonVial };

    // The keys a player presses: at which tick (60 a second), which key, down or up.
    static readonly (int Tick, KeyCode Key, bool Down)[] s_Keys =
    {
        (60, KeyCode.W, true), (90, KeyCode.Space, true), (91, KeyCode.Space, false), (180, KeyCode.W, false),
        (240, KeyCode.Mouse0, true), (241, KeyCode.Mouse0, false), (300, KeyCode.Mouse1, true), (301, KeyCode.Mouse1, false),
    };

    // The server and a client per lobby choice, the scene loaded into each, each client given its choice and connected.
    public static void Start(PlayerAbility[] lobbyChoices)
    {
        Scene.Load(ClientServerBootstrap.CreateServerWorld("Server"));
        for (int i = 0; i < lobbyChoices.Length; i++)
        {
            var client = ClientServerBootstrap.CreateClientWorld($"Client {i + 1}");
            Scene.Load(client);
            var em = client.EntityManager;
            em.AddComponentData(em.CreateEntity(), new PlayerDataFromLobby { PlayerAbility = lobbyChoices[i] });
            ClientServerBootstrap.Connect(client);
        }
    }

    public static void Main()
    {
        Start(LobbyChoices);
        for (int tick = 1; tick <= 600; tick++)
        {
            foreach (var (at, key, down) in s_Keys)
            {
                if (at != tick)
                    continue;
                Input.SetKey(key, down);
                Console.WriteLine($"[{tick / 60f:0.00}s] {key} {(down ? "down" : "up")}");
            }
            ClientServerBootstrap.Tick();
            Input.NextFrame();
        }
        foreach (var client in ClientServerBootstrap.ClientWorlds)
        {
            var em = client.EntityManager;
            Console.WriteLine($"{client.Name}:");
            foreach (var player in em.CreateEntityQuery(typeof(PlayerData), typeof(LocalTransform)).ToEntityArray(Allocator.Temp))
            {
                var data = em.GetComponentData<PlayerData>(player);
                var c = data.MyColour;
                Console.WriteLine($"  player {data.PlayerNumber} ({data.MyAbility}), colour ({c.x}, {c.y}, {c.z}, {c.w}), at {Format(em, player)}");
            }
            foreach (var group in em.CreateEntityQuery(typeof(SoulGroupTag), typeof(LocalTransform)).ToEntityArray(Allocator.Temp))
                Console.WriteLine($"  soul group at {Format(em, group)}: {em.GetBuffer<SoulBufferElement>(group).Length} souls");
        }
    }

    static string Format(EntityManager em, Entity entity)
    {
        var p = em.GetComponentData<LocalTransform>(entity).Position;
        return $"({p.x:0.0}, {p.y:0.0}, {p.z:0.0})";
    }
}
