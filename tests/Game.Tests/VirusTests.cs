/*
 * Tests enemy viruses, their shots, shields, the drop roll and the shop's scroll by building
 * prefabs in code and spawning them through InstanceManager. Hits are recorded on a Target object
 * that plays the player. Enemy assembles a virus as a level holds it: an Enemy-tagged body with
 * EnemyCommon, a mesh under an Armature child, and the kind's component with its fields filled by
 * name through Set. This lets one dictionary serve every virus type, since keys a type lacks are
 * skipped. Shots are tagged "Enemy Attack", which tests count to tell when an enemy fires.
 * Spawning through the pool means a defeated enemy can return as the same object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Random = UnityEngine.Random;

public class VirusTests : GameTest
{
    // The stand-in player: a trigger target tagged "Player" that records the hits it takes.
    class Target : MonoBehaviour
    {
        /// <summary>
        /// Keeps every ApplyDamage Hashtable in order, so tests can read how many hits there were
        /// and their keys and damage.
        /// </summary>
        public List<Hashtable> hits = new List<Hashtable>();
        void ApplyDamage(Hashtable info) => hits.Add(info);
    }

    static Target Player()
    {
        // The Player tag and a sphere of radius 2 give shots something to hit.
        var p = Make("Player", typeof(SphereCollider), typeof(Target));
        p.tag = "Player";
        p.GetComponent<SphereCollider>().radius = 2;
        return p.GetComponent<Target>();
    }

    /// <summary>
    /// Each call makes a new prefab, so every shot or shield gets its own GlobalParticleSystem.
    /// </summary>
    static GlobalParticleSystem Fx() => Engine.Prefab("Global Fx", g => g.AddComponent<GlobalParticleSystem>()).GetComponent<GlobalParticleSystem>();

    static GameObject Shot() => Engine.Prefab("Shot", g =>
    {
        g.tag = "Enemy Attack";
        g.AddComponent<SphereCollider>().isTrigger = true;
        g.AddComponent<EnemyShotDefault>().hitGlobalParticleSystem = Fx();
    });

    static GameObject Homing() => Engine.Prefab("Homing", g =>
    {
        g.tag = "Enemy Attack";
        g.AddComponent<SphereCollider>().isTrigger = true;
        var h = g.AddComponent<EnemyShotHoming>();
        // A homing shot starts at -5 along z, heading toward the player at the origin.
        h.initialVelocity = new Vector3(0, 0, -5);
        h.hitEffect = Fx();
    });

    // A virus prefab as the level holds it: its body, mesh under Armature, and its shots.
    static GameObject Enemy(Type kind, GameObject shot) => Engine.Prefab(kind.Name, g =>
    {
        g.tag = "Enemy";
        g.AddComponent<Animation>();
        g.AddComponent<SphereCollider>();
        var common = g.AddComponent<EnemyCommon>();
        common.dropItem = new GameObject[0];
        common.dropProbabilities = new float[0];
        var mesh = new GameObject(kind == typeof(Virus7Control) ? "virus7" : "virus1");
        mesh.AddComponent<Renderer>();
        mesh.transform.parent = new GameObject("Armature").transform;
        mesh.transform.parent.parent = g.transform;
        var v = g.AddComponent(kind);
        // The keys cover fields of several virus types; fireParticleSystem reuses the particle
        // system just added as the charge system.
        var fields = new Dictionary<string, object>
        {
            ["meshObject"] = mesh, ["generateShot"] = shot, ["attackShot2"] = shot, ["shotPrefab"] = shot,
            ["attackShots"] = new[] { Homing() }, ["moveAddVectors"] = new Vector3[0],
            ["generateMultiShot"] = new[] { shot }, ["multiShotInitVelocity"] = new[] { new Vector3(0, 0, 20) },
            ["chargeParticleSystem"] = g.AddComponent<ParticleSystem>(), ["fireParticleSystem"] = g.GetComponent<ParticleSystem>(),
            ["chargeAudio"] = g.AddComponent<AudioSource>(),
        };
        Set(v, fields);
    });

    // Sets the inspector fields a component has by name, as the editor does.
    static void Set(Component c, Dictionary<string, object> fields)
    {
        // GetField looks up public fields by name; ?. skips names the type does not declare, so
        // types missing a field keep its default.
        foreach (var f in fields) c.GetType().GetField(f.Key)?.SetValue(c, f.Value);
    }

    static GameObject Spawn(GameObject prefab, Vector3 at) => InstanceManager.GetEntity().Inst(prefab, at, Quaternion.identity);

    /// <summary>
    /// Passes when the two points are less than 0.01 apart; the message prints both vectors.
    /// </summary>
    static void Near(Vector3 expected, Vector3 actual) => Assert.True((expected - actual).magnitude < 0.01f, $"expected {expected.x},{expected.y},{expected.z} got {actual.x},{actual.y},{actual.z}");

    /// <summary>
    /// Damage is passed as a double under "damage", the only key ApplyDamage is given here.
    /// </summary>
    static Hashtable Damage(double d) => new Hashtable { { "damage", d } };

    [Theory]
    [InlineData(typeof(Virus0Control))]
    [InlineData(typeof(Virus1Control))]
    [InlineData(typeof(Virus2Control))]
    [InlineData(typeof(Virus3Control))]
    [InlineData(typeof(Virus4Control))]
    [InlineData(typeof(Virus5Control))]
    [InlineData(typeof(Virus6Contorl))]
    [InlineData(typeof(Virus7Control))]
    [InlineData(typeof(Virus8Control))]
    public void VirusAppearsShootsThePlayerAndIsDefeated(Type kind)
    {
        var player = Player();
        Make("Score").tag = "Score";
        var enemy = Spawn(Enemy(kind, Shot()), new Vector3(0, 0, 20));
        var common = enemy.GetComponent<EnemyCommon>();
        // A fresh spawn starts at scale 0 and has grown to 1 by its first hit on the player.
        Assert.Equal(0f, enemy.transform.localScale.x);
        Until(() => player.hits.Count > 0, 20);
        Assert.Equal(1f, enemy.transform.localScale.x, 3);
        // A hit must carry exactly the keys "damage" and "hit".
        Assert.Equal(new[] { "damage", "hit" }, player.hits[0].Keys.Cast<string>().OrderBy(k => k));

        enemy.SendMessage("ApplyDamage", Damage(common.maxHP));
        // Damage equal to maxHP defeats the virus; within 11 s the score has been added and the
        // object is inactive.
        Engine.StepSeconds(11);
        Assert.Equal(common.score, GameManager.Instance.score);
        Assert.False(enemy.active);
    }

    // A virus killed by one hit fires no more; taken again from the pool it can be hit, flashes back to
    // its own colour, and walks and shoots anew.
    [Theory]
    [InlineData(typeof(Virus0Control))]
    [InlineData(typeof(Virus1Control))]
    [InlineData(typeof(Virus2Control))]
    [InlineData(typeof(Virus3Control))]
    [InlineData(typeof(Virus6Contorl))]
    [InlineData(typeof(Virus7Control))]
    [InlineData(typeof(Virus8Control))]
    public void VirusReusedAfterItsDefeatFlashesAndShootsAgain(Type kind)
    {
        var player = Player();
        Make("Score").tag = "Score";
        var prefab = Enemy(kind, Shot());
        // One added move of 2 units along x makes every kind walk a leg before shooting again;
        // types without the field skip it.
        Set(prefab.GetComponent(kind), new Dictionary<string, object> { ["moveAddVectors"] = new[] { new Vector3(2, 0, 0) } });
        var enemy = Spawn(prefab, new Vector3(0, 0, 20));
        var material = ((Renderer)enemy.GetComponentInChildren(typeof(Renderer))).material;
        // Virus8Control flashes its "_RimColor" property, and the others flash "_Color".
        var name = kind == typeof(Virus8Control) ? "_RimColor" : "_Color";
        Assert.True(Until(() => player.hits.Count > 0, 20));
        var common = enemy.GetComponent<EnemyCommon>();
        enemy.SendMessage("ApplyDamage", Damage(common.maxHP));
        Func<int> shots = () => GameObject.FindGameObjectsWithTag("Enemy Attack").Length;
        // For up to 600 frames while the dead virus stays active, the count of attacks may only
        // fall, so it fires nothing after death.
        for (int i = 0, before = shots(); i < 600 && enemy.active; i++, before = shots())
        {
            Engine.Step();
            Assert.True(shots() <= before, kind.Name);
        }

        // The pool returns the very same object for the next spawn.
        Assert.Same(enemy, Spawn(prefab, new Vector3(0, 0, 20)));
        var color = material.GetColor(name);
        Engine.Step();
        // One step after reuse, a tenth of maxHP changes the colour; 0.2 s later it is back, and
        // the collider is enabled again.
        enemy.SendMessage("ApplyDamage", Damage(common.maxHP / 10));
        Assert.NotEqual(color, material.GetColor(name));
        Engine.StepSeconds(0.2f);
        Assert.Equal(color, material.GetColor(name));
        Assert.True(enemy.collider.enabled);
        int hits = player.hits.Count;
        Assert.True(Until(() => player.hits.Count > hits, 20), kind.Name);
    }

    [Fact]
    public void Virus1WalksItsLegsAndAttacksAfterEach()
    {
        var player = Player();
        Make("Score").tag = "Score";
        var prefab = Enemy(typeof(Virus1Control), Shot());
        // Two legs, 5 units along x and then 5 units toward the player, each followed by an
        // attack.
        prefab.GetComponent<Virus1Control>().moveAddVectors = new[] { new Vector3(5, 0, 0), new Vector3(0, 0, -5) };
        var enemy = Spawn(prefab, new Vector3(0, 0, 20));
        Engine.StepSeconds(1.6f); // grows in over 0.5 s, walks 5 units at speed 5, then aims for 1 s
        Near(new Vector3(5, 0, 20), enemy.transform.position);
        Assert.Empty(player.hits);
        Engine.StepSeconds(2f); // fires, walks its second leg and aims again
        Near(new Vector3(5, 0, 15), enemy.transform.position);
        Assert.Single(player.hits);
        Engine.StepSeconds(2f); // fires again, then leaves
        Assert.Equal(2, player.hits.Count);
        Assert.True(enemy.transform.position.x > 5);
    }

    [Fact]
    public void ShopDownButtonScrollsTheListSixUnitsOverHalfASecond()
    {
        var shop = Make("Shop", typeof(Camera), typeof(TouchPadMenuShop));
        var menu = shop.GetComponent<TouchPadMenuShop>();
        shop.transform.position = new Vector3(0, 2, 0);
        menu.upButton = Button(Make("Up"), .9f, .8f);
        menu.downButton = Button(Make("Down"), .9f, .2f);
        menu.buyButton = Button(Make("Buy"), .5f, .1f);
        menu.soldDisplay = Button(Make("Sold"), .5f, .1f);
        menu.defaultShopExplain = Make("Explain");
        menu.priorityButtons = new GUITexture[0];
        menu.shopItems = new ShopItem[0];
        Engine.Step();
        Press(menu.downButton);
        // Frames, not seconds, are counted: after 12 of the 25 steps y is 2 - 6 × 12 / 25 = -0.88,
        // and after 32 it has stopped at 2 - 6 = -4.
        Engine.Step(12);
        Assert.Equal(2 - 6 * 12 / 25f, shop.transform.position.y, 3);
        Engine.Step(20);
        Assert.Equal(-4f, shop.transform.position.y, 3);
    }

    // Defeated rolls Random.value once per entry; reading the seed ahead puts the rate just under or over it.
    [Theory]
    [InlineData(-10, 1, 0, 1f, 0f, true)]    // a rate of 1 or more is not scaled (boost -10 scales others to 0)
    [InlineData(3, 1, 5, 0f, 1.25f, true)]   // boost 3 scales by 1.3
    [InlineData(-10, 0, 0, 0f, 1.9f, true)]  // empty-handed with no random weapon yet: 2, in place of the boost
    [InlineData(-10, 0, 2, 0f, 1.25f, true)] // empty-handed with fewer than 3: 1.3
    [InlineData(-10, 0, 3, 0f, 1.25f, false)] // empty-handed after 3: the boost rate stands
    public void DropRollScalesItsRates(double boost, int held, int randomGot, float rate, float over, bool drops)
    {
        GameManager.Instance.boost = boost;
        // held sets slot 2 of acqItemWeapon; the empty-handed rows use 0.
        GameManager.Instance.acqItemWeapon[2] = held;
        PlayerPrefs.SetInt("RandomWeaponGotNumber", randomGot);
        Random.seed = 7;
        float roll = Random.value;
        Random.seed = 7;
        var item = Engine.Prefab("Item");
        item.tag = "Item";
        var enemy = Make<EnemyCommon>();
        enemy.dropItem = new[] { item };
        // With over set, the stored rate is roll / over. It beats the roll only if Defeated scales
        // it by more than over: a factor of 1.3 against 1.25 drops, 2 against 1.9 drops, and a
        // boost factor near 0 does not.
        enemy.dropProbabilities = new[] { over > 0 ? roll / over : rate };
        enemy.Defeated();
        // FindWithTag returns null when no Item exists, and the bool cast on a GameObject is false
        // for null.
        Assert.Equal(drops, (bool)GameObject.FindWithTag("Item"));
    }

    [Theory]
    [InlineData(typeof(EnemyShotSplit), 3, -5f)]
    [InlineData(typeof(EnemyShot2Stage), 1, -15f)]
    public void ShotReplacesItselfWhenItsLifeEnds(Type kind, int count, float speed)
    {
        var next = Shot().rigidbody;
        // The same fields serve both shot types; each keeps only the names it declares.
        var shot = Spawn(Engine.Prefab(kind.Name, g => Set(g.AddComponent(kind), new Dictionary<string, object>
        {
            ["livingTime"] = 0.5, ["initialVelocity"] = new Vector3(0, 0, -5), ["globalParticleSystem"] = Fx(),
            ["splitNumber"] = 3, ["splitShot"] = next, ["boostRate"] = 3.0, ["generateShot"] = next,
        })), new Vector3(0, 0, 30));
        Engine.StepSeconds(0.45f);
        // The spawned shot carries no Enemy Attack tag, so an empty result means no replacement
        // exists yet at 0.45 s.
        Assert.Empty(GameObject.FindGameObjectsWithTag("Enemy Attack"));
        Engine.StepSeconds(0.1f);
        Assert.False(shot.active);
        var parts = GameObject.FindGameObjectsWithTag("Enemy Attack");
        Assert.Equal(count, parts.Length);
        // By 0.55 s the split shot has become 3 parts moving at -5, and the two-stage shot 1 part
        // moving at -15 along z.
        Assert.All(parts, p => Assert.Equal(speed, p.rigidbody.velocity.z, 3));
    }

    [Fact]
    public void HomingShotTurnsOntoThePlayer()
    {
        var player = Player();
        Spawn(Homing(), new Vector3(4, 0, 20)); // flying straight on it would pass 4 units wide
        Until(() => player.hits.Count > 0, 5);
        // Exactly one hit arrives, with a damage of 5.0.
        Assert.Equal(5.0, Assert.Single(player.hits)["damage"]);
    }

    [Fact]
    public void PillarStandsForItsLivingTimeThenShrinksAway()
    {
        var pillar = Spawn(Engine.Prefab("Pillar", g => g.AddComponent<EnemyShotPillar>()), new Vector3(0, 0, 20));
        Engine.StepSeconds(0.5f);
        // The pillar grows to full scale within 0.5 s, is still active at 0.95 s, and is gone by
        // 1.25 s.
        Assert.Equal(1f, pillar.transform.localScale.x);
        Engine.StepSeconds(0.45f);
        Assert.True(pillar.active);
        Engine.StepSeconds(0.3f);
        Assert.False(pillar.active);
    }

    [Fact]
    public void ShieldABrokenAndShownAgainFlashesBackToItsColour()
    {
        var shield = Placed<EnemyShieldA>(s => (s.materialObject, s.breakGlobalParticleSystem) = (Make("Mesh", typeof(Renderer)), Fx()));
        var material = shield.materialObject.renderer.material;
        shield.SendMessage("ApplyDamage", Damage(10));
        // 10 damage breaks the shield and deactivates it; after it is shown again, 1 damage
        // flashes (1, 1, 0, 0.5), which returns to white within 0.2 s.
        Assert.False(shield.gameObject.active);
        shield.gameObject.active = true;
        shield.SendMessage("ApplyDamage", Damage(1));
        Assert.Equal(new Color(1, 1, 0, 0.5f), material.color);
        Engine.StepSeconds(0.2f);
        Assert.Equal(Color.white, material.color);
    }

    [Fact]
    public void ShieldAbsorbsHitsHealingItsEnemyUntilItBreaks()
    {
        var enemy = Make<EnemyCommon>();
        enemy.hp = 5;
        var shield = Make<EnemyShieldB>();
        shield.regainTarget = enemy;
        shield.breakGlobalParticleSystem = Fx();
        shield.SendMessage("ApplyDamage", Damage(4));
        // 4 damage heals the enemy from 5 to 9. The next 6 damage leaves it at 10 rather than 15
        // and breaks the shield.
        Assert.Equal(9, enemy.hp);
        Assert.True(shield.gameObject.active);
        shield.SendMessage("ApplyDamage", Damage(6));
        Assert.Equal(10, enemy.hp);
        Assert.False(shield.gameObject.active);
    }
}
