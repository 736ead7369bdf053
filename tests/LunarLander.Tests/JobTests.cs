/*
 * Drives the game end to end through the static Game harness, with one xUnit fact for each job a
 * player sees. Each test starts a scene or enters a stage, then feeds scripted input and time
 * steps to Game.Type. It asserts on the text that Game.Type returns, or on the scene description
 * that Game.Screen renders. Scene state is read back through static fields such as
 * LunarLander.score and humansCollected, and through Game.Ship and Game.Lander, so every assertion
 * depends on the exact order and length of the typed runs. Many tests set state directly with
 * MoveShip, AddFuel, Stage or PlayerPrefs, to reach a situation without playing up to it.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// One test for each job of the game (DESIGN.md section 5), through the player's scenes.
public class JobTests
{
    [Fact]
    public void MenuShowsAfterTheIntroAndLoadsTheGameOnTheSecondPlayWithoutAGamepad()
    {
        // Runs of 5.9 s and then 0.2 s more bracket the moment the menu appears: the Play button
        // is absent at 5.9 s and present by 6.1 s.
        Game.Start("", "run 5.9");
        Assert.DoesNotContain("button \"Play\"", Game.Screen());
        Game.Type("run 0.2");
        Assert.Contains("button \"Play\"", Game.Screen());

        // Down then Return opens the controls overlay, and a second Return closes it again before
        // Play is tried.
        Game.Type("press DownArrow", "press Return", "run 0.1");
        Assert.Contains("texture controlsBgTex", Game.Screen());
        Game.Type("press Return", "run 0.1");
        Assert.DoesNotContain("texture controlsBgTex", Game.Screen());

        // Without a gamepad the first Play loads no scene and only shows the No gamepad? prompt;
        // only the second Return switches to LunarLander.
        Assert.DoesNotContain("-- scene", Game.Type("press UpArrow", "press Return", "run 0.1"));
        Assert.Contains("No gamepad?", Game.Screen());
        Assert.Contains("-- scene LunarLander", Game.Type("press Return", "run 0.1"));
    }

    [Fact]
    public void IntroMovieLoopsAndTheCoverShowsAfterFourSeconds()
    {
        // The runs of 3.9 s and then 4.1 s straddle the four-second cover; until then only the
        // looping movie surface is drawn.
        Game.Start("", "run 3.9");
        string screen = Game.Screen();
        Assert.Contains("object introSurface at (0, 0, 0) showing movTexture playing looped", screen);
        Assert.DoesNotContain("texture introCoverTex", screen);
        Game.Type("run 0.2");
        Assert.Contains("texture introCoverTex", Game.Screen());
    }

    [Fact]
    public void StageShowsItsNameAndSpaceStartsTheRun()
    {
        Game.EnterStage("");
        string screen = Game.Screen();
        Assert.Contains("label \"path of coins\"", screen);
        Assert.Contains("label \"Try to fly to the green landing field.\"", screen);
        Assert.Contains("label \"To Start press Gamepad A Button/ Space.\"", screen);
        // Before Space is pressed the ship is held: a full second of running still leaves y at
        // exactly 3.
        Game.Type("run 1");
        Assert.Equal(3f, Game.Ship.transform.position.y);

        // After Space, 1.1 s of falling takes the ship below 2.5, starts the clock at one second
        // and removes the stage texts.
        Game.Type("press Space", "run 1.1");
        Assert.True(Game.Ship.transform.position.y < 2.5f);
        screen = Game.Screen();
        Assert.Contains("label \"00 00 01\" (clock)", screen);
        Assert.DoesNotContain("path of coins", screen);
    }

    [Fact]
    public void ThrustLiftsAndSpendsFuelAnEmptyTankDestroysTheShipAndSoDoesLeavingTheView()
    {
        Game.EnterStage("");
        // One second of full vertical axis lifts the ship above its start height of 3 and burns
        // fuel below 80. Two more seconds of full thrust end in Destroy and leave Game.Ship null.
        Game.Type("press Space", "axis Vertical 1", "run 1");
        Assert.True(Game.Ship.transform.position.y > 3f);
        Assert.True(Game.Ship.GetFuel() < 80f);
        Assert.Contains("Destroy", Game.Type("run 2"));
        Assert.Null(Game.Ship);

        // With thrust released, 2.5 s gives a new ship that Space starts; it is then parked at
        // (-3, -0.2) with fuel drained to exactly zero.
        Game.Type("axis Vertical 0", "run 2.5", "press Space", "run 0.1");
        Game.MoveShip(-3f, -0.2f);
        Game.Ship.AddFuel(-Game.Ship.GetFuel());
        // With an empty tank the ship survives 7.8 s but is destroyed within the next 0.3 s, so
        // the timeout falls between those two marks.
        Assert.DoesNotContain("DESTROYED", Game.Type("run 7.8"));
        Assert.NotNull(Game.Ship);
        Assert.Contains("DESTROYED", Game.Type("run 0.3"));
    }

    [Fact]
    public void EachPickupPaysOnceAndShowsItsRisingScore()
    {
        Game.EnterStage("");
        Game.Type("press Space", "run 0.1");
        // The pickup at (3, 1) pays 40 and draws a floating 40 whose second coordinate rises from
        // 0.61 to 0.66 over half a second.
        Game.Touch(3f, 1f);
        Assert.Equal(40, LunarLander.score);
        string text = "text \"40\" at (0.67, 0.61";
        Assert.Contains(text, Game.Screen());
        Game.Type("run 0.5");
        Assert.DoesNotContain(text, Game.Screen());
        Assert.Contains("text \"40\" at (0.67, 0.66", Game.Screen());

        float fuel = Game.Ship.GetFuel();
        // The four other pickups give +20 fuel, one round of ammo, a fourth life and the shield,
        // and their points sum as 40 + 5 + 4 + 5 + 5 = 59.
        Game.Touch(-3f, 2f);
        Assert.Equal(fuel + 20f, Game.Ship.GetFuel());
        Game.Touch(5f, 1f);
        Assert.Equal(1, Game.Ship.GetAmmo());
        Game.Touch(3f, -1f);
        Assert.Equal(4, Game.Lander.lives);
        Game.Touch(5f, -1f);
        Assert.Contains("object shieldSpaceShip", Game.Screen());
        Assert.Equal(40 + 5 + 4 + 5 + 5, LunarLander.score);

        // Touching the coin and ammo spots a second time leaves score at 59 and ammo at 1, so each
        // pickup pays only once.
        Game.Touch(3f, 1f);
        Game.Touch(5f, 1f);
        Assert.Equal(59, LunarLander.score);
        Assert.Equal(1, Game.Ship.GetAmmo());
    }

    [Fact]
    public void ArrowKeysAndTheRightStickFireProjectilesThatHitCannonsAndEnemiesButNotFuelCans()
    {
        Game.EnterStage("");
        Game.Type("press Space", "run 0.1");
        // With two rounds, a left-arrow shot from (-2.6, -4.6) removes every object tagged cannon
        // and leaves one round.
        Game.Ship.AddAmmo(2);
        Game.MoveShip(-2.6f, -4.6f);
        Game.Type("press LeftArrow", "run 0.5");
        Assert.Empty(GameObject.FindGameObjectsWithTag("cannon"));
        Assert.Equal(1, Game.Ship.GetAmmo());

        Game.Ship.AddAmmo(1);
        // After one round is added, the stick is pushed only for 0.1 s and one round is spent. The
        // enemy at (7, -3) is no longer drawn there, while the one at (-7, 3) still is.
        Game.MoveShip(4.5f, -3f);
        Game.Type("axis RJoyLR -1", "run 0.1", "axis RJoyLR 0", "run 0.4");
        Assert.Equal(1, Game.Ship.GetAmmo());
        Assert.DoesNotContain("object enemyGraphics at (7, -3", Game.Screen());
        Assert.Contains("object enemyGraphics at (-7, 3", Game.Screen());

        // The last round spends ammo to 0, yet the fuel can at (-3, 2) stays and no 5-point text
        // appears, so shots do not destroy fuel cans.
        Game.MoveShip(1f, 2f);
        Game.Type("press RightArrow", "run 0.5");
        Assert.Equal(0, Game.Ship.GetAmmo());
        Assert.DoesNotContain("text \"5\"", Game.Screen());
        Assert.Contains("object fuelCan(Clone) at (-3, 2, 0)", Game.Screen());
    }

    [Fact]
    public void HumansWalkToTheLandedShipAndCountButFallWhenTouchedInFlight()
    {
        Game.EnterStage("", 2);
        Game.Type("press Space", "run 0.1");
        // Touched while the ship is still flying, the human at (-8, 0.2) falls to (-7.6, -0.45)
        // and is not counted.
        Game.Touch(-8f, 0.2f);
        Assert.Contains("object human(Clone) at (-7.6, -0.45, 2)", Game.Screen());
        Assert.Equal(0, LunarLander.humansCollected);

        // After the ship sets down at (-3, -0.2), 4 s let eleven humans walk in. That gives 11 ×
        // 30 + 5 = 335 points and a fourth life.
        Game.MoveShip(-3f, -0.2f);
        Game.Type("run 0.5", "press Space", "run 4");
        Assert.Equal(11, LunarLander.humansCollected);
        Assert.Equal(11 * 30 + 5, LunarLander.score);
        Assert.Equal(4, Game.Lander.lives);
    }

    [Fact]
    public void ASlowLandingOnTheOpenFieldGoesToTheNextStageWithTheTimeBonusAndTheLastToTheOutro()
    {
        Game.EnterStage("");
        // Game.Descend lands the ship. After 3.1 s the bonus label reads +184, and 3 s later stage
        // 2 is active with the score equal to that bonus.
        Game.Type(Game.Descend);
        Game.Type("run 3.1");
        Assert.Contains("label \"Timebonus: +184\"", Game.Screen());
        Game.Type("run 3");
        Assert.Equal(2, Game.Lander.ReturnLevel());
        Assert.Equal(184, LunarLander.score);

        // On stage 15, seven collected humans are enough to open the field. Dropping to y -3.1
        // lands the ship and leads to the outro within 8 s, with the score stored under pScore.
        Game.Stage(15);
        LunarLander.humansCollected = 7;
        Game.Type("run 0.5", "press Space", "run 0.1");
        Game.MoveShip(0f, -3.1f);
        Assert.Contains("-- scene outro", Game.Type("run 8"));
        Assert.Equal(LunarLander.score, PlayerPrefs.GetInt("pScore"));
        Assert.True(LunarLander.score > 184 + 300);
    }

    [Fact]
    public void ACrashCostsALifeAndTheRunsPointsAndTheLastLifeEndsTheGame()
    {
        Game.EnterStage("");
        Game.Type("press Space", "run 0.1");
        // The pickup at (-3, 2) adds points, and the ship is then parked at (0, 2) to fall. Four
        // seconds later it is destroyed: lives go from 3 to 2 and the score returns to 0.
        Game.Touch(-3f, 2f);
        Game.MoveShip(0f, 2f);
        Assert.Contains("DESTROYED", Game.Type("run 4"));
        Assert.Equal(2, Game.Lander.lives);
        Assert.Equal(0, LunarLander.score);
        // Two seconds later the stage restarts with its title, and the regex finds exactly one
        // coin at (3, 1), so the collected coin returns without being duplicated.
        Game.Type("run 2");
        string respawned = Game.Screen();
        Assert.Contains("label \"path of coins\"", respawned);
        Assert.Single(Regex.Matches(respawned, @"coin\(Clone\) at \(3, 1, 0\)"));

        // Two more unattended 6-second runs use up the remaining lives and show the game-over
        // texture with score 0. Six seconds later the game resets to 3 lives on level 1.
        Game.Type("press Space", "run 6", "press Space", "run 6");
        Assert.Equal(0, Game.Lander.lives);
        string screen = Game.Screen();
        Assert.Contains("texture gameOverTex", screen);
        Assert.Contains("label \"Your Score: 0\"", screen);
        Game.Type("run 6");
        Assert.Equal(3, Game.Lander.lives);
        Assert.Equal(1, Game.Lander.ReturnLevel());
        Assert.DoesNotContain("gameOverTex", Game.Screen());
    }

    [Fact]
    public void CannonAimsAndFiresEnemiesHideWhenHitAndComeBackAndTheShieldTakesOneHit()
    {
        Game.EnterStage("");
        Game.Type("press Space", "run 2");
        Transform cannon = GameObject.FindGameObjectWithTag("cannon").transform;
        // Two seconds into the run, the cannon's forward vector points at the ship: the dot
        // product with the normalized direction to it exceeds 0.99.
        Assert.True(Vector3.Dot(cannon.forward, (Game.Ship.transform.position - cannon.position).normalized) > 0.99f);
        Game.Type("run 1");
        Assert.Contains("object cannonBullet(Clone)", Game.Screen());
        Assert.Contains("object enemyGraphics at (-7, 3", Game.Screen());

        // Taking the shield at (5, -1) and then touching (-0.95, -4.9) leaves no object tagged
        // cannon.
        Game.Touch(5f, -1f);
        Game.Touch(-0.95f, -4.9f);
        Assert.Empty(GameObject.FindGameObjectsWithTag("cannon"));
        // Dropping at 3 units per second onto the enemy at (7, -3) hides it and uses up the
        // shield, while the ship itself survives.
        Game.MoveShip(7f, -2.5f);
        Game.Ship.rigidbody.velocity = new Vector3(0f, -3f, 0f);
        Game.Type("run 0.1");
        Assert.DoesNotContain("object enemyGraphics at (7, -3", Game.Screen());
        Game.Type("run 0.5");
        Assert.DoesNotContain("object shieldSpaceShip", Game.Screen());
        Assert.False(Game.Ship.shipDestroyed());

        // Once the ship moves away to (0, 6), the enemy is back at (7, -3) within 2.2 s.
        Game.MoveShip(0f, 6f);
        Game.Type("run 2.2");
        Assert.Contains("object enemyGraphics at (7, -3", Game.Screen());
    }

    [Fact]
    public void WindBlowsOnTheLastStageAndEscapeGoesToTheMenuPostingTheScore()
    {
        Game.EnterStage("ann", 15);
        Game.Type("press Space", "run 3");
        // On stage 15 the ship's ConstantForce pushes toward positive x after 3 s of flight.
        Assert.True(Game.Ship.GetComponent<ConstantForce>().force.x > 0f);
        // Escape posts the current score of 0 and loads the Intro scene.
        string output = Game.Type("press Escape", "run 0.1");
        Assert.Contains("API: Posted 0 to Score", output);
        Assert.Contains("-- scene Intro", output);
    }

    [Fact]
    public void SignedInLandingsOnStagesOneFiveTenAndFifteenUnlockAndShowTheirMedals()
    {
        Game.EnterStage("cleo");
        // The landing's output and the 3.1 s that follow are joined, so the medal line is found in
        // either.
        Assert.Contains("API: Medal unlocked: Level 1", Game.Type(Game.Descend) + Game.Type("run 3.1"));
        Assert.Contains("texture Level_1_Medal_Tex", Game.Screen());
        foreach (int level in new[] { 5, 10, 15 })
        {
            Game.Type("run 3.2");
            // Each later medal stage is entered with twelve humans and landed from y -3.1.
            // RunUntil waits up to 8 s for output containing Medal.
            Game.Stage(level);
            LunarLander.humansCollected = 12;
            Game.Type("press Space", "run 0.1");
            Game.MoveShip(0f, -3.1f);
            Assert.Contains("API: Medal unlocked: Level " + level, Game.RunUntil("Medal", 8f));
            Assert.Contains("texture Level_" + level + "_Medal_Tex", Game.Screen());
        }
    }

    [Fact]
    public void OutroShowsTheScorePageAfterNineteenSecondsTurnsPagesAndReturnsToTheIntro()
    {
        Game.Start("dan");
        PlayerPrefs.SetInt("pScore", 500);
        PlayerPrefs.SetFloat("pTimer", 83.25f);
        LunarLander.score = 500;
        // The outro reads pScore and pTimer. The score page appears between 18.9 and 19.1 s, and
        // the pTimer value of 83.25 is posted as 83250.
        Application.LoadLevel("outro");
        Game.Type("run 18.9");
        Assert.DoesNotContain("YOUR SCORE", Game.Screen());
        string output = Game.Type("run 0.2");
        Assert.Contains("label \"YOUR SCORE: \n500\"", Game.Screen());
        Assert.Contains("API: Posted 500 to Score", output);
        Assert.Contains("API: Posted 83250 to Time", output);

        foreach (string page in new[] { "Your time:", "Credits: A game by Belvador", "Jan Novak", "Thanks for playing!" })
        {
            // Each page waits 3 s before Space, which outlasts the three-second input lock checked
            // in RuleTests.
            Game.Type("run 3", "press Space", "run 0.1");
            Assert.Contains(page, Game.Screen());
        }
        // Space on the last page returns to the intro scene.
        Assert.Contains("-- scene intro", Game.Type("run 3", "press Space", "run 0.5"));
    }

    [Fact]
    public void HudShowsScoreLevelLivesHumansNeededAmmoClockNeedlesAndTheFuelAlarm()
    {
        Game.EnterStage("", 2);
        Game.Type("run 0.1");
        string screen = Game.Screen();
        // On stage 2 the HUD shows score 0, level 2, the count 3, a red 0 beside a 2, and the
        // clock at 00 00 00.
        foreach (string label in new[] { "\"Score: 0\" (score)", "\"Level: 2\" (interface)", "\"3\" (interface)", "\"0\" (interfaceRed)", "\"2\" (interface)", "\"00 00 00\" (clock)" })
        {
            Assert.Contains("label " + label, screen);
        }
        Assert.Contains("texture tachoPointerTex at (38, 684, 26, 24) rotated -230", screen);
        Assert.Contains("texture tachoPointerTex at (102, 691, 32, 18) rotated -58", screen);
        Assert.DoesNotContain("fuelAlarmSeq", screen);

        Game.Type("press Space", "run 1");
        // Removing 75 fuel and adding a round swings the needles to -165 and -133 and starts the
        // fuel alarm sequence.
        Game.Ship.AddFuel(-75f);
        Game.Ship.AddAmmo(1);
        Game.Type("run 0.1");
        screen = Game.Screen();
        Assert.Contains("label \"00 00 01\" (clock)", screen);
        Assert.Contains("label \"1\" (interface) at (768", screen);
        Assert.Contains("rotated -165", screen);
        Assert.Contains("rotated -133", screen);
        Assert.Contains("texture fuelAlarmSeq_", screen);

        // Once the collected count reaches the stage's required 2, that label switches from
        // interfaceRed to interfaceGreen.
        LunarLander.humansCollected = 2;
        Game.Type("run 0.1");
        Assert.Contains("label \"2\" (interfaceGreen)", Game.Screen());
    }

    [Fact]
    public void GizmosMarkThePositionsTheFieldLabelFollowsItsObjectAndTheDisappearingShipStepsItsFrames()
    {
        Game.EnterStage("");
        string gizmos = Game.Type("gizmos");
        Assert.Contains("icon spawn at (0, 3, 0)", gizmos);
        Assert.Contains("icon cannonPos at (0, -4.9, 0)", gizmos);
        // Split gives one more piece than the number of matches, so Length - 1 counts twelve
        // humanPos icons.
        Assert.Equal(12, gizmos.Split("icon humanPos").Length - 1);
        Assert.Contains("text \"Landing field\" at (0.5, 0.1, 10)", Game.Screen());

        // After the landing and 3.6 s, eight samples 0.02 s apart must show the disappear sequence
        // at (0, -3.25). The character after shipDisappear_ must take exactly three distinct
        // values.
        Game.Type(Game.Descend);
        Game.Type("run 3.6");
        HashSet<string> frames = new HashSet<string>();
        for (int i = 0; i < 8; i++)
        {
            string screen = Game.Type("run 0.02", "screen");
            Assert.Contains("object shipDisappearSeq(Clone) at (0, -3.25, 0) showing shipDisappear_", screen);
            frames.Add(screen.Split("shipDisappear_")[1].Substring(0, 1));
        }
        Assert.Equal(3, frames.Count);
    }
}
