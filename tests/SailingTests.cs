// The sailing scenes (loading, scene start, handling, throttle, anchor, fire fighting, collisions,
// buoyancy, traffic, camera, HUD, beacons, harbour): the ship under the player's hands and the
// parts around it, played through the example's scenes and commands.
using System.Linq;
using UnityEngine;
using Xunit;

public class SailingTests
{
    /// <summary>
    /// The number of metres per second in one knot. Speeds are asserted in metres per second, so
    /// knot values are multiplied by this.
    /// </summary>
    const float Knot = 0.51444f;

    [Fact]
    public void TheLoadingScreenGoesOnceTheSceneIsReady()
    {
        var game = new Game("Demo");
        // Before the first frame the loader shows 0%.
        Assert.Equal("Loading   0%", Game.Get<GUIText>("ScenePreLoader").text);
        game.Play("frames 1");
        Assert.Null(Game.Find("ScenePreLoader"));
        game.Play("button Vertical 1 30");
        Assert.True(Game.Status.trueSpeed > 0);
    }

    [Fact]
    public void ShipInputWaitsForEveryPartToReport()
    {
        var game = new Game("Demo");
        var loader = Game.Get<Ships_PreLoader>("ScenePreLoader");
        // A scene with two parts to report.
        loader.loadObjects = new[] { loader.transform, loader.transform };
        loader.guiText.text = "Loading";
        // Awake is run again so the loader counts the new list, not the one it started with.
        loader.Awake();
        game.Play("frames 1", "button Vertical 1 30");
        // One of the two parts has reported after a frame, so the loader shows 50%. Throttle input
        // is still ignored, and speed stays 0.
        Assert.Equal("Loading   50%", loader.guiText.text);
        Assert.Equal(0, Game.Status.trueSpeed);
        // The second report completes loading. The screen is removed, and the next throttle input
        // moves the ship.
        loader.SceneIsReady();
        game.Play("frames 1", "button Vertical 1 30");
        Assert.Null(Game.Find("ScenePreLoader"));
        Assert.True(Game.Status.trueSpeed > 0);
    }

    [Fact]
    public void FreeSailingStartsAtTheChosenPointWithTheSeaAndGaugesAroundTheShip()
    {
        var game = new Game("Demo", "SelectPos=1");
        game.Play("frames 1");
        // SelectPos=1 picks this start position and heading.
        Assert.Equal(new Vector3(217.9829f, 0, -1728.899f), Game.Player.position);
        Assert.Equal(323.76f, Game.Player.eulerAngles.y, 1);
        Assert.Equal(Game.Player, Camera.main.transform.root);
        // The Sea4 tile is expected at this position around the ship's start.
        Assert.Equal(new Vector3(300, 0, -1500), Game.Find("Sea4").transform.position);
        var status = Game.Get<Ships_SceneStatus>("SceneStatus");
        float phase = status.timeScaleX;
        game.Play("button Vertical 1 60", "frames 600");
        // timeScaleX is expected to change over 600 frames of sailing.
        Assert.NotEqual(phase, status.timeScaleX);
        // At full throttle the gauge shows 20 knots as the digits 2 and 0.
        Assert.Contains("texture SpeedTens [digit2]", game.Play("look"));
        Assert.Contains("texture SpeedOnes [digit0]", game.Play("look"));
        // Forty frames right give 60 degrees of rudder, filling the right turn bar and moving the
        // indicator.
        game.Play("button Horizontal 1 40");
        Assert.True(Game.Get<GUITexture>("TurnBarRight").pixelInset.width > 0);
        Assert.True(Game.Get<GUITexture>("TurnIndicator").pixelInset.x > -5);
    }

