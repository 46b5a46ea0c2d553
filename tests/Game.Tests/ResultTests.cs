using System.Collections;
using System.Linq;
using UnityEngine;
using Xunit;

public class ResultTests : GameTest
{
    // What the level left in GameManager, then the "LevelResult" scene with its weapon list.
    static LevelResultWpnList Result(int baseLevel, Hashtable pickups, int shield, params GameObject[] decided)
    {
        var gm = GameManager.Instance;
        (gm.ItemBaseLevel, gm.acqItemWeapon, gm.acqItemShield) = (baseLevel, pickups, shield);
        gm.acqDecidedWeapon.AddRange(decided);
        MenuAssets.Register("Name Plate Weapon", typeof(MeshRenderer));
        LevelResultWpnList list = null;
        Engine.RegisterScene("LevelResult", () => list = Make<LevelResultWpnList>());
        Engine.LoadLevelNow("LevelResult");
        Engine.Step();
        return list;
    }

    [Fact]
    public void PickupsAddToSavedCountsAndShield()
    {
        var weapons = MenuAssets.Weapons("Weapon Spear A", "Weapon Arrow A", "Weapon Whip A");
        (weapons.acqProbabilityLv1, weapons.acqProbabilityLv2) = (new[] { 1f, 0, 0 }, new[] { 0, 0, 1f });
        MenuAssets.Skins("Skin Default");
        PlayerPrefs.SetInt("Weapon Whip A", 2);

        // Two pickups of level 1 on a level of base 1 draw from the level 2 table; the Arrow was picked up as is.
        var list = Result(1, new Hashtable { [1] = 2 }, 15, weapons.weapons[1].gameObject);

        Assert.Equal(4, PlayerPrefs.GetInt("Weapon Whip A"));
        Assert.Equal(1, PlayerPrefs.GetInt("Weapon Arrow A"));
        Assert.Equal(0, PlayerPrefs.GetInt("Weapon Spear A"));
        Assert.Equal(45, PlayerPrefs.GetInt("ShieldPoint")); // 30 at first
        Assert.Equal(new[] { "LVUP Plate(Clone)", "EXP Plate(Clone)", "New Plate(Clone)" },
            list.transform.Cast<Transform>().Select(t => t.name).Where(n => !n.StartsWith("Name")));
        Assert.Equal("LevelResult", Application.loadedLevelName);
        Assert.Empty(GameManager.Instance.acqItemWeapon);
        Assert.Empty(GameManager.Instance.acqDecidedWeapon);
        Assert.Equal(0, GameManager.Instance.acqItemShield);
    }

    // A draw where the Arrow (listed last) always wins unless it is owned: owned weapons weigh 0.8.
    [Theory]
    [InlineData(0, 0)]
    [InlineData(1, 11)]
    public void OwnedWeaponsAreDrawnLessOften(int arrowOwned, int spears)
    {
        MenuAssets.Weapons("Weapon Spear A", "Weapon Arrow A").acqProbabilityLv1 = new[] { 1f, 1f };
        MenuAssets.Skins("Skin Default");
        PlayerPrefs.SetInt("Weapon Arrow A", arrowOwned);
        Random.seed = 7;

        Result(0, new Hashtable { [0] = 40 }, 0);

        Assert.Equal(spears, PlayerPrefs.GetInt("Weapon Spear A"));
        Assert.Equal(40 + arrowOwned, PlayerPrefs.GetInt("Weapon Spear A") + PlayerPrefs.GetInt("Weapon Arrow A"));
        Assert.Equal(1, PlayerPrefs.GetInt("RandomWeaponGotNumber")); // one weapon new to the player, however often drawn
    }

    // Nothing won: the shield is still raised within its cap (200, +50 per owned skin, +100 once Level5-1 is cleared).
    [Theory]
    [InlineData(0, -1, 200)]
    [InlineData(1, -1, 250)]
    [InlineData(0, 0, 300)]
    public void ShieldCapHoldsAndNothingWonGoesToLevelSelect(int redOwned, int level5_1, int cap)
    {
        MenuAssets.Weapons("Weapon Spear A");
        MenuAssets.Skins("Skin Default", "Skin Red");
        PlayerPrefs.SetInt("Skin Red", redOwned);
        PlayerPrefs.SetInt("Level5-1", level5_1);
        PlayerPrefs.SetInt("ShieldPoint", 190);

        Result(1, new Hashtable(), 500);

        Assert.Equal(cap, PlayerPrefs.GetInt("ShieldPoint"));
        Assert.Equal("LevelSelect", Application.loadedLevelName);
    }
}
