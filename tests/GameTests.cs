using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

// The engine stand-in keeps its state in statics.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    // The street one frame after StartGame, every script awake; the man stands at (0, -4).
    private static Man Street()
    {
        Scenes.Open();
        Scenes.Find<MainMenuManagerr>().StartGame();
        Engine.Step();
        Engine.Step();
        return Scenes.Find<Man>();
    }

    private static void Run(int steps, params KeyCode[] keys)
    {
        for (int i = 0; i < steps; i++)
        {
            Engine.Step(keys);
        }
    }

    private static void Shoot(int times)
    {
        for (int i = 0; i < times; i++)
        {
            // Releasing Space for a frame lets the next press count as down again, so each pass is
            // one shot.
            Engine.Step(KeyCode.Space);
            Engine.Step();
        }
    }

    private static GameObject Drop(GameObject prefab, float x, float y)
    {
        return MonoBehaviour.Instantiate(prefab, new Vector3(x, y), Quaternion.identity);
    }

    private static TextMeshProUGUI Text<T>() where T : Component
    {
        return Scenes.Find<T>().GetComponent<TextMeshProUGUI>();
    }

    [Fact]
    public void StartGameLoadsTheStreet()
    {
        Scenes.Open();
        Assert.Equal("MainMenu", Engine.SceneName);
        Scenes.Find<MainMenuManagerr>().StartGame();
        Engine.Step();
        Assert.Equal("Street", Engine.SceneName);
    }

    [Fact]
    public void QuitGameQuitsTheApplication()
    {
        Scenes.Open();
        Scenes.Find<MainMenuManagerr>().QuitGame();
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void ManWalksLeftAndRight()
    {
        Man man = Street();
        Run(50, KeyCode.D);
        // Fifty frames are one second, so the man is expected to cover 6 units a second. Then 25
        // frames of A bring him back 3, and both keys together leave him where he is.
        Assert.Equal(6, man.transform.position.x, 3);
        Run(25, KeyCode.A);
        Assert.Equal(3, man.transform.position.x, 3);
        Run(25, KeyCode.A, KeyCode.D);
        Assert.Equal(3, man.transform.position.x, 3);
        Assert.Equal(-4, man.transform.position.y);
    }

    [Fact]
    public void ShootingSpendsAmmoOnABulletThatGoesUpForThreeSeconds()
    {
        Man man = Street();
        Engine.Step(KeyCode.Space);
        // The first Space frame in the awake street fires once: 20 rounds become 19.
        Assert.Equal(19, man.GetGun().GetAmmo());
        GameObject bullet = Engine.Objects.Single(o => o.name == "Bullet");
        Run(50);
        Assert.Equal(-3, bullet.transform.position.y, 3);
        Run(99);
        // Three seconds are 150 frames after the shot, so the bullet is still there after 149
        // frames and gone after the 150th.
        Assert.Contains(bullet, Engine.Objects);
        Run(1);
        Assert.DoesNotContain(bullet, Engine.Objects);
    }

    [Fact]
    public void AmmoCounterShowsTheAmmoGreenAndRedAtZero()
    {
        Street();
        Shoot(19);
        // Nineteen shots leave 1 of 20 rounds; the twentieth empties the gun.
        Assert.Equal("1", Text<AmmoCounter>().text);
        Assert.Equal(Color.green, Text<AmmoCounter>().color);
        Shoot(1);
        Assert.Equal("0", Text<AmmoCounter>().text);
        Assert.Equal(Color.red, Text<AmmoCounter>().color);
    }

    [Fact]
    public void CaughtAmmoReloadsTheGunByFiveUpToTwenty()
    {
        Man man = Street();
        Shoot(7);
        // Seven shots leave 13 rounds. Then 25 frames at 6 units a second bring the man to x 3,
        // under the drop. One catch gives 18; the next would give 23 but stops at 20.
        Run(25, KeyCode.D);
        Drop(Scenes.AmmoPrefab, 3, -2);
        Run(30);
        Assert.Equal(18, man.GetGun().GetAmmo());
        Assert.Equal(0, Scenes.Count("Ammo"));
        Drop(Scenes.AmmoPrefab, 3, -2);
        Run(30);
        Assert.Equal(20, man.GetGun().GetAmmo());
    }

    [Fact]
    public void CaughtPointsRaiseTheScore()
    {
        Street();
        Drop(Scenes.PointsPrefab, 0, -3);
        // The pickup starts 1 unit above the man, where the 1 by 1 boxes touch without
        // overlapping, so it must fall a little before it is caught.
        Run(5);
        Assert.Equal("1", Text<Score>().text);
        Assert.Equal(0, Scenes.Count("Points"));
    }

    [Fact]
    public void BulletDestroysABomb()
    {
        Street();
        Shoot(1);
        Run(50);
        // The rising bullet meets the falling bomb before the bomb reaches the man. The first
        // assert checks that no bomb reached him and brought back the menu.
        Drop(Scenes.BombPrefab, 0, 1);
        Run(60);
        Assert.Equal("Street", Engine.SceneName);
        Assert.Equal(0, Scenes.Count("Bomb"));
        Assert.Equal(0, Scenes.Count("Bullet"));
    }

    [Fact]
    public void BombTouchingTheManBringsBackTheMenu()
    {
        Street();
        Drop(Scenes.BombPrefab, 0, 0);
        // Bombs fall at least 4 units a second, so 50 frames bring one from y 0 down to the man at
        // y -4.
        Run(50);
        Assert.Equal("MainMenu", Engine.SceneName);
    }

    [Fact]
    public void AsteroidChangesColourWhenHit()
    {
        Street();
        SpriteRenderer sprite = Scenes.Find<Asteroid>().GetComponent<SpriteRenderer>();
        Color start = sprite.color;
        Shoot(1);
        Run(60);
        Assert.NotEqual(start, sprite.color);
    }

    [Fact]
    public void PickupLeavingTheViewIsDestroyed()
    {
        Street();
        GameObject ammo = Drop(Scenes.AmmoPrefab, 8, 0);
        // At the slowest fall of 2 units a second, 150 frames carry the pickup 6 units, to y -6.
        // That is past the view's bottom edge at -5 plus half its height, and x 8 keeps it away
        // from the man.
        Run(150);
        Assert.DoesNotContain(ammo, Engine.Objects);
    }

    [Fact]
    public void NoShotWithoutAmmo()
    {
        Man man = Street();
        Shoot(21);
        // Twenty shots empty the gun and the 21st fires nothing. The 42 frames are well under a
        // bullet's 3 seconds, so all 20 bullets still exist.
        Assert.Equal(0, man.GetGun().GetAmmo());
        Assert.Equal(20, Scenes.Count("Bullet"));
    }

    [Fact]
    public void BulletCatchingAPickupIsDestroyedWithIt()
    {
        Street();
        Shoot(1);
        Run(25);
        Drop(Scenes.PointsPrefab, 0, -1.5f);
        Run(30);
        Assert.Equal(0, Scenes.Count("Points"));
        Assert.Equal(0, Scenes.Count("Bullet"));
        // The pickup still scores even though a bullet caught it.
        Assert.Equal("1", Text<Score>().text);
    }

    [Fact]
    public void SpawnersDropAtTheTopOfTheStreet()
    {
        Street();
        // Step 0 stands for the start, so the first ammo drop must also come 100 to 250 frames in.
        List<(string name, int step, float x)> drops = new List<(string, int, float)> { ("Ammo", 0, 0) };
        for (int step = 1; step <= 1500; step++)
        {
            // The man walks off the street, out of the bombs' way; what stands at y = 6 has just been dropped.
            Engine.Step(KeyCode.A);
            // A drop made during a frame's Update or coroutines is moved only by a later frame's
            // physics, so it stands at y 6 exactly once.
            drops.AddRange(Engine.Objects.Where(o => o.transform.position.y == 6).Select(o => (o.name, step, o.transform.position.x)));
        }
        // Range(-7, 14) is the whole numbers -7 through 6.
        Assert.All(drops, d => Assert.Contains(d.x, Enumerable.Range(-7, 14).Select(x => (float)x)));
        int[] Steps(string name) => drops.Where(d => d.name == name).Select(d => d.step).ToArray();
        // Over 1500 frames, points come every 100 frames (2 s) and bombs every 150 (3 s). Ammo
        // comes 2 to 5 seconds apart, in whole seconds.
        Assert.Equal(Enumerable.Range(1, 15).Select(i => i * 100), Steps("Points"));
        Assert.Equal(Enumerable.Range(1, 10).Select(i => i * 150), Steps("Bomb"));
        Assert.All(Steps("Ammo").Zip(Steps("Ammo").Skip(1), (a, b) => b - a), gap => Assert.Contains(gap, new[] { 100, 150, 200, 250 }));
    }

    [Fact]
    public void FallSpeedsAndBombSizesStayInTheirRanges()
    {
        Street();
        // Out of the view, far apart.
        GameObject[] pickups = Enumerable.Range(0, 100).Select(i => Drop(i % 2 == 0 ? Scenes.AmmoPrefab : Scenes.PointsPrefab, 10 * i, 20)).ToArray();
        GameObject[] bombs = Enumerable.Range(0, 50).Select(i => Drop(Scenes.BombPrefab, 10 * i, 30)).ToArray();
        // One frame runs Awake and Start of every drop, after which their speeds and sizes are
        // checked.
        Engine.Step();
        Assert.All(pickups, o => Assert.InRange(o.GetComponent<Rigidbody2D>().velocity.y, -5, -2));
        Assert.All(bombs, o => Assert.InRange(o.GetComponent<Rigidbody2D>().velocity.y, -8, -4));
        Assert.All(bombs, o => Assert.InRange(o.transform.localScale.x, 0.5f, 3));
        // Bombs are scaled evenly, with matching width and height.
        Assert.All(bombs, o => Assert.Equal(o.transform.localScale.x, o.transform.localScale.y));
    }
}
