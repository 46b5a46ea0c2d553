/*
 * Drives the weapon and skin assembly menu through simulated clicks, then checks what it saves to
 * PlayerPrefs and what it shows. Each test first registers weapons and skins through MenuAssets
 * and sets ownership counts in PlayerPrefs, and only then calls Open, which builds the menu scene
 * and steps the engine. Pick taps the selector that carries a named weapon, going through the menu
 * camera. Click taps a GUITexture button from its screen-fraction position.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// Engine assets the menus load, built and registered as the engine's asset store would hold them
// (shared by AssembleTests and ResultTests).
static class MenuAssets
{
    /// <summary>
    /// Builds the prefab with the given components and registers it with Resources under the same
    /// path, then returns it so callers can set its fields.
    /// </summary>
    public static GameObject Register(string path, params Type[] components)
    {
        var go = Engine.Prefab(path, g => { foreach (var t in components) g.AddComponent(t); });
        Resources.Register(path, go);
        return go;
    }

    // Weapon prefabs by name, each a Spear whose shot deals 20, and "Class Weapon" listing them.
    public static ClassWeapon Weapons(params string[] names)
    {
        // A single shot prefab, dealing 20, is shared by every weapon made in this call.
        var shot = Register("Shot", typeof(ShotDefault));
        shot.GetComponent<ShotDefault>().damage = 20;
        var weapons = names.Select(n => Register(n, typeof(WeaponSpear), typeof(Animation)).GetComponent<WeaponCommon>()).ToArray();
        // The tuple sets two things on each weapon: one empty name texture and the shared shot.
        foreach (var w in weapons) (w.nameTextures, w.GetComponent<WeaponSpear>().shot) = (new Texture2D[1], shot);
        // The weapons are listed in the order the names were given.
        var c = Register("Class Weapon", typeof(ClassWeapon)).GetComponent<ClassWeapon>();
        c.weapons = weapons;
        return c;
    }

    public static SkinCommon[] Skins(params string[] names)
    {
        var skins = names.Select(n => Register(n, typeof(SkinCommon)).GetComponent<SkinCommon>()).ToArray();
        // Each skin's name and its material's name both equal the prefab name, so the saved skin
        // name and the worn material can be checked with the same string.
        foreach (var s in skins) (s.skinName, s.skinMaterial) = (s.name, new Material { name = s.name });
        // Index 0 is the first skin, which is Skin Default in these tests.
        Register("Class Skin", typeof(ClassSkin)).GetComponent<ClassSkin>().skins = skins;
        return skins;
    }
}

public class AssembleTests : GameTest
{
    /// <summary>
    /// Set by Open; every test reads the menu from here after opening.
    /// </summary>
    TouchPadMenuAssemble menu;
    /// <summary>
    /// The preview body, whose children Armature/root and Armature/orcaBody the tests look up by
    /// path.
    /// </summary>
    GameObject body;

    // The assemble scene: the menu with its camera, buttons and the preview body, over the owned weapons' list.
    void Open()
    {
        // The selector and level prefabs are registered before the menu is made.
        MenuAssets.Register("Weapon Selector", typeof(MeshRenderer), typeof(BoxCollider), typeof(WeaponSelector));
        MenuAssets.Register("Weapon Level", typeof(MeshRenderer));
        body = new GameObject("Orca");
        var armature = new GameObject("Armature");
        armature.transform.parent = body.transform;
        new GameObject("root").transform.parent = armature.transform;
        var orca = new GameObject("orcaBody");
        orca.AddComponent<MeshRenderer>();
        orca.transform.parent = armature.transform;
        menu = Make("Menu", typeof(Camera), typeof(ParticleSystem), typeof(TouchPadMenuAssemble)).GetComponent<TouchPadMenuAssemble>();
        // Pick turns selector positions into taps through this camera, so its placement decides
        // where those taps land on screen.
        menu.transform.position = new Vector3(0, -1, -10);
        (menu.mainBody, menu.regenerationParticle) = (body, menu.particleSystem);
        (menu.texButtonAttack1, menu.texButtonAttack2) = (Button(new GameObject("Attack 1"), 0.25f, 0.2f), Button(new GameObject("Attack 2"), 0.75f, 0.2f));
        menu.skinChangeButton = Button(new GameObject("Skin"), 0.9f, 0.9f);
        (menu.upButton, menu.downButton) = (Button(new GameObject("Up"), 0.1f, 0.9f), Button(new GameObject("Down"), 0.1f, 0.1f));
        (menu.texActiveAttack1, menu.texActiveAttack2, menu.weaponLVTex) = (new Texture2D[1], new Texture2D[1], new Texture2D[8]);
        menu.priorityButtons = new GUITexture[0];
        Engine.Step(3);
    }

    /// <summary>
    /// GUITexture positions are fractions of the screen, so x and y (y after adding shiftY) are
    /// multiplied by the screen size to get pixels.
    /// </summary>
    static void Click(GUITexture button, float shiftY = 0) =>
        Input.Click(new Vector3(button.transform.position.x * Screen.width, (button.transform.position.y + shiftY) * Screen.height, 0));

    void Pick(string weapon)
    {
        // Single throws if no selector, or more than one, carries that weapon name, so each weapon
        // must be offered exactly once.
        var selector = UnityEngine.Object.FindObjectsOfType(typeof(WeaponSelector)).Cast<WeaponSelector>().Single(s => s.weapon.name == weapon);
        Input.Click(menu.camera.WorldToScreenPoint(selector.transform.position));
        Engine.Step(2);
    }

    [Fact]
    public void AssigningWeaponsAndSkinSavesTheirNames()
    {
        MenuAssets.Weapons("Weapon Spear A", "Weapon Arrow A", "Weapon Whip A");
        MenuAssets.Skins("Skin Default", "Skin Red");
        // An item's count is kept in PlayerPrefs under its prefab name; here the whip and the red
        // skin get 1.
        PlayerPrefs.SetInt("Weapon Whip A", 1);
        PlayerPrefs.SetInt("Skin Red", 1);
        Open();

        // The whip is picked and put on an attack button; the spear is picked last, before the
        // skin button is tapped.
        Pick("Weapon Whip A");
        Click(menu.texButtonAttack2, 0.6f); // the attack buttons are tested 60% of the height lower
        Engine.Step();
        Pick("Weapon Spear A");
        Click(menu.skinChangeButton);
        Engine.Step();

        // These keys are the ones BattleTests sets to choose the player's two weapons and skin.
        Assert.Equal("Weapon Whip A", PlayerPrefs.GetString("Weapon 1 Name"));
        Assert.Equal("Weapon Spear A", PlayerPrefs.GetString("Weapon 2 Name"));
        Assert.Equal("Skin Red", PlayerPrefs.GetString("Skin Name"));
        // The weapon picked last is the one shown, parented under the body's root bone.
        Assert.Equal("Weapon Spear A", menu.attachingWeapon.name);
        Assert.Same(body.transform.Find("Armature/root"), menu.attachingWeapon.transform.parent);
    }

    // Spear: 3 shots of 20 = power 60; the pickups set the level (rate +0.25 each) and the pickups still needed.
    [Theory]
    [InlineData(4, 1.25f, 2)]  // level 1 of {0,3,6,10,15}: 6 - 4 to go
    [InlineData(12, 1.5f, 0)]  // level 3 capped at maxWeaponLevel 2: nothing more to reach
    public void SpecBarsFollowPickups(int pickups, float rate, int toNextLevel)
    {
        MenuAssets.Weapons("Weapon Spear A", "Weapon Arrow A");
        MenuAssets.Skins("Skin Default");
        PlayerPrefs.SetInt("Weapon Spear A", pickups);
        Open();
        var spec = Make<WeaponSpecIndicater>();
        spec.assemble = menu;
        (spec.powerNGUI, spec.powerAddNGUI, spec.fireRateNGUI, spec.totalPowerNGUI, spec.totalPowerAddNGUI, spec.RangeNGUI) =
            (Make<UIFilledSprite>(), Make<UIFilledSprite>(), Make<UIFilledSprite>(), Make<UIFilledSprite>(), Make<UIFilledSprite>(), Make<UIFilledSprite>());
        (spec.lvupExp1, spec.lvupExp10) = (Digits(), Digits());
        Engine.Step(2);

        // Bars are measured against 300. The spear's power of 60 gives 0.2, and at level 1 the
        // added bar is 60 × 1.25 / 300 = 0.25.
        Assert.Equal(60 / 300f, spec.powerNGUI.fillAmount, 4);
        Assert.Equal(60 * rate / 300f, spec.powerAddNGUI.fillAmount, 4);
        // lvupExp10 and lvupExp1 show the tens and units of the pickups still needed; both cases
        // need fewer than 10, so tens stays 0.
        Assert.Equal(0, spec.lvupExp10.number);
        Assert.Equal(toNextLevel, spec.lvupExp1.number);
    }

    /// <summary>
    /// A Digit whose ten slots hold objects named 0 to 9, one for each value it can show.
    /// </summary>
    static Digit Digits()
    {
        var d = Make<Digit>();
        for (int i = 0; i < 10; i++) d.digits[i] = new GameObject(i.ToString());
        return d;
    }

    [Fact]
    public void UnownedSkinIsNotOffered()
    {
        MenuAssets.Weapons("Weapon Spear A", "Weapon Arrow A");
        var skins = MenuAssets.Skins("Skin Default", "Skin Red", "Skin Blue");
        Resources.Register("skinHalfFallen", new Material { name = "skinHalfFallen" });
        // Only Skin Blue gets a count, so Skin Red stays unowned even though it is the saved name.
        PlayerPrefs.SetInt("Skin Blue", 1);
        PlayerPrefs.SetInt("Level5-1", 0);
        PlayerPrefs.SetString("Skin Name", "Skin Red"); // saved but not owned: the first skin is worn
        Open();
        var orca = body.transform.Find("Armature/orcaBody").renderer;
        Assert.Equal("skinHalfFallen", orca.material.name); // the first skin once Level5-1 is cleared

        // One tap of the skin button is expected to skip the unowned red skin and wear the blue
        // one.
        Click(menu.skinChangeButton);
        Engine.Step();

        Assert.Equal("Skin Blue", PlayerPrefs.GetString("Skin Name"));
        Assert.Same(skins[2].skinMaterial, orca.material);
    }
}