    [Theory]
    [InlineData(3, "Rainy", 1500f)]
    [InlineData(4, null, 1000f)]
    public void EachMissionSetsItsSeaSkyAndRain(int level, string sky, float rain)
    {
        var game = new Game("Demo", "LevelSelect=" + level);
        game.Play("frames 1");
        var status = Game.Get<Ships_SceneStatus>("SceneStatus");
        // Mission 3 is expected to set am to 1.3 and the other mission 4.5.
        Assert.Equal(level == 3 ? 1.3f : 4.5f, status.am);
        // The null-conditional yields null when there is no skybox material, as expected for
        // mission 4.
        Assert.Equal(sky, Camera.main.GetComponent<Skybox>().material?.name);
        var drops = Camera.main.GetComponent<Ships_MouseLook>().rainUse;
        Assert.Equal(rain, drops.emissionRate);
        game.Play("button Confirm", "frames 5");
        // After Confirm the rain emitter is expected 10 units above the camera.
        Assert.Equal(Camera.main.transform.position.y + 10, drops.transform.position.y, 3);
    }

    [Fact]
    public void ThrottleAndRudderMoveTheShipAndItsParts()
    {
        var game = new Game("Demo", "SelectPos=1");
        game.Play("frames 1", "button Vertical 1 60", "button Horizontal 1 20");
        var s = Game.Status;
        // Sixty frames of throttle give 20 knots (about 10.29 m/s), and 20 frames of rudder give
        // 30 degrees, 1.5 per frame.
        Assert.Equal(20 * Knot, s.trueSpeed, 3);
        Assert.Equal(30, s.trueTurnAngle, 3);
        Assert.Equal(60, Game.Find("EngineLever").transform.localEulerAngles.x, 1);
        Assert.Equal(270, Game.Find("Wheel").transform.localEulerAngles.z, 1);
        float heading = Game.Player.eulerAngles.y;
        game.Play("frames 600");
        // With 30 degrees of rudder under way, the heading is expected to grow by more than 5
        // degrees over 600 frames.
        Assert.True(Game.Player.eulerAngles.y > heading + 5);
        Assert.True(s.audioPos.pitch > 0.9f);
        Assert.NotEqual(0, Game.Find("Propeller").transform.localEulerAngles.z);
    }

    [Fact]
    public void SpeedEasesTowardTheTargetWithinItsLimits()
    {
        var game = new Game("Demo", "SelectPos=1");
        game.Play("frames 1", "button Vertical 1 30");
        var s = Game.Status;
        // Thirty frames set a 10-knot target. After one frame the actual speed has moved off zero
        // but is still short of it, so it eases rather than jumps.
        Assert.InRange(s.moveSpeed, 0.01f, s.trueSpeed - 0.01f);
        game.Play("button Vertical 1 60", "frames 900");
        Assert.Equal(20 * Knot, s.moveSpeed, 3);
        game.Play("button Vertical -1 300", "frames 900");
        // Three hundred frames at -1 would take the target from 20 knots to -80. The speed stops
        // at -8 knots astern, so astern speed is capped.
        Assert.Equal(-8 * Knot, s.moveSpeed, 3);
    }

    [Fact]
    public void ASlowShipTurnsWithTheGripOfItsShareOfTopSpeed()
    {
        var game = new Game("Demo");
        // Seven frames at a third of a knot each give 2.33 knots. Six hundred frames let the speed
        // settle there before the turn.
        game.Play("frames 1", "button Vertical 1 7", "frames 600");
        float heading = Game.Player.eulerAngles.y;
        // Twenty frames give 30 degrees of rudder, held for 580 frames.
        game.Play("button Horizontal 1 20", "frames 580");
        // At 0.58 of a fifth of top speed the grip is sin(0.58 * 135) = 0.98 of its top.
        Assert.InRange(Game.Player.eulerAngles.y - heading, 14, 18);
    }

    [Fact]
    public void TurningNeedsWayOn()
    {
        var game = new Game("Demo");
        game.Play("frames 1");
        float heading = Game.Player.eulerAngles.y;
        game.Play("button Horizontal 1 60", "frames 60");
        // With no way on, the heading stays the same while the rudder still moves to its set
        // angle.
        Assert.Equal(heading, Game.Player.eulerAngles.y, 3);
        Assert.Equal(Game.Status.trueTurnAngle, Game.Status.turnAngle);
    }

