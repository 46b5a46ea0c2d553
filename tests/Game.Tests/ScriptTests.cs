/*
 * Exercises level scripts such as wave triggers, gates, allies, timed activators, spawners, the
 * road maker, preloading, garbage collection and the ad call. Each test builds objects with Make
 * or Placed, steps simulated time and asserts active flags, positions, PlayerPrefs or recorded
 * calls. Placed lets a test set fields before the component starts, as a loaded scene does, while
 * Make adds components directly. Orca collects GetItem messages so gate pickups can be counted.
 * Wave builds an EventInvoker at a given depth with one Enemy-tagged child, a list of waves that
 * must succeed first, and a one-second success time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class ScriptTests : GameTest
{
    // The player's side of a pickup: what GetItem was given.
    class Orca : MonoBehaviour
    {
        /// <summary>
        /// Keeps the "type" entry of every GetItem message in order of arrival; the gate test
        /// expects one "GATE" per gate.
        /// </summary>
        public List<string> items = new List<string>();
        void GetItem(Hashtable info) => items.Add((string)info["type"]);
    }

    /// <summary>
    /// The wave's own enemy is a child named "Virus", which tests later find by that name through
    /// transform.Find.
    /// </summary>
    static EventInvoker Wave(float z, params EventInvoker[] required) => Placed<EventInvoker>(e =>
    {
        e.transform.position = new Vector3(0, 0, z);
        new GameObject("Virus") { tag = "Enemy" }.transform.parent = e.transform;
        e.requiredEvent = required;
        e.eventSuccessTime = 1;
    });

    [Fact]
    public void WavesAppearOnceNoEnemyOrItemIsLeft()
    {
        var enemy = Make("Virus");
        enemy.tag = "Enemy";
        var item = Make("Item");
        item.tag = "Item";
        var next = Make("Next");
        // The wave starts at z 47 with triggerZ 48 and holds Next as its child; after 3 s it is
        // checked to have moved to 48.
        var wave = Placed<EventInvokerWO>(w => (w.triggerZ, next.transform.parent) = (48, w.transform), new Vector3(0, 0, 47)).gameObject;
        var boss = Make("Boss");
        // The boss is activated by ObjectActivaterWO, which the test expects to wait for the same
        // empty-scene condition as the wave.
        Make<ObjectActivaterWO>().objects = new[] { boss };
        Engine.StepSeconds(3);
        Assert.Equal(48, wave.transform.position.z);
        Object.Destroy(enemy);
        Engine.StepSeconds(1.2f);
        // With the item still present, neither the wave child nor the boss is shown, so
        // Item-tagged objects hold them back as well as enemies.
        Assert.False(next.active || boss.active);
        Object.Destroy(item);
        Engine.StepSeconds(1.2f);
        Assert.True(next.active && boss.active);
    }

    [Theory]
    [InlineData(false, 0, true, false, false)] // the required wave failed
    [InlineData(true, 3, true, false, false)]  // more enemies left than the 2 allowed
    [InlineData(true, 2, false, true, false)]  // its own enemy outlived the success time
    [InlineData(true, 2, true, true, true)]
    public void EventWaitsForItsRequiredWaveAndFewEnemiesThenReportsSuccess(bool firstCleared, int enemies, bool shoot, bool shown, bool success)
    {
        var first = Wave(49);
        var second = Wave(47, first);
        // The second wave needs the first to succeed and allows at most 2 other enemies; with 3
        // loose enemies it never shows its own.
        second.enemyNumCondition = 2;
        for (int i = 0; i < enemies; i++) Make("Virus").tag = "Enemy";
        Engine.StepSeconds(1.5f);
        // Destroying the first wave's enemy lets it succeed after its one-second success time,
        // which unlocks the second wave.
        if (firstCleared) Object.Destroy(first.transform.Find("Virus").gameObject);
        Engine.StepSeconds(2);
        var virus = second.transform.Find("Virus").gameObject;
        Assert.Equal(shown, virus.active);
        // If the shown enemy is not destroyed within its one-second success time, WasSuccessed
        // stays false.
        if (shoot) Object.Destroy(virus);
        Engine.StepSeconds(1);
        Assert.Equal(success, second.WasSuccessed());
    }

    // The tutorial ally flies 20 units short of each gate's appearZ, the old one to appearZ itself.
    [Theory]
    [InlineData(typeof(SupportCharacterControllTutorial), 0f)]
    [InlineData(typeof(SupportCharacterControllold), 20f)]
    public void TutorialGatesLeadTheAllyOneByOneAndGiveThePlayerGates(Type allyType, float z)
    {
        // The Orca has the Player tag and a collider so gates can register it; only the tutorial
        // ally type is given it through its orca field.
        var orca = Make("Orca", typeof(SphereCollider), typeof(Orca));
        orca.tag = "Player";
        var ally = Make("Irca", typeof(Animation), allyType);
        var tutorial = ally.GetComponent<SupportCharacterControllTutorial>();
        if (tutorial) tutorial.orca = orca;
        // Two gates at x 2 and -2, both at z 100, are each turned on by an ObjectActivater, after
        // 9 s and after 12 s.
        foreach (var (x, delay) in new[] { (2f, 9f), (-2f, 12f) })
        {
            var gate = Make("Gate", typeof(BoxCollider), typeof(ThroughGate));
            gate.transform.position = new Vector3(x, 0, 100);
            gate.GetComponent<BoxCollider>().size = new Vector3(6, 6, 1);
            gate.GetComponent<BoxCollider>().isTrigger = true;
            Placed<ObjectActivater>(a => { a.objects = new[] { gate }; a.delay = delay; });
        }
        // By 17.2 s the ally is within 0.01 of the first gate's x and dancing IrcaDance1; 6 s
        // later it is at the second gate, dancing IrcaDance2.
        Engine.StepSeconds(17.2f);
        Assert.True(Vector3.Distance(new Vector3(2, 0, z), ally.transform.position) < 0.01f);
        Assert.Equal("IrcaDance1", ally.animation.playing);
        Engine.StepSeconds(6);
        Assert.True(Vector3.Distance(new Vector3(-2, 0, z), ally.transform.position) < 0.01f);
        Assert.Equal("IrcaDance2", ally.animation.playing);
        // Each gate passed sends the player one GetItem of type GATE, so two gates give two
        // entries.
        Assert.Equal(new[] { "GATE", "GATE" }, orca.GetComponent<Orca>().items);
    }

    [Fact]
    public void ClearingTheTutorialIsSaved()
    {
        Make<ClearTutorial>();
        Engine.Step();
        Assert.Equal(1, PlayerPrefs.GetInt("Tutorial"));
    }

    [Fact]
    public void AllyCastsOnHerBossWhileItLivesThenAFinalCast()
    {
        // A Score-tagged object and an Absorb prefab under its Preload path are set up before the
        // ally starts; a clone of Absorb is expected at the end.
        Make("Score").tag = "Score";
        var boss = Make<EnemyCommon>("Boss");
        boss.transform.position = new Vector3(0, 5, 40);
        Resources.Register("Preload/Absorb1(maidenR)", Engine.Prefab("Absorb"));
        var ally = Make("Irca", typeof(Animation), typeof(SupportCharacterLevel7_7)).GetComponent<SupportCharacterLevel7_7>();
        ally.boss = boss;
        ally.castObject = Engine.Prefab("Cast");
        ally.finalCast = Engine.Prefab("Final Cast");
        ally.firstDelay = 1;
        // With firstDelay 1, a cast clone sits on the boss's position by 3.6 s.
        Engine.StepSeconds(3.6f);
        Assert.Equal(boss.transform.position, GameObject.Find("Cast(Clone)").transform.position);
        // Once hp is 0, within 3.2 s the final cast appears on the boss and an Absorb clone
        // exists.
        boss.hp = 0;
        Engine.StepSeconds(3.2f);
        Assert.Equal(boss.transform.position, GameObject.Find("Final Cast(Clone)").transform.position);
        Assert.True(GameObject.Find("Absorb(Clone)"));
    }

    [Fact]
    public void TimedScriptsActAfterTheirDelays()
    {
        // Three scripts share a 2 s delay. ObjectActivater turns on the boss, MessageSender sends
        // GotBurn to the road, and ObjectDestroyer removes the wall.
        var boss = Make("Boss");
        Placed<ObjectActivater>(a => { a.objects = new[] { boss }; a.delay = 2; });
        var road = Make<TutorialRoad>();
        var sender = Make<MessageSender>();
        sender.reciever = road.gameObject;
        sender.messageName = "GotBurn";
        sender.delay = 2;
        var wall = Make("Wall");
        var destroyer = Make<ObjectDestroyer>();
        destroyer.objects = new[] { wall };
        destroyer.delay = 2;
        Engine.StepSeconds(1.9f);
        Assert.False(boss.active);
        Assert.True(wall);
        Engine.StepSeconds(2.4f);
        Assert.True(boss.active);
        Assert.False(wall);
        // GotBurn turns the road particle system's start colour to (1, 0.1, 0.1).
        Assert.Equal(new Color(1, 0.1f, 0.1f), road.particleSystem.startColor);
    }

    [Fact]
    public void RandomGeneratorSpawnsAtItsRateInItsRangeUntilItExpires()
    {
        var generator = Make<ObjectRandomGenerator>();
        generator.transform.position = new Vector3(0, 0, 50);
        // @ lets the field named object be used despite the C# keyword.
        generator.@object = Engine.Prefab("Virus", g => g.tag = "Enemy");
        // A range of 10 by 4 centred at z 50 keeps every spawn within ±5 in x and ±2 in z, half
        // the range each way.
        generator.generateRange = new Vector3(10, 0, 4);
        generator.generateRate = 4;
        generator.livingTime = 1.1;
        Engine.StepSeconds(2);
        var spawned = GameObject.FindGameObjectsWithTag("Enemy");
        // A rate of 4 and a living time of 1.1 s are expected to give exactly 5 spawns, and by 2 s
        // the generator has removed itself.
        Assert.Equal(5, spawned.Length);
        Assert.All(spawned, v => Assert.True(Math.Abs(v.transform.position.x) <= 5 && Math.Abs(v.transform.position.z - 50) <= 2));
        Assert.False(generator);
    }

    [Fact]
    public void RoadMakerLaysTheRoadAsIfRunningThenAPieceEveryInterval()
    {
        // An InstanceManager carrying the "Instance Manager" tag is placed before the road maker.
        Make<InstanceManager>().tag = "Instance Manager";
        var maker = Make<roadMaker>();
        maker.roadPrefab = Engine.Prefab("Road", g => g.AddComponent<Animation>()["RoadMove"].length = 30);
        Engine.Step();
        var ages = maker.transform.Cast<Transform>().Select(t => t.animation["RoadMove"].time).ToList();
        // After one frame the maker holds 40 pieces. Their RoadMove times are 0.5, 1.0 … 19.5 s
        // for 39 pieces, and 0 for the newest, as if the road had run 19.5 s at one piece per 0.5
        // s.
        Assert.Equal(Enumerable.Range(1, 39).Select(i => i * 0.5f).Append(0f), ages);
        Engine.StepSeconds(0.5f);
        // Another 0.5 s adds exactly one piece, giving 41.
        Assert.Equal(41, maker.transform.childCount);
    }

    [Fact]
    public void PreloaderWarmsThePreloadPrefabsUpForOneFrame()
    {
        Resources.Register("Preload/Dead Effect", Engine.Prefab("Dead Effect"));
        Resources.Register("Preload/Effects/Item Gate Effect", Engine.Prefab("Item Gate Effect"));
        Resources.Register("Preload/Mask", new Texture2D());
        // Class Skin is registered outside Preload/, and no copy of it is made.
        Resources.Register("Class Skin", Engine.Prefab("Class Skin"));
        var preloader = Make<Preloader>();
        // The copies already exist right after Make and sit at preloadPosition; one step later
        // they are gone.
        var copies = new[] { GameObject.Find("Dead Effect(Clone)"), GameObject.Find("Item Gate Effect(Clone)") };
        Assert.All(copies, c => Assert.Equal(preloader.preloadPosition, c.transform.position));
        Assert.False(GameObject.Find("Class Skin(Clone)"));
        Engine.Step();
        Assert.All(copies, c => Assert.False(c));
    }

    [Fact]
    public void GarbageIsCollectedEveryTimeSpan()
    {
        Make<GarbageCollectManager>().gcTimeSpan = 1;
        // GC.CollectionCount(2) counts full collections, so the difference shows what the manager
        // triggered.
        int start = GC.CollectionCount(2);
        Engine.StepSeconds(0.9f);
        int before = GC.CollectionCount(2);
        Engine.StepSeconds(0.2f);
        Assert.Equal(start, before);
        // With gcTimeSpan 1, no collection occurs in the first 0.9 s and exactly one occurs
        // between 0.9 and 1.1 s.
        Assert.Equal(before + 1, GC.CollectionCount(2));
    }

    [Fact]
    public void AdIsShownAfterItsDelayAndHiddenOnDestroy()
    {
        var ad = Make<AdViewer>();
        ad.delay = 3;
        Engine.StepSeconds(2.9f);
        // AndroidJNI.calls records each JNI call as text; before the 3 s delay none starts with
        // "Call".
        Assert.DoesNotContain(AndroidJNI.calls, c => c.StartsWith("Call"));
        Engine.StepSeconds(0.2f);
        Assert.Equal("CallStaticVoidMethod AdMobTestActivity.enableAd", AndroidJNI.calls.Last());
        Object.Destroy(ad.gameObject);
        Engine.Step();
        // Destroying the viewer's object calls disableAd within one frame.
        Assert.Equal("CallStaticVoidMethod AdMobTestActivity.disableAd", AndroidJNI.calls.Last());
    }
}
