/*
 * Each fact builds a fresh save through Load, then drives the game only by frames, screen touches
 * and hotbar clicks, and reads the results back from AnimalCreator, World and the player's skill
 * manager. Flatten carves a stone floor with air above, so creatures and arrows meet known
 * terrain. Spawn creates a creature and steps once so it exists in the scene before use, and
 * Select and Tap act on the hotbar and on the screen. Facts that check saving pause the host and
 * reload the same save, so what they compare must survive that round trip.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Animals and monsters in the game scene as the start builds it: spawning, behaviour trees,
/// fights, loot, projectiles and paths.
/// </summary>
public class CreatureTests
{
    /// <summary>
    /// Creates a new save, loads it and runs 30 frames so the world settles before a fact reads it;
    /// every fact calls it first, so no creature carries over from another fact.
    /// </summary>
    static World Load()
    {
        TestWorld.NewSave("creature-tests");
        TestWorld.Load();
        Host.Run(30);
        return World.instance;
    }

    /// <summary>
    /// Flattens the per-type lists of live entities into one list filtered by kind; the result is a
    /// snapshot, so creatures made later are not in it.
    /// </summary>
    static List<EntityLiving> Living(EntityLivingType type)
    {
        return AnimalCreator.instance.usingEntityTable.SelectMany(list => list).Where(e => e.livingType == type).ToList();
    }

    /// <summary>
    /// A stone floor under the feet at a scene position (world block coordinates returned), with air above.
    /// </summary>
    static Vector3i Flatten(World world, Vector3 at, int r)
    {
        // Adds centerAxis to turn the scene position into world block coordinates, then fills a
        // (2r+1)-wide square, 9 by 9 for r = 4, with stone at y − 1 and air from the feet up to
        // three blocks above.
        Vector3i feet = (Vector3i)at + world.centerAxis;
        for (int x = -r; x <= r; x++)
            for (int z = -r; z <= r; z++)
                for (int y = -1; y < 4; y++)
                    world.map.SetBlockType(feet.x + x, feet.y + y, feet.z + z, y < 0 ? BlockType.Stone : BlockType.Air);
        return feet;
    }

    static EntityLiving Spawn(AnimalType type, Vector3 pos)
    {
        // The step after creation lets the creature run its first frame before the caller changes
        // its state.
        EntityLiving living = AnimalCreator.instance.Create(new AnimalCreateRequest(type, pos, Quaternion.identity, 10f, -1));
        Host.Step();
        return living;
    }

    /// <summary>
    /// A finger put down and lifted where the creature's middle shows on the screen (a hold for
    /// the given seconds).
    /// </summary>
    static void Tap(EntityLiving living, float seconds = 0f)
    {
        // Projects the centre of the bounding box through the main camera, and the touch goes down
        // and up at that same screen point.
        Vector3 at = Camera.main.WorldToScreenPoint(living.aabb.center);
        Program.Touch(at, at, seconds);
    }

    static void Select(int slot)
    {
        // Clicks the hotbar slot's button by its scene path, then runs 10 frames so the selection
        // takes effect before the next touch.
        UICamera.Click(GameObject.Find("/UIPlaying/ShortPackage/item" + slot + "/imgBt"));
        Host.Run(10);
    }

    /// <summary>
    /// Looks down a little, then holds the screen's centre to draw the bow and lets go.
    /// </summary>
    static void ShootDown()
    {
        // The first touch drags from (600, 300) up to (600, 220) over half a second to tilt the
        // view; the second holds (400, 240) still for 1.5 seconds, the point the arrow facts also
        // use for straight shots.
        Program.Touch(new Vector2(600f, 300f), new Vector2(600f, 220f), 0.5f);
        Program.Touch(new Vector2(400f, 240f), new Vector2(400f, 240f), 1.5f);
    }

    static List<EntityProjectile> Active(ProjectileType type)
    {
        // Only active projectiles of the type count, so inactive pooled ones are ignored.
        return Object.FindObjectsOfType<EntityProjectile>().Where(p => p.gameObject.activeSelf && p.projectileType == type).ToList();
    }

    static string Error()
    {
        return GameSceneController.instance.uiMessage.bigErrorMessageEntry.description.text;
    }

    [Fact]
    public void AnimalsAppearWithTheirChunksAndWanderOrIdle()
    {
        World world = Load();
        // before is built in the same order as animals, so each creature's later position can be
        // paired with its earlier one by index.
        List<EntityLiving> animals = Living(EntityLivingType.Animal);
        Vector3[] before = animals.Select(a => a.pos).ToArray();
        Host.Run(90);

        // At least 10 animals after streaming, and never more than the creator's total cap.
        Assert.InRange(animals.Count, 10, AnimalCreator.instance.GetMaxAnimalCount());
        Assert.All(animals, a => Assert.Contains(a.bevInputData.curState, new[] { "Wander", "Idle" }));
        Assert.Contains(animals, a => (a.pos - before[animals.IndexOf(a)]).magnitude > 1f);
    }

    [Fact]
    public void MonstersSpawnAtNightUpToTheirCaps()
    {
        World world = Load();
        // The world's tick counter and the day-night controller are both set to tick 900 so they
        // agree; the 900 frames that follow give the spawner time to fill its caps.
        world.timeTicks = 900;
        DayNightCycleController.instance.SetTime(900);
        Host.Run(900);

        var byType = Living(EntityLivingType.Monster).GroupBy(m => m.animalType).ToList();
        Assert.NotEmpty(byType);
        // Every monster type present has between one and its own cap, and at least one type sits
        // exactly at its cap, which shows the cap is what ends spawning.
        Assert.All(byType, g => Assert.InRange(g.Count(), 1, AnimalCreator.instance.GetMaxCount(g.Key)));
        Assert.Contains(byType, g => g.Count() == AnimalCreator.instance.GetMaxCount(g.Key));
    }

    [Fact]
    public void ByDayACalmMummyFleesTheSunAndVanishesAtTheMapEdge()
    {
        World world = Load();
        // The spawn point is 18.5 blocks inside the loaded area's maximum x edge, turned back into
        // scene coordinates by subtracting centerAxis.x, at the player's height and depth.
        Vector3 at = new Vector3(world.map.chunkRectMaxBlockX - world.centerAxis.x - 18.5f, world.player.pos.y, world.player.pos.z);
        Flatten(world, at, 4);
        EntityLiving mummy = Spawn(AnimalType.mummy, at);
        Host.Run(5);

        // With no hatred set, the mummy escapes toward positive x, the near edge, and within 60
        // more frames it is gone from its type's list and deactivated.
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
        // Hatred 1 and full rage send the snowman after the player at once.
        snowman.hatred = 1;
        snowman.rage = snowman.maxRage;
        var states = new HashSet<string>();
        float afterRage = 0f;
        for (int frame = 0; frame < 150; frame++)
        {
            Host.Step();
            states.Add(snowman.bevInputData.curState);
            // Stores the player's health on the first frame the snowman is in CoolDown, right
            // after its first blow, and keeps that value from then on.
            afterRage = afterRage == 0f && snowman.bevInputData.curState == "CoolDown" ? world.player.health : afterRage;
        }

        // Intersect keeps the order of states, so MoveToTarget, Attack and CoolDown must all
        // appear in that order, and Escape never.
        Assert.Equal(new[] { "MoveToTarget", "Attack", "CoolDown" }, states.Intersect(new[] { "MoveToTarget", "Attack", "CoolDown", "Escape" }).ToArray());
        // The rage blow takes exactly twice the snowman's damage; with maxHealth 20 and damage 1,
        // for example, health reads 18 at the first cooldown.
        Assert.Equal(world.player.maxHealth - 2f * snowman.damage, afterRage);
        // Rage is spent to zero by that blow, and a later plain blow lowers health further.
        Assert.Equal(0f, snowman.rage);
        Assert.True(world.player.health < afterRage);
    }

    [Fact]
    public void AHitAnimalPanicsThenEscapesFromThePlayer()
    {
        World world = Load();
        Flatten(world, world.player.pos, 12);
        // The pig stands two units on the player's negative x side, so fleeing shows as negative x
        // velocity.
        EntityLiving pig = Spawn(AnimalType.pig, world.player.pos + new Vector3(-2f, 0f, 0f));
        pig.OnDamage(DamageType.Entity, 1f);
        Host.Run(3);
        Assert.Equal("Panic", pig.bevInputData.curState);
        // Panic runs faster than walking: velocity.x must be below −moveSpeed.
        Assert.True(pig.velocity.x < -pig.moveSpeed);

        Host.Run(70);
        Assert.Equal("Escape", pig.bevInputData.curState);
        Host.Run(200);
        // After about 270 frames hatred has worn off to zero, the pig is back to Wander or Idle,
        // and it stopped more than six units beyond the player on x.
        Assert.Equal(0, pig.hatred);
        Assert.Contains(pig.bevInputData.curState, new[] { "Wander", "Idle" });
        Assert.True(pig.pos.x < world.player.pos.x - 6f);
    }

    [Fact]
    public void TapsOfTheHandWandBowAndFireOrIceSwordHurtAnAnimalAndItsDeathPaysLootExperienceAndAKill()
    {
        World world = Load();
        Flatten(world, world.player.pos, 4);
        EntityLiving pig = Spawn(AnimalType.pig, world.player.pos + new Vector3(0f, 0f, 2.5f));
        // Holding all actions keeps the pig where the taps aim.
        pig.StopAllAction(true);
        // A known start for the chain of hits: 20 − 1 by hand = 19, − 5 from slot 2 = 14, − 3 from
        // slot 1 held 1.5 s = 11, − 6 from slot 0 and − 2 of burning = 3.
        pig.health = 20f;
        Tap(pig);
        Assert.Equal(19f, pig.health);

        foreach (int id in new[] { 267, 270, 271 })
        {
            world.itemPackage.AddItem(id, 1, 60);
        }
        Select(2);
        Tap(pig);
        Host.Run(10);
        Assert.Equal(19f - 5f, pig.health);
        Select(1);
        Tap(pig, 1.5f);
        Host.Run(10);
        Assert.Equal(14f - 3f, pig.health);

        SkillManager skills = world.player.skillManager;
        // 450 experience pays for the first node of combat route 0, which makes the slot 0 tap set
        // Burning; after ResetSkillTree, the first node of route 1 makes the same tap set Frozen
        // instead.
        skills.AddExperience(450);
        skills.LevelUpSkill(skills.skillTree.combatSkills.routes[0][0]);
        Select(0);
        Tap(pig);
        Assert.Equal(BuffType.Burning, pig.buffController.GetBuff());
        // Over 31 frames the burning adds 2 damage to the tap's 6.
        Host.Run(31);
        Assert.Equal(11f - 6f - 2f, pig.health);
        skills.ResetSkillTree();
        skills.LevelUpSkill(skills.skillTree.combatSkills.routes[1][0]);
        Tap(pig);
        Assert.Equal(BuffType.Frozen, pig.buffController.GetBuff());
        Host.Run(91);
        Assert.Equal(BuffType.None, pig.buffController.GetBuff());

        // Experience and the pig's kill count are read just before the death, so the asserts
        // demand exactly one kill's worth.
        int experience = skills.ExpValue, kills = GlobalData.achievementManager.GetKillCount((int)AnimalType.pig);
        // Releasing the hold lets the behaviour tree run; one step later the pig must be in Die,
        // with experience up by the pig's experience value and the kill count up by one.
        pig.StopAllAction(false);
        Host.Step();
        Assert.Equal("Die", pig.bevInputData.curState);
        Assert.Equal(experience + pig.experience, skills.ExpValue);
        Assert.Equal(kills + 1, GlobalData.achievementManager.GetKillCount((int)AnimalType.pig));
        // The player moves onto the body; 65 frames later one item 274 is in the package, the body
        // is deactivated and a TargetFollow named Smoke exists.
        world.player.Transport(pig.pos);
        Host.Run(65);
        Assert.Equal(1, world.itemPackage.GetItemCount(274));
        Assert.False(pig.gameObject.activeSelf);
        Assert.Contains(Object.FindObjectsOfType<TargetFollow>(), e => e.name.StartsWith("Smoke"));
    }

    [Fact]
    public void TapsWithShearsTakeWoolAndWithABottleMilkACowOnceADay()
    {
        World world = Load();
        Flatten(world, world.player.pos, 4);
        EntityLiving sheep = Spawn(AnimalType.sheep, world.player.pos + new Vector3(-0.5f, 0f, 2f));
        EntityLiving cow = Spawn(AnimalType.cow, world.player.pos + new Vector3(0.6f, 0f, 3f));
        // Both animals are held where they were spawned so each tap finds them.
        sheep.StopAllAction(true);
        cow.StopAllAction(true);
        world.itemPackage.AddItem(266, 1, 120);
        world.itemPackage.AddItem(262, 2, -1);
        Host.Step();
        // Before any waiting, the sheep and the cow each answer with their not-ready error.
        Tap(sheep);
        Assert.Equal(GlobalStringManager.dict["error_sheep_not_ready"], Error());
        Select(1);
        Tap(cow);
        Assert.Equal(GlobalStringManager.dict["error_cow_not_ready"], Error());

        // Moving the clock forward one full day lets the cow be milked.
        world.timeTicks += DayNightCycleController.instance.totalTicksPerDay;
        Tap(cow);
        // Milking uses one item 262 (2 → 1) and adds one item 263.
        Assert.Equal(new[] { 1, 1 }, new[] { world.itemPackage.GetItemCount(262), world.itemPackage.GetItemCount(263) });
        Select(0);
        Tap(sheep);
        // The second shearing tap right after the first must fail with the not-ready error.
        Tap(sheep);
        Assert.Equal(GlobalStringManager.dict["error_sheep_not_ready"], Error());
        Select(1);
        Tap(cow);
        // A second milking on the same day fails too, and item 263 stays at one.
        Assert.Equal(GlobalStringManager.dict["error_cow_not_ready"], Error());
        Assert.Equal(1, world.itemPackage.GetItemCount(263));
        Host.Run(30);
        // 30 frames later one item 264 is in the package.
        Assert.Equal(1, world.itemPackage.GetItemCount(264));
    }

    [Fact]
    public void AnArrowStaysWhereItHitAndArrowsStuckOrInFlightAndAWandShotComeBackAfterAPause()
    {
        World world = Load();
        Flatten(world, world.player.pos, 8);
        world.itemPackage.AddItem(270, 1, 100);
        Select(0);
        // The shot goes downward, so the arrow sticks in the stone floor near the player.
        ShootDown();
        Host.Run(10);
        EntityProjectile arrow = Active(ProjectileType.Arrow).Single();
        Vector3 hit = arrow.pos;
        Host.Run(60);
        // Sixty frames later it has not moved; it lies no more than half a unit above the feet and
        // between one and eight units from the player.
        Assert.Equal(hit, arrow.pos);
        Assert.InRange(hit.y, world.player.pos.y, world.player.pos.y + 0.5f);
        Assert.InRange((hit - world.player.pos).magnitude, 1f, 8f);
        // A second shot, with the view still tilted, is taken just before the pause.
        Program.Touch(new Vector2(400f, 240f), new Vector2(400f, 240f), 1.5f);
        // Create takes speed before damage: here speed 20 and damage 7, as the last assert reads
        // them back, with buff level 3.
        ProjectileFactory.instance.Create(ProjectileType.WandMagic, world.player.pos + Vector3.up, Quaternion.LookRotation(Vector3.up), Quaternion.LookRotation(Vector3.up), 20f, 7f, Entity.CollideLayer.Animal, world.player.pos, 3);
        // Host.Pause(true) is followed by TestWorld.Load of the same save, so the reload sees only
        // what the pause wrote.
        Host.Pause(true);

        TestWorld.Load();
        EntityProjectile again = Active(ProjectileType.WandMagic).Single();
        Host.Run(30);
        // Both arrows end within half a unit of the first hit, and the wand shot keeps its damage,
        // speed, target layer and buff level.
        Assert.Equal(2, Active(ProjectileType.Arrow).Count);
        Assert.All(Active(ProjectileType.Arrow), a => Assert.InRange((a.pos - hit).magnitude, 0f, 0.5f));
        Assert.Equal(new object[] { 7f, 20f, Entity.CollideLayer.Animal, 3 }, new object[] { again.damage, again.moveSpeed, again.targetCollideLayer, again.buffLevel });
    }

    [Fact]
    public void AnArrowInTheSideOfABlockIsAtTheSameHeightAfterARestart()
    {
        World world = Load();
        Vector3i feet = Flatten(world, world.player.pos, 4);
        // A stone block one above the floor, three blocks ahead on z, catches the straight shot in
        // its side.
        world.map.SetBlockType(feet.x, feet.y + 1, feet.z + 3, BlockType.Stone);
        world.itemPackage.AddItem(270, 1, 100);
        Select(0);
        Program.Touch(new Vector2(400f, 240f), new Vector2(400f, 240f), 1.5f);
        Host.Run(10);
        Vector3 hit = Active(ProjectileType.Arrow).Single().pos;
        Host.Pause(true);

        TestWorld.Load();
        Host.Run(30);
        // After the restart the arrow is at exactly the recorded position, not moved down.
        Assert.Equal(hit, Active(ProjectileType.Arrow).Single().pos);
    }

    [Fact]
    public void AnArrowThatHitsACreatureAsItCrossesAChunkBorderIsLeftInNoChunk()
    {
        World world = Load();
        Vector3 sky = world.player.pos + Vector3.up * 20f;
        // Floors x, adds centerAxis.x for world blocks, shifts right by 4 for the 16-block chunk
        // index, adds one and shifts back for the next chunk's first block: scene x 10.3 with
        // centerAxis.x 100 gives 110 >> 4 = 6, 7 << 4 = 112, 112 − 100 = 12.
        sky.x = ((MathHelper.FastFloor(sky.x) + world.centerAxis.x >> 4) + 1 << 4) - world.centerAxis.x;
        EntityLiving pig = Spawn(AnimalType.pig, sky + new Vector3(0.4f, 0f, 0f));
        // The pig's centre is 0.4 past the border and the arrow starts 0.7 behind it, so 0.3
        // before the border; at speed 30 it crosses the border in the same step that it hits.
        EntityProjectile arrow = ProjectileFactory.instance.Create(ProjectileType.Arrow, pig.aabb.center - new Vector3(0.7f, 0f, 0f), Quaternion.LookRotation(Vector3.right), Quaternion.LookRotation(Vector3.right), 30f, 1f, Entity.CollideLayer.Animal, sky, 0);
        Host.Run(2);

        Assert.True(pig.health < 10f);
        // The pig is hurt, and the arrow is in no chunk's entity list.
        Assert.DoesNotContain(world.map.GetAllChunks(), c => c.entityList.Contains(arrow));
    }

    [Fact]
    public void OutsideTheLoadedSquareACreatureKeptInAChunkStaysStillAndNoneIsMade()
    {
        World world = Load();
        // Forty loaded-area widths along x and 20 up, far outside the loaded square.
        Vector3 away = world.player.pos + new Vector3(40f * world.map.chunkRectWidthX, 20f, 0f);
        EntityLiving kept = Spawn(AnimalType.pig, world.player.pos + Vector3.up * 20f);
        kept.Transport(away);
        AnimalCreator.instance.AddCreateRequest(new AnimalCreateRequest(AnimalType.sheep, away, Quaternion.identity, 10f, -1));
        Host.Run(30);

        // The kept pig has not moved at all, and no sheep was made near the requested point.
        Assert.Equal(away, kept.pos);
        Assert.DoesNotContain(Living(EntityLivingType.Animal), c => c.animalType == AnimalType.sheep && c.pos.x > away.x - 1f);
    }

    [Fact]
    public void AfterWalkingAwayAndBackNoCreatureIsBelowTheWorld()
    {
        Load();
        // Twice over: six jumps with an upward drag from (120, 100), then six with the drag
        // reversed, so chunks unload and reload around the creatures.
        for (int walk = 0; walk < 2; walk++)
        {
            for (int i = 0; i < 6; i++)
            {
                UICamera.Click(GameObject.Find("JumpButton"));
                Program.Touch(new Vector2(120f, 100f), new Vector2(120f, 235f), 3f);
            }
            for (int i = 0; i < 6; i++)
            {
                UICamera.Click(GameObject.Find("JumpButton"));
                Program.Touch(new Vector2(120f, 235f), new Vector2(120f, 100f), 3f);
            }
        }
        Host.Run(30);

        // Every creature still in the tables must be above y 0, and a failure names its type and
        // position.
        Assert.All(AnimalCreator.instance.usingEntityTable.SelectMany(list => list), c => Assert.True(c.pos.y > 0f, c.animalType + " at " + c.pos));
    }

    [Fact]
    public void PathFinderReturnsTheGoalAtTheEndOfAWalkableChainAroundAWall()
    {
        World world = Load();
        Vector3i start = Flatten(world, world.player.pos, 8);
        // A stone wall three blocks high at x + 3 across z −6 to 6; the loop condition skips the
        // whole column at z + 4, the only gap.
        for (int z = -6; z <= 6; z++)
            for (int y = 0; y < 3 && z != 4; y++)
                world.map.SetBlockType(start.x + 3, start.y + y, start.z + z, BlockType.Stone);
        PathFinder finder = new PathFinder();
        // With no entity passed, the finder starts from testStartPoint.
        finder.testStartPoint = start;

        PathPoint point = finder.CreateEntityPathTo(null, start.x + 6, start.y, start.z, 30f);
        Assert.Equal(new PathPoint(start.x + 6, start.y, start.z), point);
        var chain = new List<PathPoint>();
        // Following parent links walks from the goal back to the start, which ends the chain.
        for (; point != null; point = point.parent)
            chain.Add(point);
        Assert.Equal(new PathPoint(start.x, start.y, start.z), chain.Last());
        Assert.Contains(new PathPoint(start.x + 3, start.y, start.z + 4), chain);
        // Every step changes x or z by exactly one and never both, so the path has no diagonal
        // moves.
        for (int i = 1; i < chain.Count; i++)
            Assert.Equal(1, System.Math.Abs(chain[i].xCoord - chain[i - 1].xCoord) + System.Math.Abs(chain[i].zCoord - chain[i - 1].zCoord));
    }
}