    static string Centre(GUITexture t)
    {
        var r = t.GetScreenRect();
        // Invariant culture keeps a point as the decimal separator, so the touch command reads the
        // numbers the same way in any locale.
        return System.FormattableString.Invariant($"{r.x + r.width / 2} {r.y + r.height / 2}");
    }

    [Fact]
    public void StopEngineZeroesTheThrottle()
    {
        var game = new Game("Demo");
        game.Play("frames 1", "button Vertical 1 60");
        Assert.True(Game.Shown("StopEngine(Clone)"));
        // A one-frame tap on the button's centre zeroes the throttle, and the button hides again.
        game.Play("touch " + Centre(Game.Get<GUITexture>("StopEngine(Clone)")) + " 1");
        Assert.Equal(0, Game.Status.trueSpeed);
        Assert.False(Game.Shown("StopEngine(Clone)"));
    }

    [Fact]
    public void SteerButtonsAndTiltTurnTheRudder()
    {
        var game = new Game("Demo", "UseSteer=1");
        // With UseSteer=1, 15 frames on the right steer button take the rudder past 50 degrees.
        game.Play("tilt 0.2 -0.5 -0.8", "frames 1");
        game.Play("touch " + Centre(Game.Get<GUITexture>("SteerRight(Clone)")) + " 15");
        Assert.True(Game.Status.trueTurnAngle > 50);
        game = new Game("Demo");
        game.Play("tilt 0.2 -0.5 -0.8", "frames 2");
        // Without UseSteer this tilt is expected to set the rudder to 72 degrees (0.6 × 120).
        Assert.Equal(0.6f * 120, Game.Status.trueTurnAngle, 2);
    }

    [Fact]
    public void DraggingTheThrottleKnobSetsTheThrottle()
    {
        var game = new Game("Demo");
        game.Play("frames 1");
        var knob = Game.Get<GUITexture>("ThrottleKnob");
        var r = knob.transform.root.position;
        // The knob's root position is in screen fractions, so it is scaled by the screen size to
        // get pixels. A 100-pixel drag over 20 frames sets half throttle.
        game.Play(System.FormattableString.Invariant($"touch {r.x * Screen.width} {r.y * Screen.height} 20 100"));
        Assert.Equal(0.5f * 20 * Knot, Game.Status.trueSpeed, 2);
        Assert.Equal(0.5f, Game.Get<Ships_UI_Controller>("ThrottleKnob").gearValue, 2);
        game.Play("touch " + Centre(Game.Get<GUITexture>("StopEngine(Clone)")) + " 1");
        Assert.Equal(0, Game.Get<Ships_UI_Controller>("ThrottleKnob").gearValue);
        // A 1000-pixel drag stops the gear value at 1.
        game.Play(System.FormattableString.Invariant($"touch {r.x * Screen.width} {r.y * Screen.height} 20 1000"));
        Assert.Equal(1f, Game.Get<Ships_UI_Controller>("ThrottleKnob").gearValue, 3);
    }

    /// <summary>The fingers on the screen during the next frame, in the order they landed.</summary>
    static void Fingers(Game game, params (float x, float y, TouchPhase phase)[] fingers)
    {
        // The touches apply only to the frame that follows, so every call describes all fingers
        // down in that frame.
        Input.SetTouches(fingers.Select(f => new Touch { position = new Vector2(f.x, f.y), phase = f.phase }));
        game.Play("frames 1");
    }

