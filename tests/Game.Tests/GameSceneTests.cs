/*
 * Each fact makes or reuses the game-tests save, loads it through TestWorld and advances the game
 * in Host frames, then checks world state, files on disk or the UI. Chunk streaming runs on a
 * background thread, so facts that look at files or pause the host first wait until
 * IsBackgroundThreadWorking is false. A pause followed by LoadGame(false) reopens the same save,
 * which is how edits are shown to have been written.
 */
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>
/// The game scene as the start builds it: a new world boots, streams, ticks, saves and loads.
/// </summary>
public class GameSceneTests
{
    /// <summary>
    /// With newSave false, the existing save is loaded again instead of a new one.
    /// </summary>
    static World LoadGame(bool newSave = true)
    {
        if (newSave)
        {
            TestWorld.NewSave("game-tests");
        }
        return TestWorld.Load();
    }

    static void WaitForStreaming(World world)
    {
        // Polls every 10 ms until streaming is done, so chunk files and loaded chunks are complete
        // before they are checked.
        while (world.IsBackgroundThreadWorking)
        {
            Thread.Sleep(10);
        }
    }

    [Fact]
    public void NewWorldLoadsWithMeshesAndThePlayerOnTheGround()
    {
        World world = LoadGame();
        Host.Run(150);

        Assert.True(world.isLoaded);
        Assert.Equal(1f, GameSceneController.instance.progressBar.value);
        Assert.False(GameSceneController.instance.uiProgress.activeSelf);
        // More than 16 mesh filters must hold triangles, so chunk meshes were built.
        Assert.True(Object.FindObjectsOfType<MeshFilter>().Count(m => m.mesh.triangles.Length > 0) > 16);
        Assert.True(world.player.isGrounded);
        // Samples the block 0.05 below the feet in world block coordinates and requires it to
        // collide with entities; the message carries the seed to reproduce a failure.
        Vector3i ground = (Vector3i)(world.player.pos - new Vector3(0f, 0.05f, 0f)) + world.centerAxis;
        BlockType below = world.map.GetBlockType(ground.x, ground.y, ground.z);
        Assert.True(Block.blocks[(int)below].blockProperty.isCollideWithEntity, below + " under the player at " + world.player.pos + " seed " + GlobalData.seed);
        Assert.True(world.player.pos.y > 60f);
    }

    [Fact]
    public void WalkingPastTheCentreStreamsChunksAndSavesThoseLeftBehind()
    {
        World world = LoadGame();
        int oldMinX = world.map.chunkRectMinX;

        // 48 units are three 16-block chunks on x; the loop stops on the first shift of the loaded
        // rectangle or after 200 frames.
        world.player.Transport(world.player.pos + new Vector3(48f, 0f, 0f));
        for (int frame = 0; frame < 200 && world.map.chunkRectMinX == oldMinX; frame++)
        {
            Host.Step();
        }
        WaitForStreaming(world);

        Assert.True(world.map.chunkRectMinX >= oldMinX + 3);
        Assert.True(world.map.IsChunkExist(world.map.chunkRectMaxX - 1, world.map.chunkRectMinZ));
        // The column that was the minimum before the move must have been written as c.<x>.<z>.dat.
        Assert.True(File.Exists(Path.Combine(SaveHelper.chunkPath, "c." + oldMinX + "." + world.map.chunkRectMinZ + ".dat")));
    }

    [Fact]
    public void APlantDugNearAChunkBorderIsStillGoneAfterThePhonesPauseAndARestart()
    {
        World world = LoadGame();
        Vector3i at = (Vector3i)world.player.pos + world.centerAxis;
        // In the first half of its chunk along x or z: the -x or -z neighbour's Populate put it there.
        Vector3i plant = Enumerable.Range(-12, 25).SelectMany(dx => Enumerable.Range(-12, 25).Select(dz => new Vector3i(at.x + dx, world.map.GetHeight(at.x + dx, at.z + dz), at.z + dz)))
            .First(p => ((p.x & 15) < 8 || (p.z & 15) < 8) && world.map.GetBlockType(p.x, p.y, p.z) == BlockType.Grass);
        // StandBefore places the player 0.3 in front of the plant and returns the screen point; a
        // half-second touch there removes the plant at once.
        Vector3 point = TestWorld.StandBefore(world, plant, 0.3f);
        Program.Touch(point, point, 0.5f);
        Assert.Equal(BlockType.Air, world.map.GetBlockType(plant.x, plant.y, plant.z));
        WaitForStreaming(world);
        // Waiting for streaming before the pause makes sure the changed chunk is saved with it.
        Host.Pause(true);

        world = LoadGame(false);

        Assert.Equal(BlockType.Air, world.map.GetBlockType(plant.x, plant.y, plant.z));
    }

    [Fact]
    public void WaterPouredOnAFlatFloorSpreadsTickByTickAndSettles()
    {
        World world = LoadGame();
        // A 17 by 17 stone floor at y 99 with air at y 100, 20 blocks off the world centre on x
        // and z.
        int x = world.centerAxis.x + 20, z = world.centerAxis.z + 20, y = 100;
        for (int dx = -8; dx <= 8; dx++)
        {
            for (int dz = -8; dz <= 8; dz++)
            {
                world.map.SetBlockType(x + dx, y - 1, z + dz, BlockType.Stone);
                world.map.SetBlockType(x + dx, y, z + dz, BlockType.Air);
            }
        }
        world.map.SetBlockType(x, y, z, BlockType.WaterStill);
        // OnBlockAdd is called by hand after SetBlockType so the water's own add handling starts
        // the flow.
        Block.blocks[(int)BlockType.WaterStill].OnBlockAdd(world, x, y, z);
        System.Func<int> wetCells = () => Enumerable.Range(-8, 17).SelectMany(dx => Enumerable.Range(-8, 17).Select(dz => world.map.GetBlockType(x + dx, y, z + dz))).Count(t => t != BlockType.Air);

        int[] counts = new int[8];
        // Counts non-air cells on the floor layer every 30 frames: the count must grow over the
        // first ticks, be unchanged across the last two, and never reach eight blocks out.
        for (int tick = 0; tick < counts.Length; tick++)
        {
            Host.Run(30);
            counts[tick] = wetCells();
        }

        Assert.Equal(BlockType.WaterFlow, world.map.GetBlockType(x + 1, y, z));
        Assert.True(counts[0] < counts[2] && counts[2] < counts[4]);
        Assert.Equal(counts[6], counts[7]);
        Assert.Equal(BlockType.Air, world.map.GetBlockType(x + 8, y, z));

        // A flow fed only from the side by settled water does not dry up.
        world.map.SetBlockType(x - 8, y, z - 8, BlockType.Water);
        world.map.SetBlockType(x - 7, y, z - 8, BlockType.WaterFlow);
        // The fed flow block gets metadata 3.
        world.map.SetBlockMetaData(x - 7, y, z - 8, 3);
        Host.Run(150);
        Assert.Equal(BlockType.WaterFlow, world.map.GetBlockType(x - 7, y, z - 8));
    }

    [Fact]
    public void ClockAdvancesOnceASecond()
    {
        World world = LoadGame();
        int ticks = world.timeTicks;

        Host.Run(60);

        // Sixty frames yield exactly two ticks, one per 30 frames.
        Assert.Equal(ticks + 2, world.timeTicks);
    }
}
