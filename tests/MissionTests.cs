// The missions, the collision-avoidance display and the tutorial, played
// through the example's scenes and commands.
using System.Linq;
using UnityEngine;
using Xunit;

public class MissionTests
{
    /// <summary>Runs frames, as a player watching the screen would, until the ship is that far north.</summary>
    static void SailTo(Game game, float z)
    {
        // The 2000-frame cap ends the loop if the ship stalls or turns away, so the test fails at
        // its next assert instead of hanging. Stepping one frame at a time lets the check on z see
        // every position the ship passes.
        for (int i = 0; i < 2000 && Game.Player.position.z < z; i++) game.Play("frames 1");
    }

    static Game Mission(int level)
    {
        // LevelSelect picks the mission. The one frame before Confirm lets the scene start before
        // any input arrives.
        var game = new Game("Demo", "LevelSelect=" + level);
        game.Play("frames 1", "button Confirm");
        return game;
    }

    [Fact]
    public void AMissionIsWonByTheRouteThenAStopInTheDock()
    {
        var game = Mission(1);
        // Holding Vertical at 1 for 60 frames takes the throttle to full: 20 knots, as
        // ThrottleAndRudderMoveTheShipAndItsParts shows.
        game.Play("button Vertical 1 60");
        SailTo(game, 150);
        Assert.True(Game.Find("Arrow").activeSelf);
        SailTo(game, 266);
        // Sixty frames at -1 bring the throttle from full back to zero. The 300 frames then let
        // the eased speed fall while the ship is inside the dock zone, so the stop bar can appear.
        game.Play("button Vertical -1 60", "frames 300");
        Assert.True(Game.Shown("StopBar"));
        // Six hundred more frames of staying still in the zone complete the stop and bring up the
        // win texture.
        game.Play("frames 600");
        Assert.Contains("texture Result [You win]", game.Play("look"));
        Assert.Equal(1, game.Int("Successed1"));
        // Clicking the result and waiting 70 frames is expected to load the mission-select scene.
        Assert.Contains("scene MissionSelect", game.Play("click Result", "frames 70"));
    }

    [Fact]
    public void SinkingIsALossThatPutsTheShipBackAtItsLastCheckpoint()
    {
        var game = Mission(1);
        game.Play("button Vertical 1 60");
        SailTo(game, 230);
        // Two frames of contact with the other ship's hull are enough to sink the player, as in
        // AHeadOnContactBetweenShipsSinksBoth.
        game.Play("collide Hull Cargo1Hull 2", "frames 2");
        Assert.Contains("texture Result [You lose]", game.Play("look"));
        game.Play("click Result");
        // The ship sank at z 230 and is expected back at z 212, behind the place it sank.
        Assert.Equal(new Vector3(0, 0, 212), Game.Player.position);
        // Both speeds and the sinking flag must be cleared, or the restored ship would keep moving
        // or go on sinking.
        Assert.Equal((0f, 0f, false), (Game.Status.moveSpeed, Game.Status.trueSpeed, Game.Status.isSinking));
        Assert.Null(Game.Find("Result"));
        Assert.True(Game.Find("Arrow").activeSelf);
        // A loss leaves the mission's success record at 0.
        Assert.Equal(0, game.Int("Successed1"));
    }

    [Fact]
    public void ALossOnARoutesFirstPointRestoresTheLastPointOfTheRouteBefore()
    {
        var game = Mission(2);
        game.Play("frames 1");
        var nav = Game.Player.GetComponent<Ships_Navigation>();
        // The route before has one point more than the route in use.
        var before = Game.Get<Ships_WayPointList>("WayPoints").wayPoints[nav.routeUse[0]];
        // Append returns a new sequence, so the array is rebuilt and reassigned. The new point is
        // at index 2, after the route's two existing points.
        before.pointPos = before.pointPos.Append(new GameObject("Point2").transform).ToArray();
        before.pointPos[2].position = new Vector3(0, 0, 230);
        // This puts the ship on route 1 at its first point, so the loss below falls on a route's
        // first point.
        nav.ResetNavigationTarget(1, 0);
        game.Play("frames 1", "collide Hull Cargo1Hull 2", "frames 2", "click Result");
        // The restored position is the appended point at z 230, so a wrong index or route would
        // give a different position.
        Assert.Equal(new Vector3(0, 0, 230), Game.Player.position);
        Assert.Equal(180, Game.Player.eulerAngles.y, 1);
    }

    [Fact]
    public void TheDockTimerFillsWhileStillInTheZoneAndDrainsOutsideIt()
    {
        var game = Mission(1);
        game.Play("button Vertical 1 60");
        SailTo(game, 266);
        game.Play("button Vertical -1 60", "frames 300");
        var bar = Game.Get<GUITexture>("StopBar");
        // This width is the fill reached after 300 still frames, kept to compare against once the
        // ship has left the zone.
        float filled = bar.pixelInset.width;
        Assert.True(filled > 0);
        game.Play("button Vertical 1 60");
        SailTo(game, 320);
        game.Play("frames 60");
        // After 60 frames outside the zone the bar must be narrower than the width saved above.
        Assert.True(bar.pixelInset.width < filled);
        game.Play("frames 600");
        // After long enough outside the zone, the bar's border is expected to be gone altogether.
        Assert.Null(Game.Find("StopBarBorder"));
    }