    [Fact]
    public void TheKnobFollowsItsFingerWhenAnotherLifts()
    {
        var game = new Game("Demo");
        game.Play("frames 1");
        var knob = Game.Get<Ships_UI_Controller>("ThrottleKnob");
        var r = knob.transform.root.position;
        float x = r.x * Screen.width, y = r.y * Screen.height;
        // An earlier finger lifts: the knob's finger moves down an index from the next frame.
        Fingers(game, (640, 600, TouchPhase.Began), (x, y, TouchPhase.Began));
        Fingers(game, (640, 600, TouchPhase.Ended), (x, y + 50, TouchPhase.Moved));
        // The knob's finger ends 100 pixels up, giving 0.5, the same as the single-finger drag.
        // Losing track of the finger would leave a different value.
        Fingers(game, (x, y + 100, TouchPhase.Moved));
        Assert.Equal(0.5f, knob.gearValue, 2);
        Fingers(game, (x, y + 100, TouchPhase.Ended));
        // A later finger lifts: the knob's finger keeps its index.
        Fingers(game, (x, y + 100, TouchPhase.Began));
        Fingers(game, (x, y + 80, TouchPhase.Moved), (640, 600, TouchPhase.Began));
        Fingers(game, (x, y + 80, TouchPhase.Moved), (640, 600, TouchPhase.Ended));
        Fingers(game, (x, y + 60, TouchPhase.Moved));
        // A finger 60 pixels up gives 0.3, at 0.005 per pixel, as 100 pixels gave 0.5.
        Assert.Equal(0.3f, knob.gearValue, 2);
    }

    [Fact]
    public void TheAnchorPaysOutChainAndIsHauledBackIn()
    {
        var game = new Game("Demo");
        game.Play("frames 1");
        var anchor = Game.Find("Anchor").transform;
        // After 120 frames of AnchorDown the anchor is off the ship, under physics, and has paid
        // out between 4 and 7 Ships_Anchor pieces.
        game.Play("button AnchorDown 1 120");
        Assert.Null(anchor.parent);
        Assert.False(anchor.rigidbody.isKinematic);
        Assert.InRange(Object.FindObjectsOfType<Ships_Anchor>().Length, 4, 7);
        // Six hundred frames of AnchorUp leave a single Ships_Anchor, reparented to the ship and
        // kinematic again.
        game.Play("button AnchorUp 1 600");
        Assert.Single(Object.FindObjectsOfType<Ships_Anchor>());
        Assert.Equal(Game.Player, anchor.parent);
        Assert.True(anchor.rigidbody.isKinematic);
    }

    [Fact]
    public void AGroundedAnchorBrakesTheShipUntilELetsGo()
    {
        var game = new Game("Demo");
        // The anchor stays in contact with the sea floor for 100000 frames, so it holds for the
        // whole test.
        game.Play("frames 1", "button AnchorDown 1 20", "collide Anchor SeaFloor 100000", "button Vertical 1 60", "frames 600");
        var s = Game.Status;
        // Even at full throttle for 600 frames, the held anchor keeps speed under 5 knots.
        Assert.True(s.moveSpeed < 5 * Knot);
        // Five frames of E let go, and 900 frames later the ship is close to its top speed of 20
        // knots.
        game.Play("key E 5", "frames 900");
        Assert.True(s.moveSpeed > 19 * Knot);
    }

    [Fact]
    public void PumpingPutsAFireOutAndItLightsAgainWhileItsNeighbourBurns()
    {
        var game = new Game("Demo");
        var fire = Game.Get<Ships_FireBall>("Fire");
        // At 20 frames per second, 900 frames are 45 seconds of pumping, not yet enough to put the
        // fire out.
        game.Play("fps 20", "frames 1", "collide Fire Hull 2000", "key G 900");
        Assert.False(fire.fireEnd);
        // A further 100 frames put the fire out. The smoke keeps emitting after that.
        game.Play("key G 100");
        Assert.True(fire.fireEnd);
        Assert.True(fire.smoke.emit);
        // While the neighbour burns, 3700 frames later the fire is alight again.
        game.Play("frames 3700");
        Assert.False(fire.fireEnd);
    }

    [Fact]
    public void AShipWithoutAHoseDoesNotPumpByKey()
    {
        // Ships=9 picks a ship without a hose, so G does not put out the fire that 1200 frames of
        // contact keep going.
        var game = new Game("Demo", "Ships=9");
        var fire = Game.Get<Ships_FireBall>("Fire");
        game.Play("fps 20", "frames 1", "key G", "collide Fire Hull 1200", "frames 1200");
        Assert.False(fire.fireEnd);
    }

