using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Animals and monsters in the game scene as the start builds it: spawning, behaviour trees,
/// fights, loot, projectiles and paths.
/// </summary>
public class CreatureTests
{
    static World Load()
    {
        Host.Reset();
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "creature-tests-" + Path.GetRandomFileName());
        Host.RegisterScene("game", Scenes.BuildGame);
        Application.LoadLevel("game");
        for (int frame = 0; frame < 300 && (World.instance == null || !World.instance.isLoaded); frame++)
        {
            Host.Step();
        }
        Host.Run(30);
        return World.instance;
    }

    static List<EntityLiving> Living(EntityLivingType type)
    {
        return AnimalCreator.instance.usingEntityTable.SelectMany(list => list).Where(e => e.livingType == type).ToList();
    }

    /// <summary>
    /// A stone floor under the feet at a scene position (world block coordinates returned), with air above.
    /// </summary>
    static Vector3i Flatten(World world, Vector3 at, int r)
    {
        Vector3i feet = (Vector3i)at + world.centerAxis;
        for (int x = -r; x <= r; x++)
            for (int z = -r; z <= r; z++)
                for (int y = -1; y < 4; y++)
                    world.map.SetBlockType(feet.x + x, feet.y + y, feet.z + z, y < 0 ? BlockType.Stone : BlockType.Air);
        return feet;
    }

    static EntityLiving Spawn(AnimalType type, Vector3 pos)
    {
        EntityLiving living = AnimalCreator.instance.Create(new AnimalCreateRequest(type, pos, Quaternion.identity, 10f, -1));
        Host.Step();
        return living;
    }

    [Fact]
    public void AnimalsAppearWithTheirChunksAndWanderOrIdle()
    {
        World world = Load();
        List<EntityLiving> animals = Living(EntityLivingType.Animal);
        Vector3[] before = animals.Select(a => a.pos).ToArray();
        Host.Run(90);

        Assert.InRange(animals.Count, 10, AnimalCreator.instance.GetMaxAnimalCount());
        Assert.All(animals, a => Assert.Contains(a.bevInputData.curState, new[] { "Wander", "Idle" }));
        Assert.Contains(animals, a => (a.pos - before[animals.IndexOf(a)]).magnitude > 1f);
    }

    [Fact]
    public void MonstersSpawnAtNightUpToTheirCaps()
    {
        World world = Load();
        world.timeTicks = 900;
        DayNightCycleController.instance.SetTime(900);
        Host.Run(900);

        var byType = Living(EntityLivingType.Monster).GroupBy(m => m.animalType).ToList();
        Assert.NotEmpty(byType);
        Assert.All(byType, g => Assert.InRange(g.Count(), 1, AnimalCreator.instance.GetMaxCount(g.Key)));
        Assert.Contains(byType, g => g.Count() == AnimalCreator.instance.GetMaxCount(g.Key));
    }

    [Fact]
    public void ByDayACalmMummyFleesTheSunAndVanishesAtTheMapEdge()
    {
        World world = Load();
        Vector3 at = new Vector3(world.map.chunkRectMaxBlockX - world.centerAxis.x - 18.5f, world.player.pos.y, world.player.pos.z);
        Flatten(world, at, 4);
        EntityLiving mummy = Spawn(AnimalType.mummy, at);
        Host.Run(5);

        Assert.Equal("Escape", mummy.bevInputData.curState);
        Assert.True(mummy.velocity.x > 0f);
        Host.Run(60);
        Assert.DoesNotContain(mummy, AnimalCreator.instance.usingEntityTable[(int)AnimalType.mummy]);
        Assert.False(mummy.gameObject.activeSelf);
    }

    [Fact]
    public void AnAngeredMonsterChasesAndHitsThePlayerByDayItsFirstBlowInRage()
    {
        World world = Load();
        Flatten(world, world.player.pos, 10);
        EntityLiving snowman = Spawn(AnimalType.snowman, world.player.pos + new Vector3(8f, 0f, 0f));
        snowman.hatred = 1;
        snowman.rage = snowman.maxRage;
        var states = new HashSet<string>();
        float afterRage = 0f;
        for (int frame = 0; frame < 150; frame++)
        {
            Host.Step();
            states.Add(snowman.bevInputData.curState);
            afterRage = afterRage == 0f && snowman.bevInputData.curState == "CoolDown" ? world.player.health : afterRage;
        }

        Assert.Equal(new[] { "MoveToTarget", "Attack", "CoolDown" }, states.Intersect(new[] { "MoveToTarget", "Attack", "CoolDown", "Escape" }).ToArray());
        Assert.Equal(world.player.maxHealth - 2f * snowman.damage, afterRage);
        Assert.Equal(0f, snowman.rage);
        Assert.True(world.player.health < afterRage);
    }

    [Fact]
    public void AHitAnimalPanicsThenEscapesFromThePlayer()
    {
        World world = Load();
        Flatten(world, world.player.pos, 12);
        EntityLiving pig = Spawn(AnimalType.pig, world.player.pos + new Vector3(-2f, 0f, 0f));
        pig.OnDamage(DamageType.Entity, 1f);
        Host.Run(3);
        Assert.Equal("Panic", pig.bevInputData.curState);
        Assert.True(pig.velocity.x < -pig.moveSpeed);

        Host.Run(70);
        Assert.Equal("Escape", pig.bevInputData.curState);
        Host.Run(200);
        Assert.Equal(0, pig.hatred);
        Assert.Contains(pig.bevInputData.curState, new[] { "Wander", "Idle" });
        Assert.True(pig.pos.x < world.player.pos.x - 6f);
    }

    [Fact]
    public void FireAndIceBlowsSetDebuffsAndAKilledAnimalDropsLootAndExperience()
    {
        World world = Load();
        Flatten(world, world.player.pos, 4);
        EntityLiving pig = Spawn(AnimalType.pig, world.player.pos + new Vector3(2f, 0f, 0f));
        pig.OnDamage(DamageType.Entity | DamageType.Burning, 1f, 2);
        Assert.Equal(BuffType.Burning, pig.buffController.GetBuff());
        Host.Run(31);
        Assert.Equal(10f - 1f - 3f, pig.health);
        pig.OnDamage(DamageType.Entity | DamageType.Frozen, 1f, 1);
        Assert.Equal(BuffType.Frozen, pig.buffController.GetBuff());
        Host.Run(100);
        Assert.Equal(BuffType.None, pig.buffController.GetBuff());

        int experience = world.player.skillManager.ExpValue;
        pig.OnDamage(DamageType.Entity, 20f);
        Host.Step();
        Assert.Equal("Die", pig.bevInputData.curState);
        Assert.Equal(experience + pig.experience, world.player.skillManager.ExpValue);
        world.player.Transport(pig.pos);
        Host.Run(65);
        Assert.Equal(1, world.itemPackage.GetItemCount(274));
        Assert.False(pig.gameObject.activeSelf);
        Assert.Contains(Object.FindObjectsOfType<TargetFollow>(), e => e.name.StartsWith("Smoke"));
    }

    [Fact]
    public void WandMagicHurtsAnAnimalAndASavedProjectileIsMadeAgainFromItsChunk()
    {
        World world = Load();
        Flatten(world, world.player.pos, 8);
        EntityLiving pig = Spawn(AnimalType.pig, world.player.pos + new Vector3(0f, 0f, 6f));
        pig.StopAllAction(true);
        Vector3 from = world.player.pos + Vector3.up;
        Quaternion aim = Quaternion.LookRotation(pig.pos + new Vector3(0f, 0.5f, 0f) - from);
        EntityProjectile magic = ProjectileFactory.instance.Create(ProjectileType.WandMagic, from, aim, aim, 20f, 4f, Entity.CollideLayer.Animal, world.player.pos, 0);
        Host.Run(15);
        Assert.Equal(6f, pig.health);
        Assert.False(magic.gameObject.activeSelf);

        magic = ProjectileFactory.instance.Create(ProjectileType.WandMagic, from, Quaternion.LookRotation(Vector3.up), Quaternion.LookRotation(Vector3.up), 20f, 7f, Entity.CollideLayer.Animal, world.player.pos, 3);
        Vector3i block = (Vector3i)from + world.centerAxis;
        Chunk chunk = world.map.GetChunk(block.x >> 4, block.z >> 4);
        Assert.Contains(magic, chunk.entityList);
        ChunkProvider.instance.SaveChunk(chunk, true);
        magic.damage = 0f;
        ChunkProvider.instance.LoadChunk(chunk);
        Host.Run(2);

        EntityMagic again = Object.FindObjectsOfType<EntityMagic>().Single(m => m.gameObject.activeSelf);
        Assert.Equal(new object[] { 7f, 20f, Entity.CollideLayer.Animal, 3 }, new object[] { again.damage, again.moveSpeed, again.targetCollideLayer, again.buffLevel });
        Assert.InRange((again.pos - from).magnitude, 0f, 2f);
        Assert.Contains(again, chunk.entityList);
    }

    [Fact]
    public void ATapRayReachesAnAnimalInFrontOfTheCamera()
    {
        World world = Load();
        Flatten(world, world.player.pos, 6);
        EntityLiving cow = Spawn(AnimalType.cow, world.player.pos + new Vector3(3f, 0f, 0f));
        Vector3 eye = Camera.mainCamera.transform.position;
        PhysicsHelper.RayHitInfo hit;

        Assert.True(PhysicsHelper.RayCast(new Ray(eye, cow.aabb.center - eye), out hit, 8f, 4f, false, true));
        Assert.Same(cow, hit.blockEntityUnion.entity);
    }

    [Fact]
    public void PathFinderReturnsTheGoalAtTheEndOfAWalkableChainAroundAWall()
    {
        World world = Load();
        Vector3i start = Flatten(world, world.player.pos, 8);
        for (int z = -6; z <= 6; z++)
            for (int y = 0; y < 3 && z != 4; y++)
                world.map.SetBlockType(start.x + 3, start.y + y, start.z + z, BlockType.Stone);
        PathFinder finder = new PathFinder();
        finder.testStartPoint = start;

        PathPoint point = finder.CreateEntityPathTo(null, start.x + 6, start.y, start.z, 30f);
        Assert.Equal(new PathPoint(start.x + 6, start.y, start.z), point);
        var chain = new List<PathPoint>();
        for (; point != null; point = point.parent)
            chain.Add(point);
        Assert.Equal(new PathPoint(start.x, start.y, start.z), chain.Last());
        Assert.Contains(new PathPoint(start.x + 3, start.y, start.z + 4), chain);
        for (int i = 1; i < chain.Count; i++)
            Assert.Equal(1, System.Math.Abs(chain[i].xCoord - chain[i - 1].xCoord) + System.Math.Abs(chain[i].zCoord - chain[i - 1].zCoord));
    }
}
