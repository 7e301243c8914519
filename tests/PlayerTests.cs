/*
 * Builds small levels in code and drives the Jake and Ollie prefabs through simulated input to
 * test movement, hooks, dropped guns and level scripts. Level lays a floor and a camera. If the
 * test adds no finish, it also places a fallback WinCondition 50 units below the floor, where no
 * player can reach it. Players and the spawners create the clones, and Number looks them up by
 * player number. Fire pulls the trigger for one frame. The tests then step frames or seconds and
 * check Player, Hook, AudioSource and transform state. StartRun tests instead load the example
 * levels with the game manager.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The players' jobs, with the example's player prefabs, and the level objects that they use.</summary>
public class PlayerTests : EngineTest
{
    static Player Number(int playerNR) => Game.PlayerNumber(playerNR);

    /// <summary>
    /// The hook is a child component of the player, so this returns null for a player without a
    /// gun.
    /// </summary>
    static Hook HookOf(Player player) => player.gameObject.GetComponentInChildren<Hook>();

    /// <summary>
    /// Indexes the AudioSources in the order GetComponents returns them; the tests rely on fixed
    /// indices per object.
    /// </summary>
    static AudioSource Sound(Component c, int index) => c.GetComponents<AudioSource>()[index];

    /// <summary>A plain level: a floor from -40 to 40, a camera, a finish whose edges are at -15 and 15, and what the test adds.</summary>
    static void Level(Action objects, string name = "test")
    {
        Game.Setup();
        Load(name, () =>
        {
            Game.Box("Floor", new Vector3(0, -0.5f, 0), new Vector3(80, 1, 4));
            Game.Make("Main Camera", new Vector3(0, 3, -20), typeof(Camera));
            objects();
            // Adds the fallback finish only when the test's objects made no WinCondition. Its
            // edges at -15 and 15 are the ones the dropped-gun test relies on.
            if (!GameObject.Find("WinCondition"))
            {
                GameObject far = Game.Make("WinCondition", new Vector3(0, -50, 0));
                Game.Sound(far, 1);
                wincondition finish = far.AddComponent<wincondition>();
                finish.minXedge = -15;
                finish.maxXedge = 15;
            }
        });
    }

    /// <summary>Jake as player 1 with the gun, and Ollie as player 2 out of the way.</summary>
    static void Players(Vector3 jake, bool mouseShoot = false)
    {
        // Jake is number 1 and carries the gun. Ollie spawns at x -30, well away from the objects
        // near the origin.
        Spawn spawn = Game.Spawner("SpawnJake", Game.Jake, 1, jake);
        spawn.SpawnGun = true;
        spawn.mouseShoot = mouseShoot;
        Game.Spawner("SpawnOllie", Game.Ollie, 2, new Vector3(-30, 0, 0));
    }

    /// <summary>
    /// Holds Fire1 for exactly one frame and releases it, so each call can start at most one shot.
    /// It returns player 1's hook.
    /// </summary>
    static Hook Fire(string axis, float value)
    {
        Input.SetAxis(axis, value);
        Input.SetAxis("Fire1", 1);
        Engine.Frame();
        Input.SetAxis("Fire1", 0);
        return HookOf(Number(1));
    }

    [Fact]
    public void WithTheGameManagerTheClonesTakeTheirNumbersFromIt()
    {
        // With switched input, Jake becomes number 2 with mouse aim and Ollie number 1 and fat.
        // Only Jake's clone gets a hook.
        StartRun("intro", switchInput: true);
        Player jake = GameObject.Find("Jake(Clone)").GetComponent<Player>(), ollie = GameObject.Find("Ollie(Clone)").GetComponent<Player>();

        Assert.Equal((2, true, false), (jake.PlayerNR, jake.MouseShoot, jake.Fat));
        Assert.Equal((1, false, true), (ollie.PlayerNR, ollie.MouseShoot, ollie.Fat));
        Assert.NotNull(HookOf(jake));
        Assert.Null(HookOf(ollie));
    }

    [Fact]
    public void WithoutTheGameManagerTheSpawnersNumberAndMouseCount()
    {
        Level(() =>
        {
            // With no manager, the spawner's own number and mouseShoot pass straight to the
            // clones.
            Game.Spawner("SpawnJake", Game.Jake, 2, Vector3.zero).mouseShoot = true;
            Game.Spawner("SpawnOllie", Game.Ollie, 1, new Vector3(3, 0, 0));
        });

        Assert.Equal(("Jake(Clone)", true), (Number(2).name, Number(2).MouseShoot));
        Assert.Equal(("Ollie(Clone)", false), (Number(1).name, Number(1).MouseShoot));
    }

    [Fact]
    public void PlayerFallsWalksFacesJumpsAndKeepsItsZ()
    {
        Level(() => Players(new Vector3(0, 2, 1)));
        Player jake = Number(1);
        Animator animator = jake.GetComponent<Animator>();

        // From y 2 the player lands on the floor top at y 0 within half a second.
        Seconds(0.5f);
        Assert.Equal(0, jake.transform.position.y, 0.001);
        Input.SetAxis("Horizontal1", 1);
        Seconds(1);
        // One second of full right input moves Jake about 5 units, so his walking speed is about 5
        // per second.
        Assert.Equal(5, jake.transform.position.x, 0.15);
        Assert.True(animator.GetBool("Walk"));
        // Facing is kept as the sign of localScale.z: +1 after walking right, -1 after one frame
        // of left input.
        Assert.Equal(1, jake.transform.localScale.z);
        Input.SetAxis("Horizontal1", -1);
        Engine.Frame();
        Assert.Equal(-1, jake.transform.localScale.z);
        Input.SetAxis("Horizontal1", 0);

        // After z is pushed to 3, one frame returns it to the spawn z of 1.
        jake.transform.position = new Vector3(jake.transform.position.x, 0, 3);
        Engine.Frame();
        Assert.Equal(1, jake.transform.position.z);

        // A jump plays source 0, sets JumpT, and lifts the player above 0.5 within 0.1 s.
        Input.SetButton("Jump1", true);
        Engine.Frame();
        Assert.True(Sound(jake, 0).isPlaying);
        Assert.True(animator.GetBool("JumpT"));
        Seconds(0.1f);
        Assert.True(jake.transform.position.y > 0.5f);

        Cursor.visible = false;
        // Escape returns to the main menu within two frames and makes the cursor visible again.
        Input.SetKey(KeyCode.Escape, true);
        Frames(2);
        Assert.Equal("menumain", Scene);
        Assert.True(Cursor.visible);
    }

    [Theory]
    [InlineData("Jump1")]
    [InlineData("Drop1")]
    public void HookOnAHookableReelsThePlayerUpToHangUntilJumpOrDrop(string release)
    {
        Level(() =>
        {
            Players(Vector3.zero);
            // The block spans y 6.5 to 7.5 and is tagged Hookable. The hook reels Jake up to hang
            // at about y 4.
            Game.Box("Block", new Vector3(0, 7, 0), new Vector3(3, 1, 4)).tag = "Hookable";
        });
        Player jake = Number(1);

        // A stick value of -1 aims straight up, since the aim test shows negative stick y aiming
        // upward.
        Fire("RStickVertical1", -1);
        Frames(100, () => jake.IsHanging());
        Assert.True(jake.IsHanging());
        Assert.InRange(jake.transform.position.y, 3.9f, 4.3f);
        Seconds(1);
        Assert.True(jake.IsHanging());
        Assert.InRange(jake.transform.position.y, 3.9f, 4.3f);

        // Either Jump1 or Drop1 ends hanging at once, and Jake falls back to the floor.
        Input.SetButton(release, true);
        Engine.Frame();
        Assert.False(jake.IsHanging());
        Seconds(1.5f);
        Assert.Equal(0, jake.transform.position.y, 0.001);
    }

    [Fact]
    public void HookFiresOnlyOnTheGroundAboveAQuarterTriggerAndAtMostEveryOneAndAHalfSeconds()
    {
        Level(() => Players(new Vector3(0, 3, 0)));
        Hook hook = HookOf(Number(1));
        var controller = Number(1).GetComponent<CharacterController>();
        Input.SetAxis("RStickVertical1", -1);
        Input.SetAxis("Fire1", 1);

        // Jake starts in the air at y 3, so holding the trigger does nothing until he is grounded.
        Frames(5);
        Assert.False(hook.Active);
        Frames(50, () => hook.Active);
        Assert.True(controller.isGrounded);
        float fired = Time.time;

        // Up into nothing: past MaxLength the hook fails and the rope is reset.
        Seconds(0.6f);
        Assert.False(hook.Active);
        Assert.Equal(0, hook.transform.localScale.y);
        // With the trigger still held, no new shot starts before 1.45 s after the first.
        Frames(100, () => Time.time >= fired + 1.45f);
        Assert.False(hook.Active);

        // A trigger value of exactly 0.25 does not fire, while 0.3 fires on the next frame.
        Input.SetAxis("Fire1", 0.25f);
        Seconds(0.2f);
        Assert.False(hook.Active);
        Input.SetAxis("Fire1", 0.3f);
        Engine.Frame();
        Assert.True(hook.Active);
    }

    [Theory]
    [InlineData(false, 1, -1, 0.7071, 0.7071)]
    [InlineData(true, -100, 100, -0.7071, 0.7071)]
    public void HookAimsWithTheRightStickOrTheMouse(bool mouseShoot, float x, float y, float aimX, float aimY)
    {
        Level(() => Players(Vector3.zero, mouseShoot));
        Engine.Frame();
        Input.SetAxis("RStickHorizontal1", mouseShoot ? 0 : x);
        // Sets the mouse to the player's screen point plus (x, y). Only the mouse case uses this
        // offset, since the stick axes are 0 there.
        Input.mousePosition = UnityEngine.Object.FindObjectOfType<Camera>().WorldToScreenPoint(Number(1).transform.position) + new Vector3(x, y, 0);

        Hook hook = Fire("RStickVertical1", mouseShoot ? 0 : y);
        Assert.True(hook.Active);
        // The direction is normalized: stick (1, -1) gives (0.7071, 0.7071), and mouse offset
        // (-100, 100) gives (-0.7071, 0.7071).
        Assert.Equal(aimX, hook.Direction.x, 0.001);
        Assert.Equal(aimY, hook.Direction.y, 0.001);
    }

    [Fact]
    public void HookHittingSomethingNotHookableFailsAndResetsTheRope()
    {
        Level(() =>
        {
            Players(Vector3.zero);
            // This untagged wall (bottom at y 5.5) stops the hook. The hook then returns to its
            // local origin with zero rope length, and Jake stays on the floor.
            Game.Box("Wall", new Vector3(0, 6, 0), new Vector3(3, 1, 4));
        });

        Hook hook = Fire("RStickVertical1", -1);
        Assert.True(hook.Active);
        Seconds(0.5f);
        Assert.False(hook.Active);
        Assert.Equal(Vector3.zero, hook.transform.localPosition);
        Assert.Equal(0, hook.transform.localScale.y);
        Assert.Equal(0, Number(1).transform.position.y, 0.001);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void OnlyAFatPlayersHookPullsTheOtherPlayerOverToHang(bool lovesBurgers)
    {
        Level(() =>
        {
            // Ollie is number 1 with the gun, and lovesBurgers decides whether he is fat. Jake,
            // number 2, stands 6 to his right in the line of fire.
            Spawn spawn = Game.Spawner("SpawnOllie", Game.Ollie, 1, Vector3.zero);
            spawn.SpawnGun = true;
            spawn.lovesBurgers = lovesBurgers;
            Game.Spawner("SpawnJake", Game.Jake, 2, new Vector3(6, 0, 0));
        });
        Player jake = Number(2);

        Fire("RStickHorizontal1", 1);
        Frames(100, () => jake.IsHanging());
        Assert.Equal(lovesBurgers, jake.IsHanging());
        // A fat shooter pulls Jake over to hang near x 1.4, while a thin one leaves him at x 6.
        Assert.Equal(lovesBurgers ? 1.4 : 6, jake.transform.position.x, 0.15);
    }

    [Fact]
    public void APlayerWhoLastFiredLongAgoIsStillPulledUpToTheFatPlayer()
    {
        Level(() =>
        {
            // Ollie stands on a pillar whose top is y 2. Jake stands on the floor at x 6 and
            // carries a gun of his own.
            Game.Box("Pillar", new Vector3(0, 1, 0), new Vector3(1, 2, 4));
            Spawn spawn = Game.Spawner("SpawnOllie", Game.Ollie, 1, new Vector3(0, 2, 0));
            spawn.SpawnGun = true;
            spawn.lovesBurgers = true;
            Game.Spawner("SpawnJake", Game.Jake, 2, new Vector3(6, 0, 0)).SpawnGun = true;
        });
        Player jake = Number(2);
        Seconds(1);

        // A positive stick value tilts the aim slightly downward, toward Jake, who is below the
        // pillar top.
        Input.SetAxis("RStickVertical1", 0.4f);
        Fire("RStickHorizontal1", 1);
        Frames(100, () => jake.IsHanging());
        Assert.True(jake.IsHanging());
        Assert.Equal(1.4, jake.transform.position.x, 0.15);
    }

    /// <summary>
    /// Guns are thrown 2 units toward the facing side and 1 up. Within reach of the -15/15 finish
    /// edges, the throw goes inward: at x 14 facing right it lands at x 12.
    /// </summary>
    [Theory]
    [InlineData(0, 1, 2)]
    [InlineData(0, -1, -2)]
    [InlineData(-14, -1, 2)]
    [InlineData(14, 1, -2)]
    public void DroppedGunIsThrownTwoAsideAndOneUpInwardNearTheEdges(float x, float facing, float aside)
    {
        Level(() => Players(new Vector3(x, 0, 0)));
        Player jake = Number(1);
        Input.SetAxis("Horizontal1", facing);
        Engine.Frame();
        Input.SetAxis("Horizontal1", 0);

        Input.SetButton("Drop1", true);
        Engine.Frame();
        Vector3 gun = GameObject.Find("DropGun(Clone)").transform.position;
        Assert.Equal(jake.transform.position + new Vector3(aside, 1, 0), gun);
        // The drop plays Jake's source 3, and his hook is gone by the next frame.
        Assert.True(Sound(jake, 3).isPlaying);
        Engine.Frame();
        Assert.Null(HookOf(jake));
    }

    [Fact]
    public void WalkingIntoADroppedGunEquipsItWithEachPlayersVoiceLineOnlyTheFirstTime()
    {
        StartRun("intro");
        // Jake, player 1 with the gun and facing right, stands 3 left of Ollie: a gun thrown toward the other falls between them.
        foreach (var (dropper, picker, sound) in new[] { (1, 2, 5), (2, 1, 4), (1, 1, 6) })
        {
            // Each round is a (dropper, picker, expected voice index) triple. Player 2's first
            // pickup plays source 5 and player 1's first plays 4. Player 1's second pickup plays 6
            // instead.
            Input.SetButton("Drop" + dropper, true);
            Engine.Frame();
            Input.SetButton("Drop" + dropper, false);
            Assert.Null(HookOf(Number(dropper)));

            Player player = Number(picker);
            // Player 1 walks right and player 2 left, each toward the gun thrown between them.
            Input.SetAxis("Horizontal" + picker, picker == 1 ? 1 : -1);
            Frames(100, () => HookOf(player) != null);
            Input.SetAxis("Horizontal" + picker, 0);
            Assert.Null(GameObject.Find("DropGun(Clone)"));
            Assert.Equal(sound, new[] { 4, 5, 6 }.Single(i => Sound(player, i).isPlaying));
            // Two seconds between rounds let the previous voice line and drop settle.
            Seconds(2);
        }
        // Both first-pickup flags end up set on the manager.
        Assert.True(Manager.voGunPickup1Done && Manager.voGunPickup2Done);
    }

    [Fact]
    public void GearIsCarriedToTheStashWhichRaisesTheDoorblock()
    {
        GameObject gear = null, door = null;
        Gearscript carried = null;
        AudioSource[] stashSounds = null;
        Level(() =>
        {
            Players(Vector3.zero);
            gear = Game.Box("Gear", new Vector3(3, 0.5f, 0), new Vector3(1, 1, 1));
            gear.AddComponent<Rigidbody>();
            GameObject trigger = Trigger("GearTrigger", new Vector3(3, 1, 0), new Vector3(2, 2, 2));
            Game.Sound(trigger, 0.5f);
            carried = trigger.AddComponent<Gearscript>();
            door = Game.Box("Doorblock", new Vector3(30, 1, 0), new Vector3(1, 2, 4));
            GameObject stash = Trigger("Stash", new Vector3(8, 2.5f, 0), new Vector3(1, 1, 1));
            // Three stash sounds with lengths 0.5, 3 and 1 s. After 3.5 s the 3 s and 1 s sources
            // have stopped.
            stashSounds = new[] { 0.5f, 3, 1 }.Select(length => Game.Sound(stash, length)).ToArray();
            stash.AddComponent<stashtrigger>().raiseBlockTop = 3;
        });
        Player jake = Number(1);

        Input.SetAxis("Horizontal1", 1);
        Seconds(0.8f);
        Input.SetAxis("Horizontal1", 0);
        Engine.Frame();
        Assert.True(carried.pickedUp);
        // While carried, the gear sits 2.5 above and 0.2 behind Jake's position.
        Assert.Equal(jake.transform.position + new Vector3(0, 2.5f, 0.2f), gear.transform.position);
        Input.SetAxis("Horizontal1", 1);
        Frames(100, () => carried.finished);
        Input.SetAxis("Horizontal1", 0);
        // Reaching the stash ends the carry and turns the gear's collider back on.
        Assert.True(carried.finished);
        Assert.False(carried.pickedUp);
        Assert.True(gear.GetComponent<BoxCollider>().enabled);

        Engine.Frame();
        Assert.True(stashSounds.All(s => s.isPlaying));
        Seconds(3.5f);
        // The door rises to raiseBlockTop 3 within 0.02 once the 3.5 s have passed.
        Assert.InRange(door.transform.position.y, 3, 3.02f);
        Assert.False(stashSounds[1].isPlaying);
        Assert.False(stashSounds[2].isPlaying);
    }

    [Fact]
    public void ZiplineSlidesThePlayerDownWithoutInputAndGivesControlBackAtTheBottom()
    {
        GameObject slope = null, hookModel = null;
        Level(() =>
        {
            // Jake spawns inside ZipTop, so he starts sliding with input ignored, and the slope
            // and hook model are shown.
            Game.Spawner("SpawnJake", Game.Jake, 1, new Vector3(10, 0, 0));
            Game.Spawner("SpawnOllie", Game.Ollie, 2, new Vector3(14, 0, 1.2f));
            slope = Game.Make("InvisibleSlope");
            hookModel = Game.Make("HookModel");
            Trigger("ZipTop", new Vector3(10, 1, 0), new Vector3(2, 2, 6)).AddComponent<Zipline>();
            Trigger("ZipBottom", new Vector3(0, 1, 0), new Vector3(2, 2, 6)).AddComponent<Zipline>().zipBottom = true;
        });
        Player jake = Number(1), ollie = Number(2);

        Assert.Equal((true, false), (jake.isSliding, jake.processHIDInput));
        Assert.True(slope.activeSelf && hookModel.activeSelf);
        Input.SetAxis("Horizontal1", 1);
        Frames(100, () => !jake.isSliding);
        Assert.True(jake.processHIDInput);
        // At the bottom trigger near x 0, control returns with Jake at x 1 to 1.6. The slope stays
        // active after this first ride.
        Assert.InRange(jake.transform.position.x, 1, 1.6f);
        Assert.True(slope.activeSelf);
        Input.SetAxis("Horizontal1", 0);

        // Ollie walks left into ZipTop from x 14. After his ride ends the slope is hidden.
        Input.SetAxis("Horizontal2", -1);
        Frames(100, () => ollie.isSliding);
        Frames(100, () => !ollie.isSliding);
        Assert.False(slope.activeSelf);
    }

    [Fact]
    public void TouchingTheJewelsSpringsTheTrap()
    {
        GameObject jewels = null, cage = null, door = null;
        Level(() =>
        {
            Players(Vector3.zero);
            // The four trap objects cannot be found right after loading, which means they are
            // inactive until the jewels are touched.
            foreach (string name in new[] { "WinCondition", "AlarmLight1", "AlarmLight2", "PlaneFailed" }) Game.Make(name);
            cage = Game.Make("Cage", new Vector3(5, 8, 0));
            door = Game.Make("Doorblock", new Vector3(8, 4, 0));
            jewels = Trigger("Jewels", new Vector3(3, 1, 0), new Vector3(1, 1, 1));
            jewels.AddComponent<MeshRenderer>();
            foreach (float length in new[] { 0.5f, 3, 1, 0.5f }) Game.Sound(jewels, length);
            jewels.AddComponent<pickupjewels>();
        });
        Assert.Null(GameObject.Find("WinCondition"));

        Input.SetAxis("Horizontal1", 1);
        Frames(100, () => GameObject.Find("WinCondition"));
        Input.SetAxis("Horizontal1", 0);
        Assert.NotNull(GameObject.Find("AlarmLight1"));
        Assert.NotNull(GameObject.Find("AlarmLight2"));
        // The touch hides the jewels and turns off their collider, then plays source 1.
        Assert.False(jewels.GetComponent<MeshRenderer>().enabled || jewels.GetComponent<BoxCollider>().enabled);
        Assert.True(Sound(jewels.transform, 1).isPlaying);

        Seconds(1.5f);
        // About 1.5 s later the cage has dropped from y 8 to about 2.65 and the door from y 4 to
        // about 1.78. PlaneFailed is active and source 2 plays; it stops within another 1.5 s.
        Assert.InRange(cage.transform.position.y, 2.6f, 2.7f);
        Assert.InRange(door.transform.position.y, 1.77f, 1.8f);
        Assert.NotNull(GameObject.Find("PlaneFailed"));
        Assert.True(Sound(jewels.transform, 2).isPlaying);
        Seconds(1.5f);
        Assert.False(Sound(jewels.transform, 2).isPlaying);
    }

    [Fact]
    public void BothPlayersInTheFinishLoadTheNextLevelOneSecondBeforeItsSoundEnds()
    {
        AudioSource done = null;
        Level(() =>
        {
            Game.Spawner("SpawnJake", Game.Jake, 1, Vector3.zero);
            Game.Spawner("SpawnOllie", Game.Ollie, 2, new Vector3(-8, 0, 0));
            // The finish spans x -3 to 3. Jake starts inside it and Ollie at x -8 outside, so the
            // sound waits for Ollie.
            GameObject finish = Trigger("WinCondition", new Vector3(0, 1, 0), new Vector3(6, 2, 4));
            done = Game.Sound(finish, 3);
            finish.AddComponent<wincondition>().nextLevelName = "menucontrols";
        }, "level2");

        Seconds(1);
        Assert.False(done.isPlaying);
        Input.SetAxis("Horizontal2", 1);
        Frames(100, () => done.isPlaying);
        Input.SetAxis("Horizontal2", 0);
        float start = Time.time;

        // The 3 s finish sound starts when both are inside. The next level is still not loaded at
        // 1.9 s but is by 2.1 s, one second before the sound ends.
        Frames(200, () => Time.time >= start + 1.9f);
        Assert.Equal("level2", Scene);
        Seconds(0.2f);
        Assert.Equal("menucontrols", Scene);
    }

    [Theory]
    [InlineData(new[] { 100, 200, 300, 400, 500, 600, 700, 800, 900, 1000 }, 2)]
    [InlineData(new[] { 100, 254, 254, 300, 400, 500, 600, 700, 800, 900 }, 3)]
    [InlineData(new[] { 10, 20, 30, 40, 50, 60, 70, 80, 90, 100 }, -1)]
    public void LastLevelPutsATopTenTimeInItsPlaceWithTenSecondsForEachDeath(int[] scores, int place)
    {
        // Ten pairs of name and time lines. The new time 254 goes at index place: after 200 in the
        // first list, after both 254s in the second, and nowhere when all ten are lower.
        string[] before = scores.SelectMany((s, i) => new[] { "N" + i, s.ToString() }).ToArray();
        UseScores(before);
        float start = Time.time;
        StartRun("level6");
        Manager.nrDies = 25;

        // 4.5 s of play and 25 deaths make 254.5 s, stored as 254.
        Frames(500, () => Time.time >= start + 4.5f);
        // Places both players at x 16 and 13.5 to set off level6's finish.
        Number(1).transform.position = new Vector3(16, 0, 0);
        Number(2).transform.position = new Vector3(13.5f, 0, 0);
        Frames(3);

        // 254 s shows as 4 min 14 s, and the penalty line shows the 25 deaths.
        Assert.Equal("4min, 14sec", GameObject.Find("GameDuration").GetComponent<TextMesh>().text);
        Assert.Equal("Die penalty: 25 *10sec", GameObject.Find("GameDurationPenalty").GetComponent<TextMesh>().text);
        string[] expected = place < 0 ? before : before.Take(2 * place).Concat(new[] { "ABC", "254" }).Concat(before.Skip(2 * place)).Take(20).ToArray();
        Assert.Equal(expected, Scores());
        Assert.Equal(place >= 0, GameObject.Find("PlaneCongratsTop10").GetComponent<MeshRenderer>().enabled);
        Assert.Equal(place < 0, GameObject.Find("PlaneCongrats").GetComponent<MeshRenderer>().enabled);
        Assert.True(GameObject.Find("Blockers").GetComponent<BoxCollider>().enabled);
    }
}