    [Fact]
    public void AFireWithoutPumpingKeepsBurning()
    {
        var game = new Game("Demo");
        var fire = Game.Get<Ships_FireBall>("Fire");
        game.Play("fps 20", "frames 1", "collide Fire Hull 2000", "frames 1500");
        Assert.False(fire.fireEnd);
    }

    [Theory]
    [InlineData("1 12", false)]
    [InlineData("-1 30", true)]
    public void AContactAheadStopsAShipGoingIntoItButNotOneGoingAway(string throttle, bool moves)
    {
        var game = new Game("Demo");
        // "1 12" sets 4 knots ahead. "-1 30" goes past the -8-knot cap astern. Three hundred
        // frames let each speed settle before contact.
        game.Play("frames 1", "button Vertical " + throttle, "frames 300");
        var at = Game.Player.position;
        game.Play("collide Hull Fire 120", "frames 120");
        // The ship going ahead is held within 1 unit of its position. The one going astern moves
        // away.
        Assert.Equal(moves, Vector3.Distance(at, Game.Player.position) > 1);
    }

    [Fact]
    public void AHeadOnContactBetweenShipsSinksBoth()
    {
        var game = new Game("Demo");
        // Two frames of contact are enough to sink both the player and Cargo1.
        game.Play("frames 1", "collide Hull Cargo1Hull 2", "frames 2");
        Assert.True(Game.Status.isSinking);
        Assert.True(Game.Get<Wars_ShipStatus>("Cargo1").isSinking);
    }

    [Theory]
    [InlineData(60, true)]
    [InlineData(12, false)]
    public void ThePlayerHittingAnythingSinksFromSevenKnots(int throttleFrames, bool sinks)
    {
        var game = new Game("Demo", "SelectPos=1");
        // Sixty frames give 20 knots and 12 give 4. Seven knots lies between these two cases.
        game.Play("frames 1", "button Vertical 1 " + throttleFrames, "frames 600");
        float speed = Game.Status.moveSpeed;
        game.Play("collide Hull Fire 1", "frames 1");
        Assert.Equal(sinks, Game.Status.isSinking);
        // Either way the contact cuts speed below 80% of what it was.
        Assert.True(Game.Status.moveSpeed < speed * 0.8f);
    }

    [Fact]
    public void TheHullRidesTheWavesAndSprayGrowsWithSpeed()
    {
        var game = new Game("Demo", "SelectPos=1");
        game.Play("frames 1");
        var hull = Game.Find("Hull").transform;
        var heights = Enumerable.Range(0, 120).Select(_ => { game.Play("frames 1"); return hull.position.y; }).ToList();
        // Over 120 frames the hull stays within 0.3 of the water line but moves by more than 0.1,
        // so it follows the waves.
        Assert.All(heights, y => Assert.InRange(y, -0.3f, 0.3f));
        Assert.True(heights.Max() - heights.Min() > 0.1f);
        var spray = Game.Get<ParticleEmitter>("SprayL");
        // At rest the spray emits nothing. It and the wake start after 300 frames at full
        // throttle.
        Assert.Equal(0, spray.maxEmission);
        game.Play("button Cam2", "button Vertical 1 60", "frames 300");
        Assert.True(spray.maxEmission > 0);
        Assert.True(Game.Get<ParticleEmitter>("Wake").maxEmission > 0);
    }

    [Fact]
    public void ComputerShipsSteerAlongTheirRouteAtTheAdvisedSpeed()
    {
        var game = new Game("Demo");
        var cargo = Game.Find("Cargo1").transform;
        game.Play("frames 1");
        // Its first point lies dead ahead: the rudder stays amidships while it gathers way.
        Assert.Equal(0, cargo.GetComponent<Wars_ShipStatus>().trueTurnAngle, 1);
        game.Play("frames 600");
        // After 600 frames the computer ship holds 8 knots and has stayed below x 40.
        Assert.Equal(8 * Knot, cargo.GetComponent<Wars_ShipStatus>().trueSpeed, 3);
        Assert.True(cargo.position.x < 40);
    }

