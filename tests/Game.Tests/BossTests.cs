/*
 * Runs each boss controller through its life in a built scene and checks what players see: when it
 * starts firing, how it takes damage, and what its defeat leaves behind. Boss assembles an
 * inactive boss with its player, score board, shot prefabs and child objects, filling the boss's
 * public fields by reflection before any test wakes it. Each test then steps engine time, counts
 * live shot clones with Shots and sends damage with Hit. At the end it reads the score, the
 * object's active state, material colours or the loaded level. Every count starts at zero because
 * GameTest resets the engine for each test.
 */
using System;
using System.Collections;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class BossTests : GameTest
{
    // A boss as its scene holds it, still inactive so the test can set its fields: the player, the score board,
    // the boss with EnemyCommon (100 hp, 500 points), Animation, a collider, its mesh under Armature, a hit
    // area child, a particle child per particle field and a prefab with a Rigidbody per shot field.
    static MonoBehaviour Boss(Type type, string mesh)
    {
        // The Player and Score tags are set here as the scene sets them; the player stands 10
        // units back on z from the boss, which stays at the origin.
        var player = Make("Player");
        player.tag = "Player";
        player.transform.position = new Vector3(0, 0, -10);
        Make("Score").tag = "Score";
        // Both preload paths are registered as shot prefabs, so anything the game loads from them
        // makes clones with a Rigidbody that Shots can count.
        foreach (var p in new[] { "Preload/Enemy Shot Lava STR", "Preload/Enemy Shot Fire" }) Resources.Register(p, Shot(p));
        // The boss starts inactive so no boss script wakes before its fields are filled below;
        // tests switch it on themselves.
        var go = new GameObject("Boss") { active = false };
        var common = go.AddComponent<EnemyCommon>();
        common.maxHP = 100;
        common.score = 500;
        // An empty table rather than null, so the common enemy code has a drop list to read.
        common.dropProbabilities = new float[0];
        go.AddComponent<Animation>();
        go.AddComponent<SphereCollider>();
        var arm = Child(go, "Armature");
        var body = Child(arm, mesh);
        // Two materials on the mesh; the flash checks later read renderer.material from this
        // renderer.
        body.AddComponent<MeshRenderer>().materials = new[] { new Material(), new Material() };
        Child(arm, "root");
        // The boss type is only known at run time, so it is added by Type and cast to
        // MonoBehaviour.
        var boss = (MonoBehaviour)go.AddComponent(type);
        // The hit area child points back at the boss through control; cases marked viaArea send
        // their damage here instead of to the boss.
        Child(go, "Hit").AddComponent<BossHitArea>().control = go;
        // Every public field is filled by kind. A field named target gets the player and
        // meshObject gets the mesh. A GameObject or GameObject[] field gets a shot prefab named
        // after the field, and particle fields get a new child with a ParticleSystem. Transform[]
        // gets two points at x 0 and x 10. Any other field keeps its value, and a null array
        // becomes an empty array of its element type. For example, a GameObject[] field named
        // shots becomes a one-item array holding prefab "shots".
        foreach (var f in type.GetFields())
        {
            var t = f.FieldType;
            f.SetValue(boss, f.Name == "target" ? player : f.Name == "meshObject" ? body
                : t == typeof(GameObject) ? Shot(f.Name) : t == typeof(GameObject[]) ? new[] { Shot(f.Name) }
                : t == typeof(ParticleSystem) ? Child(go, f.Name).AddComponent<ParticleSystem>()
                : t == typeof(ParticleSystem[]) ? new[] { Child(go, f.Name).AddComponent<ParticleSystem>() }
                : t == typeof(Camera) ? Make<Camera>()
                : t == typeof(Transform[]) ? new[] { Point(0), Point(10) }
                : t == typeof(GlobalParticleSystem) ? Engine.Prefab(f.Name).AddComponent<GlobalParticleSystem>()
                : f.GetValue(boss) ?? (t.IsArray ? Array.CreateInstance(t.GetElementType(), 0) : null));
        }
        // Still inactive: the caller decides when the boss wakes.
        return boss;
    }

    static GameObject Child(GameObject parent, string name)
    {
        var c = new GameObject(name);
        c.transform.parent = parent.transform;
        return c;
    }

    static Transform Point(float x)
    {
        var t = Make("Point").transform;
        t.position = new Vector3(x, 0, 40);
        return t;
    }

    /// <summary>
    /// Shot prefabs carry a Rigidbody, so their instantiated clones show up in Shots, while the
    /// prefabs themselves are left out by the clone-name filter.
    /// </summary>
    static GameObject Shot(string name) => Engine.Prefab(name, g => { g.AddComponent<Rigidbody>(); g.AddComponent<ParticleSystem>(); });

    /// <summary>
    /// Only objects whose names end in "(Clone)" count, so registered prefabs and other scene
    /// objects are never included.
    /// </summary>
    static int Shots() => Object.FindObjectsOfType(typeof(Rigidbody)).Count(r => r.name.EndsWith("(Clone)"));

    /// <summary>
    /// Damage goes as a double under "damage" in a Hashtable, through SendMessage to the given
    /// object.
    /// </summary>
    static void Hit(GameObject go, double damage) => go.SendMessage("ApplyDamage", new Hashtable { { "damage", damage } });

    // Each boss appears, then its action loop fires; one hit of its hp (twice, the second after 0 hp)
    // defeats it once: its score is added, it stops attacking and hides (BossF then loads its ending).
    // The killing hit leaves no hit flash on the colour that flashes.
    [Theory]
    [InlineData(typeof(Boss1Control), "boss1", 14.5f, false, 10.5f, "", "_RimColor")]
    [InlineData(typeof(Boss2Control), "boss2", 7f, true, 8.5f, "", "_RimColor")]
    [InlineData(typeof(Boss3Control), "boss3", 6.9f, true, 5.5f, "", null)]
    [InlineData(typeof(Boss4Control), "boss4", 7f, false, 10.5f, "", "_RimColor")]
    [InlineData(typeof(Boss5Control), "boss5", 3f, false, 10.5f, "", "_RimColor")]
    [InlineData(typeof(Boss7Control), "boss7", 9f, false, 8.5f, "", "_BaseColor")]
    [InlineData(typeof(Boss9Control), "body_boss9", 9.9f, false, 9.5f, "", "_RimColor")]
    [InlineData(typeof(BossFControl), "bossI", 59.9f, true, 16f, "Level10-Ending1", "_BaseColor")]
    public void BossAttacksAfterItsAppearanceAndIsDefeatedOnce(Type type, string mesh, float appear, bool viaArea, float down, string next, string flash)
    {
        var boss = Boss(type, mesh);
        var go = boss.gameObject;
        go.active = true;
        // The appearance time differs per boss; during it no shot may exist yet.
        Engine.StepSeconds(appear);
        Assert.Equal(0, Shots());
        // Once it has appeared, the boss must fire within 20 seconds of game time.
        Assert.True(Until(() => Shots() > 0, 20));
        var target = viaArea ? go.transform.Find("Hit").gameObject : go;
        // The first hit takes the full 100 hp; the second arrives at 0 hp, and the score of 500
        // checked below proves the defeat was counted once, not twice.
        Hit(target, 100);
        Hit(target, 100);
        // Shots live at defeat; no new ones may appear afterwards.
        int shots = Shots();
        // Half a second after the killing hit, the flashing colour must be back to white; a null
        // flash skips this check.
        Engine.StepSeconds(0.5f);
        var material = go.transform.Find("Armature/" + mesh).renderer.material;
        if (flash != null) Assert.Equal(Color.white, material.GetColor(flash));
        // Steps the rest of the boss's down time, so the total since the hit is exactly down
        // seconds.
        Engine.StepSeconds(down - 0.5f);
        Assert.Equal(500, GameManager.Instance.score);
        Assert.False(go.active);
        Assert.True(Shots() <= shots);
        // An empty next means no level was loaded; only BossF is expected to load its ending.
        Assert.Equal(next, Application.loadedLevelName);
    }

    // Boss8 cannot be hurt while its three waves come one after another, each once the last is cleared;
    // then it wakes, attacks and can be defeated.
    [Fact]
    public void Boss8SendsItsWavesBeforeItWakes()
    {
        var boss = (Boss8Control)Boss(typeof(Boss8Control), "maiden");
        var waves = new[] { Make("Wave1"), Make("Wave2"), Make("Wave3") };
        // Waves start hidden and are given one per phase array.
        foreach (var w in waves) w.active = false;
        boss.enemiesPhase1 = new[] { waves[0] };
        boss.enemiesPhase2 = new[] { waves[1] };
        boss.enemiesPhase3 = new[] { waves[2] };
        boss.gameObject.active = true;
        var area = boss.transform.Find("Hit").gameObject;
        // Each wave must appear within 15 seconds. A hit during the wave must not wake the boss,
        // and only the current wave may be active. Hiding it stands for the wave being cleared,
        // which lets the next one come.
        foreach (var wave in waves)
        {
            Assert.True(Until(() => wave.active, 15));
            Engine.StepSeconds(5);
            Hit(area, 100);
            Assert.Equal(1, waves.Count(w => w.active));
            wave.active = false;
        }
        Assert.Equal(0, Shots());
        // After all three waves nothing has fired and hp is still full, so every hit during the
        // waves was ignored.
        Assert.Equal(100, boss.GetComponent<EnemyCommon>().hp);
        Assert.True(Until(() => Shots() > 0, 30));
        Hit(area, 100);
        Engine.StepSeconds(16);
        Assert.Equal(500, GameManager.Instance.score);
        Assert.False(boss.gameObject.active);
    }

    // Boss5's aimed shots fly at its shotSpeed; shown again after its defeat, it can be hit and flashes as before.
    [Fact]
    public void Boss5AimsAtShotSpeedAndComesBackWholeWhenShownAgain()
    {
        var boss = (Boss5Control)Boss(typeof(Boss5Control), "boss5");
        // With multiShotRate at 0, the shots measured are expected to be the aimed kind.
        boss.multiShotRate = 0;
        boss.gameObject.active = true;
        Assert.True(Until(() => Shots() > 0, 20));
        // Each Rigidbody found must move at speed 20, checked to three decimals.
        Assert.All(Object.FindObjectsOfType(typeof(Rigidbody)), r => Assert.Equal(20, ((Rigidbody)r).velocity.magnitude, 3));
        Hit(boss.gameObject, 100);
        Assert.True(Until(() => !boss.gameObject.active, 11));
        boss.gameObject.active = true;
        // Shown again after its defeat, the boss must have its collider back on.
        Assert.True(boss.collider.enabled);
        var rim = () => boss.meshObject.renderer.material.GetColor("_RimColor");
        // A 10-damage hit flashes the rim colour at once, and it returns to white within 0.2
        // seconds; hp 90 shows the boss came back with its full 100.
        Hit(boss.gameObject, 10);
        Assert.NotEqual(Color.white, rim());
        Engine.StepSeconds(0.2f);
        Assert.Equal(Color.white, rim());
        Assert.Equal(90, boss.GetComponent<EnemyCommon>().hp);
    }

    [Theory]
    [InlineData(40, false)]
    [InlineData(60, true)]
    public void Boss7AngersBelowHalfHp(double damage, bool angry)
    {
        // 40 damage leaves 60 of 100 hp, above half, so the boss stays calm; 60 damage leaves 40,
        // below half, so the counter object and the blade emission turn on.
        var boss = (Boss7Control)Boss(typeof(Boss7Control), "boss7");
        boss.counter = Make("Counter");
        boss.gameObject.active = true;
        // One frame first so the boss's start-up runs before the hit.
        Engine.Step();
        Hit(boss.gameObject, damage);
        Engine.StepSeconds(16);
        Assert.Equal(angry, boss.counter.active);
        Assert.Equal(angry, boss.bladePS.enableEmission);
    }

    // Below 75% Boss9 angers, then below 50% regains its full hp, once only.
    [Fact]
    public void Boss9RegainsOnlyOnce()
    {
        var boss = Boss(typeof(Boss9Control), "body_boss9");
        var common = boss.GetComponent<EnemyCommon>();
        boss.gameObject.active = true;
        Engine.Step();
        // 60 damage leaves 40 hp, below both 75 and 50 percent, so the boss angers and must regain
        // all 100 hp within 40 seconds.
        Hit(boss.gameObject, 60);
        Assert.True(Until(() => common.hp == 100, 40));
        // The second 60 damage again leaves 40 hp, which must still hold a full minute later.
        Hit(boss.gameObject, 60);
        Engine.StepSeconds(60);
        Assert.Equal(40, common.hp);
    }

    // BossI turns, then fires; it has no hp, and a player's attack touching it only sparks.
    [Fact]
    public void BossIFiresAfterItsTurnAndSparksWhenHit()
    {
        var boss = (BossIControl)Boss(typeof(BossIControl), "bossI");
        boss.gameObject.active = true;
        // No shot for 89.9 seconds, then exactly one within the next second.
        Engine.StepSeconds(89.9f);
        Assert.Equal(0, Shots());
        Engine.StepSeconds(1);
        Assert.Equal(1, Shots());
        // A trigger sphere tagged Player Attack at the origin overlaps the boss; two frames give
        // the trigger time to fire.
        var attack = Make("Attack", typeof(SphereCollider));
        attack.tag = "Player Attack";
        attack.GetComponent<SphereCollider>().isTrigger = true;
        Engine.Step(2);
        var spark = (GlobalParticleSystem)Object.FindObjectOfType(typeof(GlobalParticleSystem));
        // The spark system emitted exactly its emitNumber of particles.
        Assert.Equal(spark.emitNumber, spark.particleSystem.particleCount);
    }

    [Fact]
    public void MaidenLaughsShrinksAwayAndRemovesItself()
    {
        // Built directly, not through Boss, since the maiden has no enemy setup.
        var maiden = Make("Maiden", typeof(Animation), typeof(BossMainden)).GetComponent<BossMainden>();
        maiden.mesh = Make("Mesh");
        maiden.particle = Make<ParticleSystem>();
        Engine.StepSeconds(11);
        Assert.Equal("IrcaLaugh", maiden.animation.playing);
        Engine.StepSeconds(5);
        Assert.Equal(100, maiden.particle.emissionRate);
        Engine.StepSeconds(2.1f);
        Assert.Equal(Vector3.zero, maiden.mesh.transform.localScale);
        Assert.Equal(0, maiden.particle.emissionRate);
        // A destroyed UnityEngine.Object converts to false, so this checks that the maiden removed
        // itself.
        Assert.False(maiden);
    }
}
