/*
 * The enemy, level logic and visual jobs: lasers, the light cone, dialogue, objectives,
 * activation points, doors, the boss room, exits, backgrounds, screen effects and gizmos.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using static Play;

public class LevelTests
{
    private static Color LightGreen => new Color(0.5f, 1f, 0.5f);

    [Fact]
    public void LaserEnemyFiresAfterTwoSecondsAndItsLaserHurtsThePlayer()
    {
        Start("Level 2");
        // The teleport to 18 and the short run come before the move into range at 19.1, so the
        // countdown starts from a known position.
        Teleport(18);
        Run("5");
        Teleport(19.1f);
        Run("110");
        // No laser exists after these 110 steps but one does 10 steps later, so the first shot
        // comes between them while the aiming sound is playing.
        Assert.Null(Find("Laser"));
        Run("10");
        GameObject laser = Find("Laser");
        Assert.NotNull(laser);
        Assert.True(Get<EnemyLaserShooter>("Enemy1").aimingAudioSource.isPlaying);
        Run("30");
        Assert.Equal(4, Get<PlayerHealth>("Player").getCurrentHealth());
        // Unity's overloaded == makes a destroyed object equal null even though the C# reference
        // is still held, so Assert.Null could not be used here.
        Assert.True(laser == null);
    }

    [Fact]
    public void LaserAimsAheadOfAMovingPlayerAndExpiresOrStopsOnGround()
    {
        Start("Level 2");
        Teleport(18);
        Run("5");
        Teleport(19.1f);
        // The movement script is off so that only the velocity set next moves the player.
        Get<PlayerMovement>("Player").enabled = false;
        Get<Rigidbody2D>("Player").linearVelocity = new Vector2(0, 3);
        var shooter = Get<EnemyLaserShooter>("Enemy1");
        // ShootLaser is private, so it is called by reflection to fire at once instead of waiting
        // out the aiming time.
        typeof(EnemyLaserShooter).GetMethod("ShootLaser", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(shooter, null);
        Vector2 from = shooter.shootingPoint.position;
        // The expected aim point is the player's position moved by its velocity for the time a
        // speed-10 laser needs to cover the distance. For a distance of 5 that is 0.5 time units,
        // so the aim is 1.5 above the player.
        Vector2 ahead = (Vector2)Player.position + new Vector2(0, 3) * (Vector2.Distance(Player.position, from) / 10f);
        // The laser must fly toward that lead point at speed 10.
        Near((ahead - from).normalized * 10, Find("Laser").GetComponent<Rigidbody2D>().linearVelocity);

        // The player is moved far away so the laser cannot hit it and its only way to end is its
        // lifetime.
        Teleport(0, 20);
        Run("114");
        // The laser still exists 114 steps after the shot and is gone 6 steps later, which
        // brackets its lifetime.
        Assert.NotNull(Find("Laser"));
        Run("6");
        Assert.Null(Find("Laser"));

        // A laser spawned just above the ground at y 0.1 and moving down must be destroyed within
        // 5 steps, so ground contact removes it. The comparison uses ==, not Assert.Null, because
        // of Unity's destroyed-object equality.
        GameObject laser = Object.Instantiate(shooter.laserPrefab, new Vector3(5, 0.1f, 0), Quaternion.identity);
        laser.GetComponent<Rigidbody2D>().linearVelocity = new Vector2(0, -1);
        Run("5");
        Assert.True(laser == null);
    }

    [Fact]
    public void LightConeLogsEachHit()
    {
        Start("Level 3");
        Run("5");
        Teleport(25);
        // Log gathers the output written during the steps. Standing at x 25 puts the player in the
        // cone and logs a hit, while at x 0 nothing is logged.
        Assert.Contains("Hit: Player", Log(() => Run("3")));
        Teleport(0);
        Assert.DoesNotContain("Hit:", Log(() => Run("3")));
    }

    [Fact]
    public void DialogueShowsEverySentenceOnFire1ThenClosesAndRemovesItsTrigger()
    {
        Start("Level 1");
        Run("5");
        Teleport(6);
        Run("3");
        var manager = Get<DialogueManager>("DialogueBox");
        // The name and the animator's IsOpen flag are compared as one tuple, so both are checked
        // in a single assert.
        Assert.Equal(("Old Monk", true), (manager.nameText.text, manager.dialogueAnimator.GetBool("IsOpen")));
        Run("100");
        Assert.Equal("So you carry the blade now.", manager.dialogueText.text);
        // Each Fire1 press moves to the next sentence. The wait after each press lets the sentence
        // be shown in full before its text is compared.
        Run("1 Fire1", "100");
        Assert.Equal("Walls will not hold you.", manager.dialogueText.text);
        Run("1 Fire1", "60");
        Assert.Equal("Go east.", manager.dialogueText.text);
        // A press on the last sentence closes the box instead of advancing.
        Run("1 Fire1");
        Assert.False(manager.dialogueAnimator.GetBool("IsOpen"));
        Run("2");
        // The trigger that started the dialogue is gone two steps after it closes, so the dialogue
        // cannot replay.
        Assert.Null(Find("DialogueTrigger"));
    }

    [Fact]
    public void DialogueAutoAdvancesThroughEverySentence()
    {
        Start("Level 1");
        Run("5");
        Teleport(6);
        Run("3", "100");
        var manager = Get<DialogueManager>("DialogueBox");
        Assert.Equal("So you carry the blade now.", manager.dialogueText.text);
        // With no presses, each 120-step wait moves to the next sentence.
        Run("120");
        Assert.Equal("Walls will not hold you.", manager.dialogueText.text);
        Run("120");
        Assert.Equal("Go east.", manager.dialogueText.text);
        // On the last sentence the dialogue is still active until its own wait runs out, and then
        // the box closes.
        Assert.True(manager.IsDialogueActive());
        Run("120");
        Assert.False(manager.dialogueAnimator.GetBool("IsOpen"));
    }

    [Fact]
    public void ObjectivesChangeOnTriggersAndWhenAllPointsAreOn()
    {
        Start("Level 1");
        Run("5");
        Teleport(9);
        Run("3");
        Assert.Equal("Reach the exit", Objective);
        Assert.Null(Find("ObjectiveTrigger"));

        Start("Level 3");
        Run("1");
        Assert.Equal("Explore...", Objective);
        // The count is raised directly without going to the points. Two of three points leave the
        // objective unchanged, and the third switches it to the open-door text.
        ActivationManager.IncrementActivatedCount("1");
        ActivationManager.IncrementActivatedCount("2");
        Run("1");
        Assert.Equal("Explore...", Objective);
        ActivationManager.IncrementActivatedCount("3");
        Run("1");
        Assert.Equal("The door is open", Objective);
    }

    [Fact]
    public void ActivationPointsLightTheirListenersAndOpenTheDoor()
    {
        Start("Level 3");
        Run("5");
        // Each pass stands 1 unit right of point i and presses Submit. Its two child sprites turn
        // dark and light green, its sound plays, and the matching listener turns light green.
        for (int i = 1; i <= 3; i++)
        {
            Transform point = Find("Point" + i).transform;
            Assert.NotEqual(LightGreen, Get<SpriteRenderer>("Listener" + i).color);
            Teleport(point.position.x + 1);
            Run("1 Submit", "1");
            Assert.Equal(new Color(0f, 0.5f, 0f), point.GetChild(0).GetComponent<SpriteRenderer>().color);
            Assert.Equal(LightGreen, point.GetChild(1).GetComponent<SpriteRenderer>().color);
            Assert.True(point.GetComponent<AudioSource>().isPlaying);
            Assert.Equal(LightGreen, Get<SpriteRenderer>("Listener" + i).color);
            // The door stays disabled until the third point is on.
            Assert.Equal(i < 3, Get<DoorLiftController>("Door").disabled);
            // A second Submit on a point that is already on must leave the count at i, so a point
            // never counts twice.
            Run("1 Submit", "1");
            Assert.Equal(i, ActivationManager.activatedCount);
        }
        // With all three points on, standing near the door at x 18 lifts it above y 4 within 90
        // steps.
        Teleport(18);
        Run("90");
        Assert.True(Find("Door").transform.position.y > 4);
    }

    [Fact]
    public void ActivationNeedsThePlayerStrictlyWithinRange()
    {
        Start("Level 3");
        Run("5");
        // Submit fails at x 7 but works at x 6.9, which shows that the edge of the range does not
        // count.
        Teleport(7);
        Run("1 Submit");
        Assert.False(ActivationManager.isPointActivated("1"));
        Teleport(6.9f);
        Run("1", "1 Submit");
        Assert.True(ActivationManager.isPointActivated("1"));
    }

    [Fact]
    public void LiftDoorOpensNearThePlayerClosesAfterAndFreezesOnItsTrigger()
    {
        Start("Level 2");
        Run("5");
        Transform door = Find("LiftDoor").transform;
        var lift = door.GetComponent<DoorLiftController>();
        Teleport(6);
        Run("2");
        Assert.Equal("DoorOpen", lift.audioSource.lastOneShot.name);
        // The door opens when the player is near, with the DoorOpen clip, and reaches y 4.5 in 90
        // steps. It returns to y 1.5 once the player leaves, with DoorClose.
        Run("90");
        Assert.Equal(4.5f, door.position.y);
        Teleport(0);
        Run("2");
        Assert.Equal("DoorClose", lift.audioSource.lastOneShot.name);
        Run("90");
        Assert.Equal(1.5f, door.position.y);

        // A disabled flag set by hand is cleared again within a step. Standing on the trigger at x
        // 14 sets it and keeps the door at 1.5 even with the player near at x 7.
        lift.disabled = true;
        Run("1");
        Assert.False(lift.disabled);
        Teleport(14);
        Run("3");
        Assert.True(lift.disabled);
        Teleport(7);
        Run("30");
        Assert.Equal(1.5f, door.position.y);

        var enable = door.gameObject.AddComponent<EnableDoorLiftController>();
        enable.doorLiftController = lift;
        // EnableController lifts the freeze, so the door starts rising again.
        enable.EnableController();
        Run("60");
        Assert.True(door.position.y > 3f);
    }

    [Fact]
    public void BossRoomStartsTheFightAndOpensTheExitWhenAllEnemiesAreGone()
    {
        Start("Level 2");
        // Holding right for 200 steps carries the player to about x 23, where the fight begins.
        // The timer then reads fifty-some seconds, the level music gives way to the boss music,
        // and the exit door is shut.
        Run("1", "200 Horizontal=1");
        Near(23f, Player.position.x);
        Assert.StartsWith("0:5", Get<TMPro.TMP_Text>("TimerText").text);
        Assert.Equal((false, true), (Get<AudioSource>("Music").isPlaying, Get<AudioSource>("BossMusic").isPlaying));
        Assert.Equal("Kill all enemies!", Objective);
        Assert.True(Get<DoorLiftController>("ExitDoor").disabled);

        // Two rounds of attacking while moving right kill both enemies. That switches to the
        // victory music, opens the exit door and changes the objective.
        Run("60 Horizontal=1 Fire1", "1", "60 Horizontal=1 Fire1");
        Assert.Null(Find("Enemy1"));
        Assert.Null(Find("Enemy2"));
        Assert.Equal((false, true), (Get<AudioSource>("BossMusic").isPlaying, Get<AudioSource>("VictoryMusic").isPlaying));
        Assert.False(Get<DoorLiftController>("ExitDoor").disabled);
        Assert.Equal("Find the exit quickly!", Objective);
        // Walking on to the exit then loads Level 3.
        Run("300 Horizontal=1");
        Assert.Equal("Level 3", Scene);

        Start("Level 2");
        Run("5");
        Teleport(18);
        Run("2");
        // Jumping past the room to x 40 with the enemies still alive plays the victory music but
        // leaves the exit door shut.
        Teleport(40);
        Run("2");
        Assert.Equal((false, true), (Get<AudioSource>("BossMusic").isPlaying, Get<AudioSource>("VictoryMusic").isPlaying));
        Assert.True(Get<DoorLiftController>("ExitDoor").disabled);
        Run("30");
        Teleport(38);
        Run("2");
        Teleport(40);
        Run("2");
        // After leaving at 38 and coming back to 40, the victory music has played past 0.4, so
        // re-entering does not restart it.
        Assert.True(Get<AudioSource>("VictoryMusic").time > 0.4f);
    }

    [Fact]
    public void TimerShowsMinutesAndSecondsAndRestartsTheSceneAtZero()
    {
        Start("Level 2");
        Run("5");
        var timer = Get<Timer>("Timer");
        // 125.7 seconds is shown as 2:05, since 125 whole seconds are 2 minutes and 5 seconds. The
        // fraction is dropped rather than rounded, because rounding would give 2:06.
        timer.StartTimer(125.7f);
        Run("1");
        Assert.Equal("2:05", Get<TMPro.TMP_Text>("TimerText").text);
        timer.StartTimer(0.5f);
        Teleport(5);
        // Within 40 steps the half-second timer has run out and its text is gone, but the player
        // is still at x 5, so the scene has not restarted yet.
        Run("40");
        Assert.Null(Find("TimerText"));
        Assert.Equal(5f, Player.position.x);
        Run("65");
        // 65 steps later the player is back at the start, x 0, which shows the scene was
        // restarted.
        Assert.Equal(0f, Player.position.x);
    }

    [Fact]
    public void SolidExitFadesToItsSceneAndTriggerExitLoadsAtOnce()
    {
        Start("Level 1");
        Run("5");
        Teleport(44.2f);
        // The solid exit at 44.2 starts a fade, so Level 1 is still active after 30 steps and
        // Level 2 loads within 40 more.
        Run("30");
        Assert.Equal("Level 1", Scene);
        Run("40");
        Assert.Equal("Level 2", Scene);
        Run("5");
        // The trigger exit at x 46 in Level 2 loads Level 3 within 3 steps with no fade.
        Teleport(46);
        Run("3");
        Assert.Equal("Level 3", Scene);
    }

    [Fact]
    public void BackgroundScrollsTilesLineUpAndTheFollowerSitsOnThePlayer()
    {
        Start("Level 1");
        Run("60");
        // After 60 steps the background texture has scrolled to about 0.2 along x.
        Near(0.2f, Get<SpriteRenderer>("Background").material.GetTextureOffset("_MainTex").x);
        // The four tiles must sit 1.5 apart along x, starting at 0.
        Assert.Equal(new[] { 0f, 1.5f, 3f, 4.5f }, Find("Tiles").transform.Cast<Transform>().Select(t => t.localPosition.x));
        Teleport(3, 2);
        Run("1");
        Assert.Equal(Player.position, Find("Follower").transform.position);
        Assert.NotNull(Get<SpriteFlip>("Decor"));
    }

    [Fact]
    public void FramesPassThroughGrayscaleAndThePostProcessingCheckLogs()
    {
        string log = Log(() =>
        {
            Start("Level 1");
            Run("1");
        });
        Assert.Contains("PostProcessLayer is present on the Main Camera.", log);
        Assert.Contains("PostProcessVolume is correctly assigned and global.", log);
        var camera = Get<Camera>("Main Camera");
        // The camera's frame passes through the grayscale material.
        Assert.Equal("Grayscale", camera.output.material.name);
        Get<GrayscaleEffect>("Main Camera").grayscaleMaterial = null;
        Run("1");
        // Without a material no material is used, but a source frame is still produced.
        Assert.Null(camera.output.material);
        Assert.NotNull(camera.output.source);
    }

    [Fact]
    public void GizmosOutlineBoundsDoorsLaserRangeConesAndScanRadii()
    {
        Start("Level 2");
        Teleport(18);
        Run("2");
        Teleport(0);
        Run("5");
        Engine.DrawGizmos();
        // Four green lines outline the level bounds, one edge running from x -10 to x 70 along y
        // 0.
        Assert.Equal(4, Gizmos.drawn.Count(d => d.shape == "line" && d.color.Equals(Color.green)));
        Assert.Contains(Gizmos.drawn, d => d.color.Equals(Color.green) && d.a == new Vector3(-10, 0, 0) && d.b == new Vector3(70, 0, 0));
        // The cyan sphere of radius 3 at (8, 1.5) and the red radius-10 sphere on Enemy1 come from
        // the door and the laser range. The four yellow lines, the cyan radius-10 sphere and the
        // yellow radius-2 sphere on the player come next.
        Assert.Contains(Gizmos.drawn, d => d.shape == "sphere" && d.color.Equals(Color.cyan) && d.a == new Vector3(8, 1.5f, 0) && d.radius == 3);
        Assert.Contains(Gizmos.drawn, d => d.shape == "sphere" && d.color.Equals(Color.red) && d.a == Find("Enemy1").transform.position && d.radius == 10);
        Assert.Equal(4, Gizmos.drawn.Count(d => d.shape == "line" && d.color.Equals(Color.yellow)));
        Assert.Contains(Gizmos.drawn, d => d.shape == "sphere" && d.color.Equals(Color.cyan) && d.a == Player.position && d.radius == 10);
        Assert.Contains(Gizmos.drawn, d => d.shape == "sphere" && d.color.Equals(Color.yellow) && d.a == Player.position && d.radius == 2);

        Start("Level 3");
        Run("1");
        Engine.DrawGizmos();
        // In Level 3 two faint red lines start from the cone's apex at (25, 6).
        Assert.Equal(2, Gizmos.drawn.Count(d => d.shape == "line" && d.color.Equals(new Color(1, 0, 0, 0.3f)) && d.a == new Vector3(25, 6, 0)));
    }
}