    [Fact]
    public void AComputerShipStartsAgainAtItsFirstRoute()
    {
        var game = new Game("Demo");
        var cargo = Game.Find("Cargo1").transform;
        var nav = cargo.GetComponent<Ships_Navigation>();
        game.Play("frames 1");
        nav.routeINuse = 1;
        nav.pointNum = 1;
        // The ship is moved away from route 1 so the next frame has to restart its navigation.
        cargo.position = new Vector3(400, 0, 80);
        game.Play("frames 1");
        // After one frame the ship is back at route 0, point 0, with route set to 19.
        Assert.Equal((0, 0, 19), (nav.routeINuse, nav.pointNum, nav.route));
        Assert.Equal(new Vector3(-200, 0, 80), nav.targetPos.position);
    }

    [Fact]
    public void TheCameraButtonsSwitchViewsAndTheFreeViewFlies()
    {
        var game = new Game("Demo");
        game.Play("frames 1");
        var cam = Camera.main.transform;
        // The camera starts under CloseView. Each button moves it under a different parent.
        Assert.Equal("CloseView", cam.parent.name);
        game.Play("button Cam2", "frames 1");
        Assert.Equal("ChasePivot", cam.parent.name);
        game.Play("button Cam3");
        Assert.Equal("TopView", cam.parent.name);
        game.Play("click CamChase", "frames 1");
        Assert.Equal("ChasePivot", cam.parent.name);
        game.Play("button Cam4");
        // Cam4 detaches the camera for the free view.
        Assert.Null(cam.parent);
        var at = cam.position;
        game.Play("key I 10", "key Space 10");
        Assert.Equal(6, Vector2.Distance(new Vector2(at.x, at.z), new Vector2(cam.position.x, cam.position.z)), 1);
        Assert.Equal(at.y + 6, cam.position.y, 1);
    }

    [Fact]
    public void TheMouseTurnsTheViewWithALockedCursor()
    {
        var game = new Game("Demo", "CamSen=1f");
        game.Play("frames 1");
        var cam = Camera.main.transform;
        Assert.True(Screen.lockCursor);
        game.Play("button Mouse X 1 3");
        // Three frames of Mouse X at sensitivity 1 turn the view 45 degrees, 15 per frame.
        Assert.Equal(45, cam.localEulerAngles.y, 1);
        // After LeftAlt the same mouse input is expected to leave the view at 45 degrees.
        game.Play("key LeftAlt", "button Mouse X 1 3");
        Assert.Equal(45, cam.localEulerAngles.y, 1);
    }

    [Fact]
    public void DraggingTurnsTheViewOnlyWithTheAutoCameraOff()
    {
        var game = new Game("Demo", "CamSen=1f");
        game.Play("tilt 0.001 -0.5 -0.8", "frames 1");
        var cam = Camera.main.transform;
        float yaw = cam.localEulerAngles.y;
        game.Play("touch 600 300 20 -200");
        // The first drag leaves the yaw as it was. After the AutoCam click, which stores 1 under
        // AutoCam, a drag changes the pitch.
        Assert.Equal(yaw, cam.localEulerAngles.y, 1);
        game.Play("click AutoCam", "touch 300 300 20 -200");
        Assert.Equal(1, game.Int("AutoCam"));
        Assert.NotEqual(0, cam.localEulerAngles.x, 1);
    }

