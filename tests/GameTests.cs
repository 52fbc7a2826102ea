/*
 * Tests drive the example scene through Program.Build and Program.Step, the same text lines the
 * console host reads. They then check positions, velocities, health and spawns through
 * GameObject.Find, tag lookups and the scripts' public fields. Each test rebuilds the scene first,
 * because Build resets the Engine's static frame count and object list. Scene(x) gives a started
 * zombie at rest at a chosen x.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// One class: the tests share one scene, so they run one after another.
public class GameTests
{
    static Transform T(string name) => GameObject.Find(name).transform;
    static PlayerMove Player => T("Police_Simi_Man").GetComponent<PlayerMove>();
    static ZombiMove[] Zombis => GameObject.FindGameObjectsWithTag("zombi").Select(z => z.GetComponent<ZombiMove>()).ToArray();
    /// <summary>
    /// The default input holds no horizontal axis, no jump and no shot, with the mouse at (5, 0).
    /// </summary>
    static void Step(int frames, string input = "0 0 0 5 0") => Program.Step(frames + " " + input);

    // The example's scene, its first zombie started and put at rest at x.
    static ZombiMove Scene(float x)
    {
        Program.Build();
        // Single throws unless exactly one live object is tagged zombi after these two frames; the
        // prefab removed by Build carries the same tag but is no longer in the object list.
        Step(2);
        var zombi = Zombis.Single();
        (zombi.transform.position, zombi.RD.velocity) = (new Vector3(x, 0), default);
        return zombi;
    }

    [Fact]
    public void RunAndJump()
    {
        Scene(30);
        Step(11, "1 1 0 5 0");
        Assert.Equal((5f, 1f, true), (Player.Rigidbody.velocity.x, Player.transform.position.x, Player.transform.position.y > 0.4f));
    }

    [Fact]
    public void CameraTrailsPlayerAndMouseByOneFrame()
    {
        Program.Build();
        Step(2, "0 0 0 3 1");
        Assert.Equal("(1.50, 1.50, -10.00)", T("Main Camera").position.ToString());
    }

    [Fact]
    public void AimFacesTheMouseSide()
    {
        Program.Build();
        Step(1, "0 0 0 3 5");
        Assert.Equal((-0.4f, 0, 45f, "(3.00, 5.00, 0.00)"), (Player.transform.localScale.x, Player.Flip180, T("gun").rotation.eulerAngles.z, T("pointer").position.ToString()));
        Step(1, "0 0 0 -20 0");
        Assert.Equal((0.4f, 180), (Player.transform.localScale.x, Player.Flip180));
    }

    [Fact]
    public void ShotFliesTowardFbsAndIsRemovedAfterTwoSeconds()
    {
        Scene(30);
        Step(5, "0 0 0 -5 0");
        var aim = (Vector2)(T("fbs").position - T("bulitSpawn").position).normalized * 20;
        // The shot key reaches only the first of these two frames, since presses are cleared after
        // each frame.
        Step(2, "0 0 1 -5 0");
        var bulit = T("bulit");
        Assert.Equal((aim, null), (bulit.GetComponent<Rigidbody2D>().velocity, bulit.parent));
        Step(99);
        // Comparing with null goes through Object's ==, which is true once the object is destroyed
        // even though the reference remains.
        Assert.False(bulit == null);
        Step(1);
        Assert.True(bulit == null);
    }

    [Fact]
    public void ZombiContactHurtsEveryOtherFrameAndHealthComesBack()
    {
        var zombi = Scene(0.5f);
        // Select is lazy: the frames run while Assert.Equal reads the health after 2, 3 and 4
        // frames.
        var health = new[] { 2, 1, 1 }.Select(frames => { Step(frames); return Player.Player_Helth; });
        Assert.Equal(new[] { 90, 90, 80 }, health);
        zombi.transform.position = new Vector3(50, 0);
        Step(26);
        // 1.62 is 2, the bar's built x scale, times 81/100.
        Assert.Equal((81, 1.62f), (Player.Player_Helth, T("Player_HelthBar").localScale.x));
    }

    [Fact]
    public void ZombiChasesAndJumpsOnlyAtAWallAheadOrAtThePlayersX()
    {
        // Each case gives the start x, the expected x scale, the flip and whether the zombie
        // jumps. The wall at x 5 lies within the 2-unit rays from both 7 and 3, but only from 7 is
        // it on the player's side. The x velocity is expected to be 0 only at the player's x.
        foreach (var (x, scale, flip, jumps) in new[] { (7f, 1f, 180, true), (3f, 1f, 180, false), (-3f, -1f, 0, false), (0f, -1f, 0, true) })
        {
            var zombi = Scene(x);
            Step(1);
            Assert.Equal((scale, flip, x == 0 ? 0 : -scale, jumps), (zombi.transform.localScale.x, zombi.flip180, zombi.RD.velocity.x, zombi.RD.velocity.y > 0));
        }
    }

    [Fact]
    public void HeadLooksAtThePlayer()
    {
        Scene(2.5f);
        Step(1);
        Assert.Equal(45, T("hed").rotation.eulerAngles.z, 1);
    }

    /// <summary>
    /// One frame of rightward input, 24 idle frames, then 8 frames with the shot pressed on the
    /// first only.
    /// </summary>
    static void HeadShot(ZombiMove zombi, float health)
    {
        zombi.Helth = health;
        Step(1, "0 1 0 5 0");
        Step(24);
        Step(8, "0 0 1 5 0");
    }

    [Fact]
    public void BodyAndHeadHitsWoundAndOnlyHitsShrinkTheBar()
    {
        var zombi = Scene(4);
        Step(20, "0 0 1 5 0");
        zombi.transform.position = new Vector3(0.5f, 0);
        Step(1);
        Assert.Equal((66f, 0.66f), (zombi.Helth, T("Helth_Bar").localScale.x));
        HeadShot(zombi = Scene(3), 100);
        Assert.Equal((33f, 0.33f), (zombi.Helth, T("Helth_Bar").localScale.x));
    }

    [Fact]
    public void KillingHeadShotThrowsTheHeadAndTheZombiIsRemoved()
    {
        var zombi = Scene(3);
        HeadShot(zombi, 50);
        var hed = T("hed");
        // The angle is taken now so that, 249 frames later, the head can be shown not to have
        // turned.
        var angle = hed.rotation.eulerAngles.z;
        Assert.False(zombi.Helth != 0 || zombi.ZombiCollider.enabled || zombi.RD.freezeRotation || zombi.Helth_Bar.activeSelf || hed.parent != null);
        Assert.True(hed.GetComponent<Rigidbody2D>().velocity.y > 0 && GameObject.Find("BloodSpray") != null);
        Step(249);
        Assert.True(zombi.transform.position.y < -10 && angle == hed.rotation.eulerAngles.z);
        Step(1);
        Assert.True(zombi == null);
        Step(150);
        Assert.True(hed == null);
    }

    [Fact]
    public void WaveStartsWhenNoZombiIsLeftWithOneMoreAtAllSpawnPoints()
    {
        Scene(30).Helth = 0;
        Step(250);
        var spawner = T("spawner").GetComponent<ZombiSpawner>();
        Assert.Equal(1, spawner.Waves);
        Step(2);
        Assert.Equal((2, 2, 3), (spawner.Waves, Zombis.Length, spawner.Forcast));
        spawner.Waves = 39;
        Zombis.ToList().ForEach(z => Object.Destroy(z.gameObject));
        Step(2);
        Assert.Equal(new float[] { 10, 12, 14, 16 }, Zombis.Select(z => z.transform.position.x).Distinct().Order());
        Assert.All(Zombis, z => Assert.Null(z.transform.parent));
    }

    [Fact]
    public void GizmosDrawBothWallRaysInRed()
    {
        var x = Scene(30).transform.position.x;
        Step(1);
        // The rays start 0.1 below the zombie, the RayCastdowner set in Build, and reach 2 units
        // each way, its RayCastDistanse.
        Assert.Equal(new[] { (Color.red, new Vector3(x, -0.1f), new Vector3(x - 2, -0.1f)), (Color.red, new Vector3(x, -0.1f), new Vector3(x + 2, -0.1f)) }, Engine.lines);
    }
}
