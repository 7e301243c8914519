/*
 * Tests level scripts that do not need the players' own scripts, plus the Standard Assets
 * utilities. Each test builds a small scene through Load and then moves time only with Frames or
 * Seconds, at 0.02 seconds a frame, so Seconds(0.5f) is 25 frames. Delays are checked just before
 * and just after they expire. Private settings go in through Serialized, and the results are read
 * back from positions, active flags, material values and whether an AudioSource is playing.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityStandardAssets.Utility;
using Xunit;

/// <summary>The level objects that work without the players' scripts, and the Standard Assets utilities.</summary>
public class LevelObjectTests : EngineTest
{
    /// <summary>
    /// Gives the object a one-unit box so that triggers and sweeps can see it. The tag defaults to
    /// "Player" because most level scripts here react only to that tag.
    /// </summary>
    static GameObject Tagged(string name, Vector3 position, string tag = "Player")
    {
        GameObject go = Game.Box(name, position, new Vector3(1, 1, 1));
        go.tag = tag;
        return go;
    }

    [Fact]
    public void ClockBellRingsWithinItsWindowAndTheScreenEffectShowsIt()
    {
        // Seeds the random generator so that every run sees the same random values and the timing
        // window is repeatable.
        UnityEngine.Random.InitState(7);
        var material = new Material();
        AudioSource sound = null;
        Load("test", () =>
        {
            GameObject bell = Game.Make("ClockBell");
            sound = Game.Sound(bell, 0.5f);
            ClockBell clockBell = bell.AddComponent<ClockBell>();
            clockBell.MinTime = 2;
            clockBell.RandVariety = 1;
            Game.Make("Camera", Vector3.zero, typeof(Camera)).AddComponent<ScreenFX>().MatScreenFX = material;
        });
        // Start is taken one frame back to cover the frame that Load already ran. The allowed
        // window of 2 to 3.02 seconds is MinTime 2 up to MinTime plus RandVariety 1, with one 0.02
        // second frame of slack.
        float start = Time.time - 0.02f;

        // Stops on the first frame the bell sound plays. The cap of 200 frames is 4 seconds, well
        // past the 3 second window.
        Frames(200, () => sound.isPlaying);
        Assert.InRange(Time.time - start, 2, 3.02f);
        Assert.Equal(new Vector3(0.3f, 1.5f, 0), material.GetVector("_BellPos"));
        Seconds(0.5f);
        // Half a second is 25 frames. The bell time must reach 0.5 within 0.03, which is about one
        // frame.
        Assert.Equal(0.5f, material.GetFloat("_BellTime"), 0.03);
        // Expects _Aspect to be screen width over screen height, with the screen at 1920 by 1080.
        Assert.Equal(1920f / 1080, material.GetFloat("_Aspect"), 0.001);
    }

    [Theory]
    [InlineData(12, -22)]
    [InlineData(40, -35)]
    public void FollowCameraCentresBetweenThePlayersAndBacksAwayUpToItsCap(float apart, float z)
    {
        FollowCamera follow = null;
        Load("test", () =>
        {
            Tagged("Jake", new Vector3(0, 0, 0));
            Tagged("Ollie", new Vector3(apart, 0, 0));
            follow = Game.Make("Main Camera", Vector3.zero, typeof(Camera)).AddComponent<FollowCamera>();
            // The high Damping is set so that the single frame below is expected to settle on the
            // target. For example, players 12 apart put the centre at x 6 with the camera at z
            // -22. At 40 apart the distance is capped at z -35.
            follow.Damping = 50;
        });
        Engine.Frame();

        Vector3 at = follow.transform.parent.position;
        Assert.Equal(apart / 2, at.x, 0.01);
        Assert.Equal(z, at.z, 0.01);
    }

    [Fact]
    public void FollowCameraShakesOnTheTKeyOrWhenAsked()
    {
        // Shake is static, so it is called with 0 before the scene exists, and the first frame is
        // expected to show no offset.
        FollowCamera.Shake(0);
        FollowCamera follow = null;
        Load("test", () =>
        {
            Tagged("Jake", Vector3.zero);
            Tagged("Ollie", new Vector3(4, 0, 0));
            follow = Game.Make("Main Camera", Vector3.zero, typeof(Camera)).AddComponent<FollowCamera>();
        });
        Engine.Frame();
        Assert.Equal(Vector3.zero, follow.transform.localPosition);

        FollowCamera.Shake();
        Engine.Frame();
        Assert.NotEqual(Vector3.zero, follow.transform.localPosition);
        // After half a second the shake has ended. Putting the camera back at zero and running one
        // frame must then leave it there.
        Seconds(0.5f);
        follow.transform.localPosition = Vector3.zero;
        Engine.Frame();
        Assert.Equal(Vector3.zero, follow.transform.localPosition);

        // Holding the T key alone must start a new shake.
        Input.SetKey(KeyCode.T, true);
        Engine.Frame();
        Assert.NotEqual(Vector3.zero, follow.transform.localPosition);
    }

    [Fact]
    public void ActivatorMenuKeepsOneObjectActiveAndWrapsAfterTheLast()
    {
        GameObject[] cameras = null;
        GUIText label = null;
        SimpleActivatorMenu menu = null;
        Load("test", () =>
        {
            cameras = new[] { "Cam1", "Cam2", "Cam3" }.Select(n => Game.Make(n)).ToArray();
            label = Game.Make("Label", Vector3.zero, typeof(GUIText)).GetComponent<GUIText>();
            menu = Game.Make("Menu").AddComponent<SimpleActivatorMenu>();
            menu.camSwitchButton = label;
            menu.objects = cameras;
        });
        // The label already names the first object right after loading, before NextCamera is ever
        // called.
        Assert.Equal("Cam1", label.text);

        // Stepping from index 0 gives 1, 2 and then 0 again, which shows the wrap-around. After
        // each step exactly that one object is active.
        foreach (int next in new[] { 1, 2, 0 })
        {
            menu.NextCamera();
            Assert.Equal(cameras[next].name, label.text);
            Assert.Equal(new[] { next }, Enumerable.Range(0, 3).Where(i => cameras[i].activeSelf));
        }
    }

    [Fact]
    public void SmoothFollowDampsTowardBehindAndAboveTheTargetAndLooksAtIt()
    {
        Transform camera = null;
        Load("test", () =>
        {
            Transform target = Game.Make("Target").transform;
            target.localRotation = Quaternion.Euler(0, 90, 0);
            SmoothFollow follow = Game.Make("Camera", new Vector3(0, 0, -10)).AddComponent<SmoothFollow>();
            camera = follow.transform;
            Serialized(follow, "target", target);
            Serialized(follow, "rotationDamping", 5f);
            Serialized(follow, "heightDamping", 5f);
        });

        // One frame at damping 5: a tenth of the way to a yaw of 90 and a height of 5, 10 behind.
        double yaw = 9 * Math.PI / 180;
        Assert.Equal(-10 * Math.Sin(yaw), camera.position.x, 0.01);
        Assert.Equal(0.5, camera.position.y, 0.01);
        Assert.Equal(-10 * Math.Cos(yaw), camera.position.z, 0.01);
        // Compares unit vectors: the camera's forward direction and the direction to the target at
        // the origin. A distance below 0.001 means the camera looks straight at it.
        Vector3 looking = camera.rotation * Vector3.forward, toTarget = (-camera.position).normalized;
        Assert.Equal(0, Vector3.Distance(looking, toTarget), 0.001);
    }

    [Fact]
    public void TimedActivatorActsOnEachEntryAfterItsDelay()
    {
        GameObject hidden = null, shown = null, doomed = null;
        Load("test", () =>
        {
            hidden = Game.Make("Hidden");
            hidden.SetActive(false);
            shown = Game.Make("Shown");
            doomed = Game.Make("Doomed");
            var activator = Game.Make("Activator").AddComponent<TimedObjectActivator>();
            activator.entries.entries = new[]
            {
                new TimedObjectActivator.Entry { target = hidden, action = TimedObjectActivator.Action.Activate, delay = 1 },
                new TimedObjectActivator.Entry { target = shown, action = TimedObjectActivator.Action.Deactivate, delay = 1 },
                new TimedObjectActivator.Entry { target = doomed, action = TimedObjectActivator.Action.Destroy, delay = 1 },
                new TimedObjectActivator.Entry { action = TimedObjectActivator.Action.ReloadLevel, delay = 2 },
            };
        });

        // All three entries have a delay of 1, so nothing changes at 0.9 seconds and everything
        // has acted by 1.1 seconds.
        Seconds(0.9f);
        Assert.Equal((false, true, true), (hidden.activeSelf, shown.activeSelf, (bool)doomed));
        Seconds(0.2f);
        Assert.Equal((true, false, false), (hidden.activeSelf, shown.activeSelf, (bool)doomed));
        // Reloading runs the build callback again, which reassigns the captured variables. The old
        // object kept here must be destroyed, while shown now points at the fresh, active copy.
        GameObject beforeReload = shown;
        Seconds(1);
        Assert.False(beforeReload);
        Assert.True(shown.activeSelf);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void TimedDestructorDestroysItsObjectAfterTheTimeout(bool detach)
    {
        GameObject parent = null, child = null;
        Load("test", () =>
        {
            parent = Game.Make("Parent");
            child = Game.Child(parent, "Child", Vector3.zero);
            var destructor = parent.AddComponent<TimedObjectDestructor>();
            Serialized(destructor, "m_TimeOut", 0.5f);
            Serialized(destructor, "m_DetachChildren", detach);
        });

        // The timeout is 0.5 seconds, so the parent still exists at 0.4 and is gone by 0.6. The
        // child outlives it only when children are detached first.
        Seconds(0.4f);
        Assert.True(parent);
        Seconds(0.2f);
        Assert.False(parent);
        Assert.Equal(detach, (bool)child);
    }

    [Theory]
    [InlineData(0, -20, 1)]
    [InlineData(1, -20, 1)]
    [InlineData(0, 50, 1)]
    [InlineData(1, 50, 1)]
    [InlineData(1, 20, 0)]
    public void LeavingTheBandCountsADeathAndRestartsTheLevel(int player, float y, int deaths)
    {
        // Each case moves one player to a height. A height of -20 or 50 leaves the band and counts
        // one death, while 20 stays inside it.
        StartRun("intro");
        GameObject.FindGameObjectsWithTag("Player")[player].transform.position = new Vector3(0, y, 0);
        Engine.Frame();
        Assert.Equal(deaths, Manager.nrDies);
        // The manager's third AudioSource is the one expected to play on a death.
        Assert.Equal(deaths == 1, Manager.GetComponents<AudioSource>()[2].isPlaying);

        GameObject floor = GameObject.Find("Floor");
        // A death restarts the level, so after one more frame the old Floor object is destroyed.
        Engine.Frame();
        Assert.Equal(deaths == 1, !floor);
    }

    [Fact]
    public void DroppedGunBelowTheBandGoesBackToItsSpawnPoint()
    {
        GameObject gun = null;
        AudioSource sound = null;
        Load("test", () =>
        {
            Tagged("Jake", Vector3.zero);
            Tagged("Ollie", new Vector3(3, 0, 0));
            DieConditions die = Game.Make("DieCondition").AddComponent<DieConditions>();
            die.deathMinY = -1;
            die.deathMaxY = 10;
            Game.Make("GunSpawnPos", new Vector3(4, 2, 0));
            // The gun starts at y -0.5, just above deathMinY -1, and falls under gravity. Falling
            // 0.5 units takes about 0.32 seconds, some 16 frames, well inside the 100 frame cap.
            // It starts at x -5, clear of both players' boxes.
            gun = Game.Make("Gun", new Vector3(-5, -0.5f, 0), typeof(Rigidbody), typeof(BoxCollider));
            sound = Game.Sound(gun, 0.5f);
            gun.AddComponent<DroppedGun>();
        });

        Frames(100, () => sound.isPlaying);
        Assert.True(sound.isPlaying);
        // The position is checked on the same frame the sound starts, before gravity can move the
        // respawned gun again.
        Assert.Equal(new Vector3(4, 2, 0), gun.transform.position);
    }

    [Fact]
    public void LiftRisesWhileAPlayerIsOnItsButtonAndSinksWhenItLeaves()
    {
        GameObject player = null, lift = null;
        Load("test", () =>
        {
            Trigger("Button1", Vector3.zero, new Vector3(2, 1, 2)).AddComponent<ElevatorButtonScript>();
            // An untagged crate already sits on the button, so the lift staying at 0 shows that
            // only a player raises it.
            Tagged("Crate", Vector3.zero, "Untagged");
            lift = Game.Make("Lift", new Vector3(5, 0, 0));
            lift.AddComponent<AudioSource>();
            ElevatorScript elevator = lift.AddComponent<ElevatorScript>();
            elevator.buttonNumber = 1;
            elevator.liftTopPos = 2;
            elevator.liftBottomPos = 0;
            player = Tagged("Jake", new Vector3(0, 5, 0));
        });
        AudioSource sound = lift.GetComponent<AudioSource>();
        Seconds(0.5f);
        Assert.Equal(0, lift.transform.position.y);

        player.transform.position = Vector3.zero;
        Frames(3);
        Assert.True(sound.isPlaying);
        Seconds(2);
        // Two seconds at the lift's speed take it from 0 to its top of 2. The 0.04 margin allows
        // about two frames of overshoot. The sound must stop once the lift arrives.
        Assert.InRange(lift.transform.position.y, 2, 2.04f);
        Assert.False(sound.isPlaying);

        player.transform.position = new Vector3(0, 5, 0);
        Frames(3);
        Assert.True(sound.isPlaying);
        Seconds(2);
        // Leaving the button sends the lift back down to its bottom of 0, again with two frames of
        // margin, this time below.
        Assert.InRange(lift.transform.position.y, -0.04f, 0);
        Assert.False(sound.isPlaying);
    }

    [Fact]
    public void VoiceTriggerSpeaksOnlyOnAPlayersFirstEntry()
    {
        GameObject player = null, crate = null;
        AudioSource line = null;
        Load("test", () =>
        {
            GameObject trigger = Trigger("VoTrigger", Vector3.zero, new Vector3(2, 2, 2));
            line = Game.Sound(trigger, 0.5f);
            trigger.AddComponent<voTrigger>();
            player = Tagged("Jake", new Vector3(5, 0, 0));
            crate = Tagged("Crate", new Vector3(-5, 0, 0), "Untagged");
        });

        // The untagged crate enters first and must not start the line.
        crate.transform.position = Vector3.zero;
        Engine.Frame();
        Assert.False(line.isPlaying);
        player.transform.position = Vector3.zero;
        Engine.Frame();
        Assert.True(line.isPlaying);

        // The second spent outside lets the first line end, so a false isPlaying after re-entry
        // means the second entry did not start it again.
        player.transform.position = new Vector3(5, 0, 0);
        Seconds(1);
        player.transform.position = Vector3.zero;
        Engine.Frame();
        Assert.False(line.isPlaying);
    }
}
