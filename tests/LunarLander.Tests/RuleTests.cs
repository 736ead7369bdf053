/*
 * Checks the thresholds that the job tests rest on, using the same Game harness: the fatal landing
 * speed, the human count that opens the field, what a crash takes back, the floor on the time
 * bonus, the life at the tenth rescue, Play with a gamepad, posting when not signed in, and the
 * outro's input lock and clock. Several tests bracket a limit by running the same steps with
 * values on both sides of it.
 */
using UnityEngine;
using Xunit;

// The rules that the jobs rest on, through the player's scenes.
public class RuleTests
{
    [Fact]
    public void ALandingFasterThanTheFatalSpeedCrashesAndOneBelowItLands()
    {
        // Speeds of 1.7 and 1.9 straddle 1.8: only the faster descent is destroyed, and only the
        // slower one counts as landed.
        foreach (float speed in new[] { 1.7f, 1.9f })
        {
            Game.EnterStage("");
            Game.Type("press Space", "run 0.1");
            Game.MoveShip(0f, -3.2f);
            Game.Ship.rigidbody.velocity = new Vector3(0f, -speed, 0f);
            Assert.Equal(speed > 1.8f, Game.Type("run 3.1").Contains("DESTROYED"));
            Assert.Equal(speed < 1.8f, Game.Ship.shipHasLanded());
        }
    }

    [Fact]
    public void TheLandingFieldStaysClosedBelowTheStagesHumanCount()
    {
        // Stage 2 needs two humans. With only one, the ship rests on the field for 7 s without
        // landing or advancing; setting the count to two shows the open texture within 0.1 s.
        Game.EnterStage("", 2);
        LunarLander.humansCollected = 1;
        Game.Type("press Space", "run 0.1");
        Game.MoveShip(0f, -3.1f);
        Game.Type("run 7");
        Assert.Equal(2, Game.Lander.ReturnLevel());
        Assert.False(Game.Ship.shipHasLanded());
        Assert.Contains("object landingField at (0, -4, 0) showing landingFieldClosedTex", Game.Screen());
        LunarLander.humansCollected = 2;
        Game.Type("run 0.1");
        Assert.Contains("object landingField at (0, -4, 0) showing landingFieldOpenTex", Game.Screen());
    }

    [Fact]
    public void ACrashTakesBackExactlyTheRunsPointsButNeverTheTimeBonus()
    {
        Game.EnterStage("");
        Game.Type("press Space", "run 0.1");
        // The first run's 40-point coin and time bonus are banked by landing. The second run's
        // coin is lost in the crash, so the score drops back to exactly the banked value.
        Game.Touch(3f, 1f);
        Game.MoveShip(0f, -3.1f);
        Game.Type("run 6.7");
        Assert.Equal(2, Game.Lander.ReturnLevel());
        int banked = LunarLander.score;
        Assert.True(banked > 40);

        Game.Type("press Space", "run 0.1");
        Game.Touch(3f, 1f);
        Assert.Equal(banked + 40, LunarLander.score);
        Game.MoveShip(0f, 2f);
        Assert.Contains("DESTROYED", Game.Type("run 4"));
        Assert.Equal(banked, LunarLander.score);
    }

    [Fact]
    public void TheTimeBonusIsNeverNegative()
    {
        Game.EnterStage("");
        // After 101 s of half thrust, the bonus label reads +0 and the score stays 0, so an
        // overdue landing adds nothing.
        Game.Type("press Space", "axis Vertical 0.5", "run 101", "axis Vertical 0");
        Game.MoveShip(0f, -3.1f);
        Game.Type("run 3.7");
        Assert.Contains("label \"Timebonus: +0\"", Game.Screen());
        Game.Type("run 3");
        Assert.Equal(2, Game.Lander.ReturnLevel());
        Assert.Equal(0, LunarLander.score);
    }

    [Fact]
    public void TheTenthRescuedHumanGivesALife()
    {
        Game.EnterStage("", 2);
        Game.Type("press Space", "run 0.1");
        Game.MoveShip(-3f, -0.2f);
        Game.Type("run 0.5", "press Space");
        foreach (int rescued in new[] { 9, 10 })
        {
            // Steps through 0.02 s frames until the count reaches nine and then ten, capped at 300
            // frames each. Lives stay at 3 at nine and become 4 at ten.
            for (int frame = 0; frame < 300 && LunarLander.humansCollected < rescued; frame++)
            {
                Game.Type("run 0.02");
            }
            Assert.Equal(rescued, LunarLander.humansCollected);
            Assert.Equal(rescued < 10 ? 3 : 4, Game.Lander.lives);
        }
    }

    [Fact]
    public void WithAGamepadTheFirstClickOnPlayLoadsTheGameAndASignedInCaptainIsNamed()
    {
        Game.Start("eve", "run 6.1");
        Assert.Contains("label \"Captain: eve\"", Game.Screen());
        Game.Type("gamepad Pad", "run 1.1");
        Assert.Contains("texture gamepadConnectedTex", Game.Screen());
        // With a gamepad connected, a single click at (628, 612) loads LunarLander straight away.
        Assert.Contains("-- scene LunarLander", Game.Type("click 628 612", "run 0.1"));
    }

    [Fact]
    public void NotSignedInNoMedalIsUnlockedAndNoScoreIsPosted()
    {
        Game.EnterStage("");
        string output = Game.Type(Game.Descend) + Game.Type("run 3.1");
        Assert.DoesNotContain("Medal", output);
        Assert.DoesNotContain("Medal_Tex", Game.Screen());
        // No medal text or texture appears, and Escape reports that the score of 184 was not
        // posted.
        Assert.Contains("API: Not signed in: Score 184 not posted", Game.Type("run 3.5", "press Escape", "run 0.1"));
    }

    [Fact]
    public void OutroInputIsLockedForThreeSecondsAfterEachPageAndTheClockReadsHoursMinutesSeconds()
    {
        Game.Start("");
        // A pTimer of 3725 s is 1 h 2 min 5 s, shown as 01 02 05.
        PlayerPrefs.SetFloat("pTimer", 3725f);
        Application.LoadLevel("outro");
        // Space pressed about 2.9 s after the score page changes nothing. After 0.2 s more the
        // lock has ended, so the next Space turns the page.
        Game.Type("run 19.1", "run 2.8", "press Space", "run 0.1");
        Assert.Contains("YOUR SCORE", Game.Screen());
        Assert.DoesNotContain("label \"Press\"", Game.Screen());
        Game.Type("run 0.2", "press Space", "run 0.1");
        Assert.Contains("label \"01 02 05\" (clock)", Game.Screen());
        Game.Type("run 2.8", "press Space", "run 0.1");
        Assert.Contains("label \"Your time:\"", Game.Screen());
    }
}