    [Fact]
    public void ADragFollowsItsFingerWhenALaterOneLifts()
    {
        var game = new Game("Demo", "CamSen=1f", "AutoCam=1");
        game.Play("tilt 0.001 -0.5 -0.8", "frames 1");
        var cam = Camera.main.transform;
        var drag = GameObject.FindWithTag("Drag").GetComponent<Ships_Drag>();
        Fingers(game, (300, 300, TouchPhase.Began));
        // With the mouse over the drag area, calling OnMouseOver directly starts the drag for the
        // first finger.
        Input.mousePosition = new Vector3(300, 300, 0);
        drag.OnMouseOver();
        Fingers(game, (300, 250, TouchPhase.Moved), (900, 300, TouchPhase.Began));
        Fingers(game, (300, 200, TouchPhase.Moved), (900, 300, TouchPhase.Ended));
        float pitch = cam.localEulerAngles.x;
        // The second finger has lifted, and the first finger's move is still expected to change
        // the pitch.
        Fingers(game, (300, 100, TouchPhase.Moved));
        Assert.NotEqual(pitch, cam.localEulerAngles.x, 1);
    }

    [Fact]
    public void TheMissionIntroPausesAndThePauseDialogLeavesOrStays()
    {
        var game = new Game("Demo", "LevelSelect=1");
        game.Play("frames 2");
        // The mission intro holds time at 0 until IntroOK is clicked.
        Assert.Equal(0, Time.timeScale);
        Assert.NotNull(Game.Find("MissionIntro"));
        game.Play("click IntroOK", "frames 1");
        Assert.Equal(1, Time.timeScale);
        Assert.Null(Game.Find("MissionIntro"));
        // Cancel pauses again and opens the leave dialog, and Stay resumes.
        game.Play("button Cancel");
        Assert.Equal(0, Time.timeScale);
        Assert.NotNull(Game.Find("LeaveDialog"));
        game.Play("click Stay", "frames 1");
        Assert.Equal(1, Time.timeScale);
        Assert.Null(Game.Find("LeaveDialog"));
        // Pause then Leave, with 70 frames to load, is expected to go to the title scene.
        Assert.Contains("scene Title", game.Play("click Pause", "frames 1", "click Leave", "frames 70"));
    }

    [Fact]
    public void BeaconsBlinkAtNightAndHideByDay()
    {
        var game = new Game("Demo", "LevelSelect=1", "DayTime=1");
        game.Play("frames 1", "button Confirm");
        var flare = Game.Get<LensFlare>("Beacon");
        // With DayTime=1 the beacon's brightness is sampled over 300 frames. It reaches 0 and also
        // rises above 0.3, so it blinks.
        var seen = Enumerable.Range(0, 300).Select(_ => { game.Play("frames 1"); return flare.brightness; }).ToList();
        Assert.Contains(0f, seen);
        Assert.True(seen.Max() > 0.3f);
        Assert.True(Game.Get<LensFlare>("BuoyLight0").brightness > 0.3f);
        game = new Game("Demo", "LevelSelect=1");
        game.Play("frames 1", "button Confirm", "frames 300");
        // Without DayTime the beacon is disabled, and there is no buoy light.
        Assert.False(Game.Get<LensFlare>("Beacon").enabled);
        Assert.Null(Game.Find("BuoyLight0"));
    }

    [Fact]
    public void TheHarbourZoneLoadsTheHarbourAndSailingOutReturnsToTheExit()
    {
        var game = new Game("Demo", "DayTime=1");
        // Nine hundred frames at full throttle reach the harbour zone. The harbour scene loads,
        // and DayTime is stored as 0.
        Assert.Contains("scene harbour01", game.Play("frames 1", "button Vertical 1 60", "frames 900"));
        Assert.Equal(0, game.Int("DayTime"));
        Assert.Equal(new Vector3(0, 0, 3000), Game.Player.position);
        Assert.Equal(180, Game.Player.eulerAngles.y, 1);
        // At 10 frames per second, going astern for 1300 frames leaves the harbour. The Demo scene
        // loads, and DayTime is stored as 1 again.
        Assert.Contains("scene Demo", game.Play("fps 10", "button Vertical -1 20", "frames 1300"));
        Assert.Equal(1, game.Int("DayTime"));
        // One more frame lets the ship be placed at the harbour exit.
        game.Play("frames 1");
        Assert.Equal(new Vector3(2979.404f, 0, -141.0402f), Game.Player.position);
    }
}
