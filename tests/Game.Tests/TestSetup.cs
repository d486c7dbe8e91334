using System.IO;
using UnityEngine;
using Xunit;

// The game keeps its state in statics and singletons, as Unity games do, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class TestWorld
{
    /// <summary>
    /// A fresh start: the engine reset, a new save folder named after the tests, and the game scene
    /// registered.
    /// </summary>
    public static void NewSave(string name)
    {
        Host.Reset();
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), name + "-" + Path.GetRandomFileName());
        Host.RegisterScene("game", Scenes.BuildGame);
    }

    /// <summary>
    /// Loads the game scene and steps it until the world is loaded. World.Awake draws a new world's
    /// seed from the clock and World.Init reads it on the first frame, as it would a saved world's:
    /// the tests set it in between, so every new world is the same terrain.
    /// </summary>
    public static World Load()
    {
        Application.LoadLevel("game");
        GlobalData.seed = 20261213;
        Random.seed = 1;
        for (int frame = 0; frame < 300 && (World.instance == null || !World.instance.isLoaded); frame++)
        {
            Host.Step();
        }
        return World.instance;
    }

    /// <summary>
    /// Clears a walk of air on stone in front of (−z of) the block, stands the player there facing it
    /// and returns the screen point of the block at the height above its floor.
    /// </summary>
    public static Vector3 StandBefore(World world, Vector3i block, float height)
    {
        for (int x = -1; x <= 1; x++)
            for (int z = -4; z < 0; z++)
                for (int y = -1; y < 3; y++)
                    world.map.SetBlockType(block.x + x, block.y + y, block.z + z, y < 0 ? BlockType.Stone : BlockType.Air);
        world.player.Transport(new Vector3(block.x + 0.5f, block.y, block.z - 2.5f) - (Vector3)world.centerAxis);
        Host.Step();
        return Camera.main.WorldToScreenPoint(new Vector3(block.x + 0.5f, block.y + height, block.z + 0.5f) - (Vector3)world.centerAxis);
    }

    /// <summary>
    /// A flat dirt floor (top at y 80, scene x and z -6..6, air above to y 110) with the player on it
    /// at scene (0.5, 80, 0.5).
    /// </summary>
    public static void StandOnFloor(World world)
    {
        for (int x = -6; x <= 6; x++)
            for (int z = -6; z <= 6; z++)
                for (int y = 70; y < 110; y++)
                    world.map.SetBlockType(x + world.centerAxis.x, y, z + world.centerAxis.z, y < 80 ? BlockType.Dirt : BlockType.Air);
        world.player.Transport(new Vector3(0.5f, 80f, 0.5f));
    }
}
