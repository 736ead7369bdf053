using UnityEngine;
using Xunit;

// One test for each job of the game (DESIGN.md section 5), through the player's scenes.
public class JobTests
{
    [Fact]
    public void MenuShowsAfterTheIntroAndLoadsTheGameOnTheSecondPlayWithoutAGamepad()
    {
        Game.Start("", "run 5.9");
        Assert.DoesNotContain("button \"Play\"", Game.Screen());
        Game.Type("run 0.2");
        Assert.Contains("button \"Play\"", Game.Screen());

        Game.Type("press DownArrow", "press Return", "run 0.1");
        Assert.Contains("texture controlsBgTex", Game.Screen());
        Game.Type("press Return", "run 0.1");
        Assert.DoesNotContain("texture controlsBgTex", Game.Screen());

        Game.Type("press UpArrow", "press Return", "run 0.1");
        Assert.Contains("No gamepad?", Game.Screen());
        Assert.Equal("intro", Engine.loadedLevel);
        Assert.Contains("-- scene LunarLander", Game.Type("press Return", "run 0.1"));
    }

    [Fact]
    public void IntroMovieLoopsAndTheCoverShowsAfterFourSeconds()
    {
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
        Game.Start("", Game.IntoStage);
        string screen = Game.Screen();
        Assert.Contains("label \"path of coins\"", screen);
        Assert.Contains("label \"Try to fly to the green landing field.\"", screen);
        Assert.Contains("label \"To Start press Gamepad A Button/ Space.\"", screen);
        Game.Type("run 1");
        Assert.Equal(3f, Game.Ship.transform.position.y);

        Game.Type("press Space", "run 1.1");
        Assert.True(Game.Ship.transform.position.y < 2.5f);
        screen = Game.Screen();
        Assert.Contains("label \"00 00 01\" (clock)", screen);
        Assert.DoesNotContain("path of coins", screen);
    }

    [Fact]
    public void ThrustLiftsAndSpendsFuelAnEmptyTankDestroysTheShipAndSoDoesLeavingTheView()
    {
        Game.Start("", Game.IntoStage);
        Game.Type("press Space", "axis Vertical 1", "run 1");
        Assert.True(Game.Ship.transform.position.y > 3f);
        Assert.True(Game.Ship.GetFuel() < 80f);
        Assert.Contains("Destroy", Game.Type("run 2"));
        Assert.Null(Game.Ship);

        Game.Type("axis Vertical 0", "run 2.5", "press Space", "run 0.1");
        Game.MoveShip(-3f, -0.2f);
        Game.Ship.AddFuel(-Game.Ship.GetFuel());
        Assert.DoesNotContain("DESTROYED", Game.Type("run 7.8"));
        Assert.NotNull(Game.Ship);
        Assert.Contains("DESTROYED", Game.Type("run 0.3"));
    }
}
