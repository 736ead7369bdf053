// Stand-in for the online scoreboard and medal service's Unity API: the work is done in memory and
// nothing is sent anywhere. Signed in only when the player gives a user name.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class API : MonoBehaviour
{
    // Set by the player from its --user option; empty means nobody is signed in.
    public string userName = string.Empty;

    public static string m_output = string.Empty;

    static readonly string[] s_medals = { "Level 1", "Level 5", "Level 10", "Level 15" };
    static readonly string[] s_boards = { "Score", "Time" };
    // The service's records, kept for the life of the process: medals unlocked and scores posted,
    // per user.
    static readonly HashSet<string> s_unlocked = new HashSet<string>();
    static readonly Dictionary<string, List<int>> s_scores = new Dictionary<string, List<int>>();

    public string GetSessionID
    {
        get { return userName == string.Empty ? "0" : "session-" + userName; }
    }

    public string GetUserName
    {
        get { return userName; }
    }

    public IEnumerator Connect()
    {
        Result(GetSessionID == "0" ? "Not signed in" : "Connected as " + userName);
        yield break;
    }

    public IEnumerator GetMedals()
    {
        List<string> medals = new List<string>();
        foreach (string medal in s_medals)
        {
            medals.Add(medal + (s_unlocked.Contains(userName + "/" + medal) ? " (unlocked)" : ""));
        }
        Result("Medals: " + string.Join(", ", medals.ToArray()));
        yield break;
    }

    public IEnumerator GetScoreboards()
    {
        Result("Scoreboards: " + string.Join(", ", s_boards));
        yield break;
    }

    public IEnumerator UnlockMedal(string medal_name)
    {
        if (GetSessionID == "0")
        {
            Result("Not signed in: medal " + medal_name + " not unlocked");
        }
        else if (!s_unlocked.Add(userName + "/" + medal_name))
        {
            Result("Medal " + medal_name + " already unlocked");
        }
        else
        {
            Result("Medal unlocked: " + medal_name);
        }
        yield break;
    }

    public IEnumerator PostScore(string board_name, int value)
    {
        if (GetSessionID == "0")
        {
            Result("Not signed in: " + board_name + " " + value + " not posted");
            yield break;
        }
        string key = userName + "/" + board_name;
        if (!s_scores.ContainsKey(key))
        {
            s_scores[key] = new List<int>();
        }
        s_scores[key].Add(value);
        Result("Posted " + value + " to " + board_name + " (" + s_scores[key].Count + " posted by " + userName + ")");
    }

    static void Result(string result)
    {
        m_output += result + "\n";
        Debug.Log("API: " + result);
    }
}
