using UnityEngine;
using Xunit;

// The game keeps its state in statics and singletons, as Unity games do, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class TestWorld
{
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
}
