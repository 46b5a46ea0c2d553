/*
 * Plays short battles end to end. Battle builds a scene with a level area, a HUD score, a camera
 * with its touch pad, the player carrying the two weapons named in PlayerPrefs, and a Virus0 enemy
 * at z = 30. Each test then feeds input or steps engine time and checks hit points, score digits,
 * the shield, movement or collected items. Weapon and Shot build each weapon prefab together with
 * the shot prefabs and effects its fields refer to. Battle registers these prefabs with Resources
 * under the names the PlayerPrefs keys hold.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class BattleTests : GameTest
{
    /// <summary>
    /// Creates a named child under the parent with the given components; the names matter, since
    /// paths such as Armature/root are looked up by them.
    /// </summary>
    static GameObject Child(GameObject parent, string name, params System.Type[] components)
    {
        var c = new GameObject(name);
        c.transform.parent = parent.transform;
        foreach (var t in components) c.AddComponent(t);
        return c;
    }

    /// <summary>
    /// A prefab holding a GlobalParticleSystem, used as the whip shot's spawn and hit effect and as
    /// the enemy shot's hit effect.
    /// </summary>
    static GlobalParticleSystem Fx() => Engine.Prefab("Global Fx", g => g.AddComponent<GlobalParticleSystem>()).GetComponent<GlobalParticleSystem>();

    /// <summary>
    /// Makes n Digit children, each with ten UISprite children named 0 to 9. Index 0 is the lowest
    /// digit, which is why the score test reverses the array to read 000010.
    /// </summary>
    static Digit[] Digits(GameObject parent, int n) => Enumerable.Range(0, n).Select(i =>
    {
        var d = Child(parent, "Digit" + i, typeof(Digit)).GetComponent<Digit>();
        d.digits = Enumerable.Range(0, 10).Select(k => Child(d.gameObject, "" + k, typeof(UISprite))).ToArray();
        return d;
    }).ToArray();

    static GameObject Shot<T>() where T : Component => Engine.Prefab(typeof(T).Name, g =>
    {
        // The pillar's trigger box is 60 long in z and centred at z = 30, so it covers 0 to 60
        // ahead of the shot and reaches the enemy at z = 30. Every other shot gets a trigger
        // sphere of radius 1.
        if (typeof(T) == typeof(ShotPillar)) { var b = g.AddComponent<BoxCollider>(); b.size = new Vector3(1, 1, 60); b.center = new Vector3(0, 0, 30); b.isTrigger = true; }
        else { var c = g.AddComponent<SphereCollider>(); c.radius = 1; c.isTrigger = true; }
        g.AddComponent<MeshRenderer>();
        var s = g.AddComponent<T>();
        if (s is ShotWhip w) { w.spawnEffect = w.hitEffect = Fx(); w.initialSpeed = 2; w.homingForce = 50; }
        if (s is ShotBom bom) { bom.shot = Shot<ShotShockwave>(); bom.damage = 0; } // the blast alone hurts
        // Both shots start moving along +z, the direction of the Virus0 at z = 30.
        if (s is ShotSword sw) sw.initialVelocity = new Vector3(0, 0, 50);
        if (s is ShotHomingLaser h) { h.initialVelocity = new Vector3(0, 0, 20); h.homingForce = 200; }
    });

    // A weapon prefab as "Class Weapon" lists it, with its lock-on and its shot.
    static GameObject Weapon(string kind) => Engine.Prefab("Weapon " + kind, g =>
    {
        g.AddComponent<Animation>();
        var ps = Child(g, "Effect", typeof(ParticleSystem)).GetComponent<ParticleSystem>();
        var fire = Engine.Prefab("Fire Effect");
        switch (kind)
        {
            case "Spear": var sp = g.AddComponent<WeaponSpear>(); sp.shot = Shot<ShotDefault>(); sp.fireEffect = fire; break;
            // The arrow gets two homing shots: a laser and a bomb.
            case "Arrow": var ar = g.AddComponent<WeaponArrow>(); ar.hominglasers = new[] { Shot<ShotHomingLaser>(), Shot<ShotHomingBom>() }; ar.chargeCompleteEffect = ps; break;
            case "Whip": g.AddComponent<WeaponWhip>().shotWhip = Shot<ShotWhip>(); break;
            case "Sword": var sw = g.AddComponent<WeaponSword>(); sw.shot = Shot<ShotSword>(); sw.bladePS = ps; break;
            case "MorningStar": var ms = g.AddComponent<WeaponMorningStar>(); ms.shot = Shot<ShotBom>(); ms.fireEffect = fire; ms.chargeEffect = ms.chargeCompleteEffect = ps; break;
            case "Catapult": var ca = g.AddComponent<WeaponCatapult>(); ca.shot = Shot<ShotPillar>(); ca.fireEffect = fire; ca.chargeEffect = ca.chargeCompleteEffect = ps; break;
            case "Summon": var su = g.AddComponent<WeaponSummon>(); su.clione = Child(g, "Clione", typeof(Animation)); su.hominglaser = Shot<ShotHomingLaser>().GetComponent<ShotHomingLaser>(); break;
        }
    });

    // The battle scene: level area, HUD score, camera with its touch pad, the player with the weapons Assemble saved, and a Virus0 ahead.
    static (MainCharacterControll player, EnemyCommon enemy) Battle(string weapon = "Spear")
    {
        // Weapon 1 is the kind under test; weapon 2 is always the spear.
        PlayerPrefs.SetString("Weapon 1 Name", "Weapon " + weapon);
        PlayerPrefs.SetString("Weapon 2 Name", "Weapon Spear");
        Resources.Register("Weapon " + weapon, Weapon(weapon));
        Resources.Register("Weapon Spear", Weapon("Spear"));
        // A single default skin, with its own material, listed in Class Skin.
        var skin = Engine.Prefab("Skin", g => { var s = g.AddComponent<SkinCommon>(); s.skinName = "Skin Default"; s.skinMaterial = new Material(); }).GetComponent<SkinCommon>();
        Resources.Register("Class Skin", Engine.Prefab("Class Skin", g => g.AddComponent<ClassSkin>().skins = new[] { skin }));
        // The shield prefab is registered under Preload/Shield and has a renderer child named
        // shield.
        Resources.Register("Preload/Shield", Engine.Prefab("Shield", g => Child(g, "shield", typeof(MeshRenderer))));

        var level = Make<LevelAttribute>();
        level.tag = "Level Attribute";
        // The area spans x and y from -10 to 10; the movement test expects the player to stop at
        // its corner (10, -10).
        level.controllArea = new Rect(-10, -10, 20, 20);
        var score = Make<ScoreDisplayNGUI>();
        score.tag = "Score";
        // Six score digits on the HUD and four on the add board, lowest digit first.
        score.digits = Digits(score.gameObject, 6);
        score.addBoard = Make<ScoreAddNGUI>();
        score.addBoard.digits = Digits(score.addBoard.gameObject, 4);

        // The player is instantiated from a prefab tagged Player, with the same Armature/root and
        // Armature/orcaBody children as the assemble menu's body.
        var player = ((GameObject)Object.Instantiate(Engine.Prefab("Player", g =>
        {
            g.tag = "Player";
            g.AddComponent<Animation>();
            var armature = Child(g, "Armature");
            Child(armature, "root");
            Child(armature, "orcaBody", typeof(MeshRenderer), typeof(MulUVAnimation));
            g.AddComponent<CharacterController>().radius = 2;
            var c = g.AddComponent<MainCharacterControll>();
            c.boostWingPS = Child(g, "Wing", typeof(ParticleSystem)).GetComponent<ParticleSystem>();
            c.dashPS = Child(g, "Dash", typeof(ParticleSystem)).GetComponent<ParticleSystem>();
        }))).GetComponent<MainCharacterControll>();

        var cam = Make("Main Camera", typeof(Camera), typeof(Animation));
        cam.tag = "MainCamera";
        cam.transform.position = new Vector3(0, 0, -10);
        cam.AddComponent<MainCameraControll>().touchpad = Make<TouchPad>();

        var enemyShot = Engine.Prefab("Enemy Shot", g =>
        {
            g.AddComponent<SphereCollider>().isTrigger = true;
            g.AddComponent<EnemyShotDefault>().hitGlobalParticleSystem = Fx();
        });
        // The enemy stands at (0, 0, 30) with a sphere of radius 2, and its Virus0Control uses
        // enemyShot as the shot it generates.
        var enemy = (GameObject)Object.Instantiate(Engine.Prefab("Virus0", g =>
        {
            g.tag = "Enemy";
            g.AddComponent<SphereCollider>().radius = 2;
            g.AddComponent<Animation>();
            Child(Child(g, "Armature"), "virus1", typeof(MeshRenderer));
            g.AddComponent<Virus0Control>().generateShot = enemyShot;
        }), new Vector3(0, 0, 30), Quaternion.identity);
        return (player, enemy.GetComponent<EnemyCommon>());
    }

    // A tap in the middle of the screen, where the enemy is, once the first weapon is ready.
    static void Tap()
    {
        Engine.StepSeconds(3.6f);
        // The camera at (0, 0, -10) and the enemy at (0, 0, 30) lie on the same z axis, so the
        // screen centre points at the enemy.
        Input.mousePosition = new Vector3(Screen.width / 2, Screen.height / 2, 0);
        Input.Press("Process");
    }

    [Theory]
    [InlineData("Spear")]
    [InlineData("Arrow")]
    [InlineData("Whip")]
    [InlineData("Sword")]
    [InlineData("MorningStar")]
    [InlineData("Catapult")]
    [InlineData("Summon")]
    public void EachWeaponHurtsTheEnemyOnProcess(string weapon)
    {
        var (_, enemy) = Battle(weapon);
        Tap();
        // The tap alone has not yet hurt the enemy; the hit points must fall within the next 2
        // seconds.
        Assert.Equal(enemy.maxHP, enemy.hp);
        Engine.StepSeconds(2);
        Assert.True(enemy.hp < enemy.maxHP, weapon);
    }

    [Fact]
    public void SpearShotsScaledByItsLevelDefeatTheVirusAndTheHudCountsItsScore()
    {
        PlayerPrefs.SetInt("Weapon Spear", 3); // level 1: damage rate 1.25
        var (_, enemy) = Battle();
        Tap();
        Engine.StepSeconds(0.35f);
        // One hit of 5, scaled by the level-1 rate of 1.25, takes 6.25 from 10 and leaves 3.75.
        Assert.Equal(10 - 5 * 1.25, enemy.hp);
        Engine.StepSeconds(1);
        // A defeated enemy is deactivated, and its 10 points reach both the score and the HUD.
        Assert.False(enemy.gameObject.active);
        Assert.Equal(10, GameManager.Instance.score);
        var hud = (ScoreDisplayNGUI)Object.FindObjectOfType(typeof(ScoreDisplayNGUI));
        // Reversing the digits puts the highest digit first, so a score of 10 reads 000010.
        Assert.Equal("000010", string.Concat(hud.digits.Reverse().Select(d => d.number)));
        var board = (ScoreAddNGUI)Object.FindObjectsOfType(typeof(ScoreAddNGUI)).Single();
        // The add board shows the 10 in its two lowest digits, with tens at index 1.
        Assert.Equal("10", $"{board.digits[1].number}{board.digits[0].number}");
    }

    [Fact]
    public void AxesMoveThePlayerInsideTheAreaTheCameraFollowsAndSwitchWeaponSwaps()
    {
        var (player, _) = Battle();
        Input.SetAxis("Horizontal", 1);
        Input.SetAxis("Vertical", -1);
        Engine.StepSeconds(6);
        // Six seconds of full right and down input pin the player to the area's corner, with z
        // unchanged at 0.
        Assert.Equal(new Vector3(10, -10, 0), player.transform.position);
        var cam = Camera.main.transform.position;
        // The camera follows only part of the way: it is right of and below the centre, but short
        // of x = 10.
        Assert.True(cam.x > 0 && cam.x < 10 && cam.y < 0);
        Input.Press("Switch Weapon");
        Engine.Step();
        // Switch Weapon activates weapon 2 and deactivates weapon 1.
        Assert.True(player.weapon2.IsActivated() && !player.weapon1.IsActivated());
    }

    [Fact]
    public void ShockwaveSpreadsAndFadesOverItsLifeThenEnds()
    {
        var prefab = Shot<ShotShockwave>();
        // With a black target color, the green channel falls from 1 toward 0 over the wave's life.
        prefab.GetComponent<ShotShockwave>().colorto = Color.black;
        var wave = InstanceManager.GetEntity().Inst(prefab, Vector3.zero, Quaternion.identity);
        Engine.StepSeconds(0.5f);
        Assert.Equal(1, wave.audio.plays);
        // Halfway through an expected life of about 1 second, the wave is 2.5 wide and its green
        // channel is about 0.5.
        Assert.Equal(2.5f, wave.transform.localScale.x, 1);
        Assert.Equal(0.5f, wave.renderer.material.color.g, 1);
        Engine.StepSeconds(0.55f);
        // After 1.05 seconds in all, the wave has been destroyed, and Unity's object-to-bool
        // conversion then gives false.
        Assert.False(wave);
    }

    [Fact]
    public void VirusShotsDrainTheShieldItRegrowsAndAtZeroTheLevelEnds()
    {
        var (player, enemy) = Battle();
        // Enemy shots now deal 14.
        enemy.GetComponent<Virus0Control>().generateShot.GetComponent<EnemyShotDefault>().damage = 14;
        Engine.StepSeconds(3.3f);
        var hurt = player.shieldPoint;
        // The maximum shield here is 30 (the item test reaches 35 by adding 5), so 16 to 17 means
        // one hit of 14 plus less than 1 point regrown.
        Assert.InRange(hurt, 16, 17);
        Engine.StepSeconds(1);
        // The shield regrows by about 1 point per second.
        Assert.InRange(player.shieldPoint, hurt + 0.9, hurt + 1.1);
        Engine.StepSeconds(10);
        Assert.Equal(0, player.shieldPoint);
        // When the shield reaches zero, the LevelSelect level is loaded.
        Assert.Equal("LevelSelect", Application.loadedLevelName);
    }

    // The HUD counter rises to the shield, then falls with it to zero; hits after that do not replay the death.
    [Fact]
    public void ShieldCounterFallsToZeroAndTheDeathPlaysOnce()
    {
        var (player, _) = Battle();
        var hud = Make<BattleShieldDisplayNGUI>();
        hud.shldDigits = Digits(hud.gameObject, 3);
        hud.maxShldDigits = Digits(hud.gameObject, 3);
        hud.shieldBar = Make<UIFilledSprite>();
        hud.shieldEffect = Make<ParticleSystem>();
        // Waits until the HUD counter has risen to show the shield.
        Engine.StepSeconds(6.5f);
        Assert.True(hud.shieldBar.fillAmount > 0.3f);
        // Three hits of 40 deal 120, more than the shield holds; the damage is passed as a double
        // in the hashtable.
        for (int i = 0; i < 3; i++) player.SendMessage("ApplyDamage", new System.Collections.Hashtable { { "hit", Vector3.zero }, { "damage", 40.0 } });
        Engine.StepSeconds(1.5f);
        Assert.All(hud.shldDigits, d => Assert.Equal(0, d.number));
        Assert.True(hud.shieldBar.fillAmount < 1f / 30);
        // Only one Dead Effect object exists, even though a hit still arrives after the shield is
        // empty.
        Assert.Single(Object.FindObjectsOfType(typeof(GameObject)), o => o.name.Contains("Dead Effect"));
    }

    [Fact]
    public void ItemsDriftToThePlayerAndEachKindCounts()
    {
        var (player, _) = Battle();
        var spear = ((GameObject)Resources.Load("Weapon Spear")).GetComponent<WeaponCommon>();
        PlayerPrefs.SetInt("Weapon Spear", 1);
        Resources.Register("Class Weapon", Engine.Prefab("Class Weapon", g => g.AddComponent<ClassWeapon>().weapons = new[] { spear }));
        Engine.Step();
        // One item of each of five kinds is placed at (1, 1, 20), ahead of the player, for it to
        // collect.
        foreach (var t in new[] { typeof(ItemBoost), typeof(ItemShield), typeof(ItemWeapon), typeof(ItemDecidedWeapon), typeof(ItemLevelUpWeapon) })
            InstanceManager.GetEntity().Inst(Engine.Prefab(t.Name, g =>
            {
                g.AddComponent<SphereCollider>().isTrigger = true;
                var item = g.AddComponent(t);
                if (item is ItemShield s) s.shieldValue = 5;
                if (item is ItemWeapon w) w.weaponLevel = 2;
                if (item is ItemDecidedWeapon d) d.weapon = spear;
            }), new Vector3(1, 1, 20), Quaternion.identity);
        Engine.StepSeconds(2.5f);
        Assert.Equal(0.1, GameManager.Instance.boost, 6);
        // The shield item's 5 raises the maximum shield from 30 to 35.
        Assert.Equal(35, player.maxShieldPoint);
        Assert.Equal(5, GameManager.Instance.acqItemShield);
        // The weapon item's level of 2 is counted under index 2.
        Assert.Equal(1, GameManager.Instance.acqItemWeapon[2]);
        // The spear, the only weapon Class Weapon lists, is expected twice in the decided-weapon
        // list.
        Assert.Equal(new[] { spear.gameObject, spear.gameObject }, GameManager.Instance.acqDecidedWeapon);
    }
}