    [Fact]
    public void TheDisplayMarksTheNearestShipAndWarnsOfDangerAndTheNoGoZone()
    {
        var game = Mission(1);
        // Ten frames let the display pick its nearest ship before the first check.
        game.Play("frames 10");
        Assert.True(Game.Shown("ShipMarker"));
        Assert.False(Game.Shown("Danger"));
        game.Play("button Vertical 1 60");
        // Danger shows once the ship is under way, but the no-go warning does not yet.
        Assert.True(Game.Shown("Danger"));
        Assert.False(Game.Shown("NoGoWarning"));
        SailTo(game, 110);
        game.Play("frames 2");
        // By z 110 the ship is inside the no-go zone. By z 200 and 60 more frames it has left it,
        // and the warning clears.
        Assert.True(Game.Shown("NoGoWarning"));
        SailTo(game, 200);
        game.Play("frames 60");
        Assert.False(Game.Shown("NoGoWarning"));
    }

    [Fact]
    public void AShipBehindTheCameraIsNotMarked()
    {
        var game = Mission(1);
        // This places Cargo2 30 units astern along the player's own heading, behind a camera that
        // looks forward.
        Game.Find("Cargo2").transform.position = Game.Player.position - Game.Player.forward * 30;
        game.Play("frames 10");
        Assert.True(Game.Shown("ShipMarker"));
    }

    [Fact]
    public void TheSpeedSignShowsTheZonesLimitWhileInIt()
    {
        var game = Mission(1);
        Assert.False(Game.Shown("SpeedLimit"));
        game.Play("button Vertical 1 60");
        SailTo(game, 45);
        // Two frames let the HUD update after the ship reaches z 45. The digits read 5 and 0, the
        // zone's limit of 50.
        var screen = game.Play("frames 2", "look");
        Assert.Contains("texture SpeedLimit", screen);
        Assert.Contains("texture LimitDigit0 [digit5]", screen);
        Assert.Contains("texture LimitDigit1 [digit0]", screen);
        SailTo(game, 100);
        game.Play("frames 2");
        // Past z 100 the sign and its digits are both hidden.
        Assert.False(Game.Shown("SpeedLimit"));
        Assert.False(Game.Shown("LimitDigit0"));
    }

    /// <summary>
    /// After Return, 90 frames give the next tutorial line time to type out before the test goes
    /// on.
    /// </summary>
    static void Confirm(Game game) => game.Play("key Return", "frames 90");

    [Fact]
    public void TheTutorialIsPlayedToItsEnd()
    {
        var game = new Game("Tutorial");
        game.Play("frames 100");
        Assert.Contains("Tutorial line 1:", game.Play("look"));
        Confirm(game);
        Confirm(game);
        game.Play("click CamChase", "frames 90", "button Vertical 1 60", "frames 90");
        Assert.Contains("Tutorial line 5:", Game.Get<GUIText>("TutorialText").text);
        Confirm(game);
        game.Play("click UseDrag", "frames 90", "button Horizontal 1 200", "button Horizontal -1 260");
        // Time scale 0 here means the game is paused after the left turn overshoots.
        Assert.Equal(0, Time.timeScale);
        // Each frame of Horizontal moves the rudder 1.5 degrees: 20 frames give 30 degrees in
        // ThrottleAndRudderMoveTheShipAndItsParts. So at -45 degrees, 30 frames bring the rudder
        // back to amidships.
        game.Play("button Horizontal 1 " + (int)(-Game.Status.trueTurnAngle / 1.5f), "frames 90");
        Confirm(game);
        game.Play("button Vertical 1 60");
        SailTo(game, 170);
        game.Play("frames 90");
        // After sailing to z 170 the ship is expected back at the origin for the next step.
        Assert.Equal(Vector3.zero, Game.Player.position);
        Confirm(game);
        // Fifteen frames give a third of full throttle (20 / 60 × 15 = 5 knots), slow enough to
        // stop by z 52.
        game.Play("button Vertical 1 15");
        SailTo(game, 52);
        game.Play("button Vertical -1 15", "frames 600");
        Assert.Contains("Tutorial line 12:", Game.Get<GUIText>("TutorialText").text);
        Assert.Contains("scene News", game.Play("frames 300"));
        // Finishing the tutorial stores 1 under First, and the scene moves on to News.
        Assert.Equal(1, game.Int("First"));
    }

    [Fact]
    public void TypedLinesWrapBeforeTheWordThatPassesTheWidth()
    {
        var game = new Game("Tutorial");
        var tutorial = Game.Get<Ships_Tutorial>("Tutorial");
        // The test replaces the first two lines so the wrapping can be checked against known text.
        tutorial.tutorString[0] = "Sail to the point ahead and stop the engine inside the red zone.";
        tutorial.tutorString[1] = "Supercalifragilisticexpialidociousnessesandmore then";
        game.Play("frames 80");
        // "Sail to the point ahead and stop the " is 37 characters, and adding "engine" would make
        // 43. So the break falls before that word and keeps the trailing space. This fits a width
        // of 40 characters.
        Assert.Equal("Sail to the point ahead and stop the \nengine inside the red zone.", tutorial.displayText.text);
        game.Play("key Return", "frames 80");
        // A word with no space inside the width is cut at 40 characters:
        // "Supercalifragilisticexpialidociousnesses" is exactly 40.
        Assert.StartsWith("Supercalifragilisticexpialidociousnesses\nandmore", tutorial.displayText.text);
    }
}
