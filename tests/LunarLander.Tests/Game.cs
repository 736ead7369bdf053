using System.IO;
using System.Reflection;
using UnityEngine;

// The engine and the game keep their state in statics: one test at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

// Drives the player as a person at its prompt would, and reads the game's scripts.
static class Game
{

    // Starts the run and lets the ship down from the spawn onto the landing field at 1.5 units/s.
    public static readonly string[] Descend = { "press Space", "run 1.5", "axis Vertical 0.5", "run 3.5", "axis Vertical 0" };

    // Starts the player, signed in when a user is given, and types the commands.
    public static string Start(string user, params string[] commands)
    {
        Player.output = new StringWriter();
        Player.Start(user);
        return Type(commands);
    }

    // From the menu (no gamepad: Play twice) into the game, made the given stage before its actors
    // are placed, as the stages before it would have.
    public static void EnterStage(string user, int level = 1)
    {
        Start(user, "run 7", "press UpArrow", "press Return", "run 0.1", "press Return", "run 0.05");
        Stage(level);
        Type("run 0.25");
    }

    // Types the commands; returns what the player printed meanwhile.
    public static string Type(params string[] commands)
    {
        StringWriter output = new StringWriter();
        Player.output = output;
        foreach (string command in commands)
        {
            Player.Command(command);
        }
        return output.ToString();
    }

    // Runs the game a tenth of a second at a time until it prints the text, at most for the seconds.
    public static string RunUntil(string text, float seconds)
    {
        string output = string.Empty;
        for (float t = 0f; t < seconds && !output.Contains(text); t += 0.1f)
        {
            output += Type("run 0.1");
        }
        return output;
    }

    public static string Screen()
    {
        return Type("screen");
    }

    public static LunarLander Lander
    {
        get { return GameObject.FindGameObjectWithTag("LunarLander").GetComponent<LunarLander>(); }
    }

    public static spaceShip Ship
    {
        get { GameObject ship = GameObject.FindGameObjectWithTag("spaceShip"); return ship ? ship.GetComponent<spaceShip>() : null; }
    }

    // Makes the current stage the given one, as the stages before it would have.
    public static void Stage(int level)
    {
        typeof(LunarLander).GetField("level", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(Lander, level);
    }

    public static void MoveShip(float x, float y)
    {
        Ship.transform.position = new Vector3(x, y, 0f);
    }

    // Puts the ship there for a tenth of a second: what lies there touches it.
    public static void Touch(float x, float y)
    {
        MoveShip(x, y);
        Type("run 0.1");
    }
}
