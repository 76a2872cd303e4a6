/*
 * The player's jobs: running, jumping, walls, dash, scan, slow time, the katana, health, the
 * camera and moving platforms, played in the example's levels.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

/// <summary>
/// Tests the player's abilities by starting a scene of the example, playing input lines through
/// Play, and checking velocities, positions, components and statics afterwards. In each input line
/// the leading number is a count of steps, followed by the inputs held over them; a bare number
/// holds nothing. Because Play.Start clears every static field of the game's assembly, a test can
/// call it again partway through for a clean comparison run. Tests never run in parallel, since the
/// scene, the statics and Time are shared.
/// </summary>
public class PlayerTests
{
    /// <summary>
    /// The shockwave material is read by both the scan and slow-time tests, which check how far
    /// _WaveDistanceFromCenter has run: near 0 when the wave starts, 1 when it is done.
    /// </summary>
    private static Material Wave => Get<SpriteRenderer>("Shockwave").material;

    [Fact]
    public void RunningAcceleratesDeceleratesFlipsAndLoopsItsSound()
    {
        Start("Level 1");
        // An input of 0.4 leaves the player at x = 0, so input that small does not move it.
        Run("1", "5 Horizontal=0.4");
        Assert.Equal(0f, Player.position.x);
        Run("9 Horizontal=1");
        Assert.InRange(Velocity.x, 3f, 7f);
        AudioSource running = Get<AudioLoopController>("Player").audioSource;
        Assert.Equal((true, true), (running.isPlaying, running.loop));
        Assert.True(Get<Animator>("Player").GetBool("isRunning"));
        Run("30 Horizontal=1");
        Assert.Equal(10f, Velocity.x);
        Run("1");
        // One step with no input takes 5/60 off the top speed of 10, so the expected velocity is
        // about 9.9167, within 0.001.
        Near(10f - 5f / 60, Velocity.x, 0.001f);
        Assert.False(running.isPlaying);

        // The 120 idle steps let the player come to rest before it turns left; the flip has to
        // show on the transform, the sprite and the katana.
        Run("120", "2 Horizontal=-1");
        Assert.Equal(-1f, Player.localScale.x);
        Assert.True(Get<SpriteRenderer>("Player").flipX);
        Assert.Equal(-1f, Find("Katana").transform.localScale.x);
    }

    [Fact]
    public void JumpShortHopDoubleJumpAndLandingRestoresIt()
    {
        Start("Level 1");
        Run("5", "1 Jump");
        Assert.Equal(5f, Velocity.y);
        Assert.True(Get<PlayerMovement>("Player").jumpSound.isPlaying);
        Run("29 Jump");
        float held = Player.position.y;
        // A fresh run in which Jump is held for 10 steps instead of 30 must peak at least 0.2
        // lower, showing that an early release cuts the jump short.
        Start("Level 1");
        Run("5", "10 Jump", "20");
        Assert.True(Player.position.y < held - 0.2f);

        Run("1 Jump");
        Assert.Equal(5f, Velocity.y);
        // A second press one step later does not give the full 5 again.
        Run("1", "1 Jump");
        Assert.True(Velocity.y < 4.9f);
        Run("90");
        Near(new Vector2(0, 0.5f), Player.position);
        Assert.Equal(Vector2.zero, Velocity);
        // Landing brings the player back to rest at (0, 0.5) and restores the extra jump, so
        // another jump two steps after the first gives 5 again, and a third press does not.
        Run("1 Jump", "2", "1 Jump");
        Assert.Equal(5f, Velocity.y);
        Run("2", "1 Jump");
        Assert.True(Velocity.y < 4.9f);
    }

    [Fact]
    public void CoyoteTimeJumpsFromTheGroundAndABufferedJumpFiresOnLanding()
    {
        Start("Level 1");
        Run("5");
        Teleport(0, 3);
        // After 20 steps of falling from y = 3, neither press gives a full jump.
        Run("20", "1 Jump", "15", "1 Jump");
        Assert.True(Velocity.y < 4.9f);

        Start("Level 1");
        Run("5");
        Teleport(0, 3);
        // The same presses, with the first coming 3 steps after the drop, do leave 5 on the last
        // press.
        Run("3", "1 Jump", "15", "1 Jump");
        Assert.Equal(5f, Velocity.y);
        Run("15", "1 Jump");
        Assert.True(Velocity.y < 4.9f);
        // Jump is pressed in the air and the run goes on for 12 steps, so y above 0.7 shows the
        // buffered press fired on landing.
        Run("54", "1 Jump", "12");
        Assert.True(Player.position.y > 0.7f);

        Start("Level 1");
        Run("5");
        // Thirteen ground jumps in a row each give the full 5, so jumps from the ground never run
        // out.
        for (int i = 0; i < 13; i++)
        {
            Run("1 Jump");
            Assert.Equal(5f, Velocity.y);
            Run("70");
        }
    }

    [Fact]
    public void WallsStopWalkingAndWallSlideClingAndWallJumpOncePerWall()
    {
        Start("Level 1");
        Run("1", "90 Horizontal=1");
        // Holding right for 90 steps stops the player at the wall, near x = 12.
        Near(12f, Player.position.x);

        Start("Level 1");
        Run("1", "50 Horizontal=1", "33 Horizontal=1 Jump");
        // Pressing into the wall while airborne caps the fall at -2.
        Assert.Equal(new Vector2(10, -2), Velocity);
        Run("2");
        Assert.Equal(0f, Velocity.x);
        Run("1 Jump");
        // A wall jump pushes away from the wall at 7 and up at 5.
        Assert.Equal(new Vector2(-7, 5), Velocity);
        Run("1 Horizontal=1");
        // One step of holding toward the wall barely cuts that push.
        Assert.True(Velocity.x < -6.9f);
        Run("25 Horizontal=1", "1 Jump Horizontal=1");
        // Back on the same wall, Jump only slides again.
        Assert.Equal(new Vector2(10, -2), Velocity);

        Run("3 Horizontal=1");
        Teleport(17, 1.2f);
        Run("2");
        // A different wall, reached near x = 18.2, allows a new wall jump.
        Teleport(18.2f, 1.2f);
        Run("3 Horizontal=1", "1 Jump Horizontal=1");
        Assert.Equal(new Vector2(-7, 5), Velocity);
    }

    [Fact]
    public void DashNeedsTheKatanaAndHealthThenCoolsDown()
    {
        Start("Level 1");
        // Level 1 starts without the katana, so Fire2 does not dash.
        Run("1", "1 Fire2");
        Assert.Equal(Vector2.zero, Velocity);

        Start("Level 2");
        Run("1", "1 Fire2");
        Assert.Equal(new Vector2(6.25f, 0), Velocity);
        Assert.True(Get<KatanaSwing>("Katana").isSwinging);
        Run("50");
        Assert.Equal(Vector2.zero, Velocity);
        // Pressing dash during its cooldown does nothing, and the slider stands between 0.8 and
        // 0.9 of full.
        Run("1 Fire2 Vertical=1");
        Assert.Equal(Vector2.zero, Velocity);
        Assert.InRange(Get<Slider>("DashSlider").value, 0.8f, 0.9f);
        Run("12");
        Assert.Equal(1f, Get<Slider>("DashSlider").value);
        // Once the slider is full, dashing upward works.
        Run("1 Fire2 Vertical=1");
        Assert.Equal(new Vector2(0, 6.25f), Velocity);

        Start("Level 2");
        Run("1");
        // Taking 5 damage blocks the dash as well.
        Get<PlayerHealth>("Player").TakeDamage(5);
        Run("1", "1 Fire2");
        Assert.Equal(Vector2.zero, Velocity);
    }

    [Fact]
    public void ScanPlaysTheWaveThenPointsArrowsAtEyesInRange()
    {
        Start("Level 2");
        Teleport(18);
        Run("5");
        Teleport(16.5f);
        // From x = 16.5 the scan's arrow appears only after about 30 steps, placed 2 units to the
        // right of the player at x = 18.5.
        Run("1 Scan");
        Assert.InRange(Wave.GetFloat("_WaveDistanceFromCenter"), -0.1f, 0f);
        Run("29");
        Assert.Empty(Player.GetComponentsInChildren<ArrowIndicator>());
        Run("2");
        Transform arrow = Player.GetComponentsInChildren<ArrowIndicator>().Single().transform;
        Near(new Vector2(18.5f, 0.5f), arrow.position);
        Near(0f, Quaternion.Angle(arrow.rotation, Quaternion.Euler(0, 0, -90)), 0.1f);
        Run("30");
        Assert.Equal(1f, Wave.GetFloat("_WaveDistanceFromCenter"));
        // The arrow moves with the player and keeps the same 2-unit offset, 16 giving 18.
        Teleport(16);
        Run("1");
        Near(18f, arrow.position.x);

        // After 300 more steps the arrows are gone.
        Run("300");
        Assert.Empty(Player.GetComponentsInChildren<ArrowIndicator>());
    }

    [Fact]
    public void SlowTimeSlowsForItsCooldownThenRecharges()
    {
        Start("Level 2");
        Run("1", "1 SlowTime");
        // Time scale 0.2 scales the fixed step as well: 0.02 × 0.2 = 0.004.
        Assert.Equal((0.2f, 0.004f), (Time.timeScale, Time.fixedDeltaTime));
        Run("30");
        Assert.InRange(Wave.GetFloat("_WaveDistanceFromCenter"), 0.3f, 0.6f);
        Run("31");
        Assert.Equal(1f, Wave.GetFloat("_WaveDistanceFromCenter"));
        Run("20");
        Assert.Equal((1f, 0.02f), (Time.timeScale, Time.fixedDeltaTime));
        // Once time is back to normal, SlowTime does nothing until the cooldown ends; 180 steps
        // later it works again.
        Run("1 SlowTime");
        Assert.Equal(1f, Time.timeScale);
        Run("180", "1 SlowTime");
        Assert.Equal(0.2f, Time.timeScale);

        // In Level 1 the same press leaves both the time scale and the wave at 1.
        Start("Level 1");
        Run("1", "1 SlowTime", "30");
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(1f, Wave.GetFloat("_WaveDistanceFromCenter"));
    }

    [Fact]
    public void ScanAndSlowTimeExcludeEachOther()
    {
        Start("Level 2");
        // While a scan is running SlowTime is ignored, and in the reverse order the scan gives no
        // arrows.
        Run("1", "1 Scan", "1 SlowTime");
        Assert.Equal(1f, Time.timeScale);
        Run("100", "1 SlowTime", "1 Scan");
        Assert.Equal(0.2f, Time.timeScale);
        Run("30");
        Assert.Empty(Player.GetComponentsInChildren<ArrowIndicator>());
    }

    [Fact]
    public void KatanaIsPickedUpInRangeInLevelOneAndGivenElsewhere()
    {
        Start("Level 1");
        // Submit away from the pickup does nothing, but at x = 3 it takes the katana.
        Run("1", "1 Submit");
        Assert.False(PickupKatana.hasKatana);
        Teleport(3);
        Run("3", "1 Submit");
        Assert.True(PickupKatana.hasKatana);
        Assert.Null(Find("KatanaPickup"));
        Assert.True(Get<Animator>("Player").GetBool("Pickup"));
        Assert.Equal("Explore...", Objective);

        // Play.Start clears hasKatana, so Level 2 must set it by itself.
        Start("Level 2");
        Run("1");
        Assert.True(PickupKatana.hasKatana);
    }

    [Fact]
    public void KatanaSwingHurtsTouchedEnemiesOnlyWhileSwinging()
    {
        Start("Level 2");
        Teleport(18);
        Run("5");
        Teleport(23.2f);
        // Touching the enemy without swinging leaves its health at 50.
        Run("3");
        Assert.Equal(50, Get<EnemyHealth>("Enemy1").health);
        Run("1 Fire1");
        var katana = Get<KatanaSwing>("Katana");
        Assert.True(katana.isSwinging);
        Assert.True(katana.katanaSound.isPlaying);
        Run("2");
        Assert.Equal((true, false), (katana.katanaAnimator.GetBool("isSwinging"), katana.katanaAnimator.GetBool("isSwingingLeft")));
        // A swing cuts the enemy's health and turns it red; 20 more steps remove it.
        Assert.InRange(Get<EnemyHealth>("Enemy1").health, 1, 40);
        Assert.Equal(Color.red, Get<SpriteRenderer>("Enemy1").color);
        Assert.InRange(Quaternion.Angle(katana.transform.localRotation, Quaternion.Euler(0, 0, -45)), 0f, 40f);
        Run("20");
        Assert.Null(Find("Enemy1"));
        Run("20");
        Near(0f, Quaternion.Angle(katana.transform.localRotation, Quaternion.identity), 0.2f);

        // TakeDamage called directly also flashes red, which fades back to white within 13 steps.
        Get<EnemyHealth>("Enemy2").TakeDamage(10);
        Assert.Equal(Color.red, Get<SpriteRenderer>("Enemy2").color);
        Run("13");
        Assert.Equal(Color.white, Get<SpriteRenderer>("Enemy2").color);
    }

    [Fact]
    public void DamageFlashesWithInvincibilityAndZeroHealthRestarts()
    {
        Start("Level 1");
        Run("5");
        // Touching the hazard at x = -5.2 takes the player from 5 health to 4, fades the sprite to
        // half alpha and raises the vignette.
        Teleport(-5.2f);
        Run("3");
        var health = Get<PlayerHealth>("Player");
        Assert.Equal(4, health.getCurrentHealth());
        Assert.Equal(4f, Get<Animator>("Player").GetFloat("Health"));
        Assert.Equal(0.5f, Get<SpriteRenderer>("Player").color.a);
        UnityEngine.Rendering.Universal.Vignette vignette;
        health.postProcessVolume.profile.TryGet(out vignette);
        Assert.InRange(vignette.intensity.value, 0.3f, 0.4f);
        Teleport(0);
        Run("3");
        // Touching it again during invincibility costs nothing.
        Teleport(-5.2f);
        Run("3");
        Assert.Equal(4, health.getCurrentHealth());
        Run("60");
        Assert.Equal(0f, vignette.intensity.value);

        // Four damage takes health from 4 to 0. The scene is still Level 1 after 30 steps, and
        // after 40 more the player found again by name has 5.
        health.TakeDamage(4);
        Run("30");
        Assert.Equal("Level 1", Scene);
        Assert.Equal(0, health.getCurrentHealth());
        Run("40");
        Assert.Equal(5, Get<PlayerHealth>("Player").getCurrentHealth());
    }

    [Fact]
    public void SkullsShowTheCurrentHealth()
    {
        Start("Level 1");
        Run("1");
        // Two damage from 5 leaves three skulls at full alpha and two at 0.3.
        Get<PlayerHealth>("Player").TakeDamage(2);
        Assert.Equal(new[] { 1f, 1f, 1f, 0.3f, 0.3f }, Get<HealthUI>("HealthSkulls").healthImages.Select(i => i.color.a));
    }

    [Fact]
    public void CameraEasesTowardThePlayerWithinItsBounds()
    {
        Start("Level 1");
        Run("1");
        Transform camera = Find("Main Camera").transform;
        Vector3 before = camera.position;
        Teleport(10);
        Run("1");
        // One step closes an eighth of the gap: from x = 0 the camera moves to 1.25.
        Near(before.x + (10 - before.x) * 0.125f, camera.position.x, 0.001f);
        Run("120");
        Near(new Vector2(10, 1.5f), camera.position);
        Teleport(-50);
        // The camera stops at its bound, x = -10.
        Run("120");
        Near(-10f, camera.position.x);
    }

    [Fact]
    public void MovingPlatformCarriesThePlayerBetweenItsPoints()
    {
        Start("Level 1");
        Run("5");
        Teleport(27);
        Run("3");
        // Standing on the platform makes it the player's parent, so the player is carried about 2
        // units in 60 steps.
        Assert.Equal(Find("Platform").transform, Player.parent);
        float x = Player.position.x;
        Run("60");
        Near(x + 2, Player.position.x, 0.1f);
        Run("240");
        Assert.True(Get<Rigidbody2D>("Platform").linearVelocity.x < 0);
        // Teleporting off the platform clears the parent.
        Teleport(0, 5);
        Run("3");
        Assert.Null(Player.parent);
    }
}
