/*
 * Plays the end movie, then after 19 seconds switches to a looping end clip and shows a series of
 * result and credit pages. Space or Fire1 advances the pages, with a three-second lock between
 * presses. If the API object reports a session, the final score, the play time and a medal are
 * sent at the moment the pages appear. Leaving the last page, or letting 200 seconds pass, loads
 * the intro scene.
 */
using UnityEngine;
using System.Collections;

public class outroVideo : MonoBehaviour
{
    public GUISkin skin;
    public Texture2D ScoreBgOutro;
    public Texture2D aIconTex;
    /// <summary>
    /// Set by WaitForScoreOutro, this flag gates both the page drawing in OnGUI and the input
    /// handling in Update.
    /// </summary>
    public bool showScoreOutro;
    public MovieTexture movTexture;
    public MovieTexture movTextureEndLoop;
    float timer;
    public Texture2D clockPanelTex;
    public AudioSource audio_creditsSwitch;
    public AudioSource audio_scoreAppear;
    public AudioSource audio_scoreAppearSong;    
    /// <summary>
    /// Selects the page OnGUI draws: 0 is the score, 1 the time, 2 to 4 the credits, and 5 or more
    /// loads the intro.
    /// </summary>
    public int guiIndex;
    bool allowInput;
    API m_API;
    int NGTimer;

    // Use this for initialization
    void Start()
    {
        guiIndex = 0;
        // Total play time in seconds, stored under pTimer and used for the clock page and the
        // posted time.
        timer = PlayerPrefs.GetFloat("pTimer");
        movTexture.Stop();
        movTextureEndLoop.Stop();
        audio.Stop();
        renderer.material.mainTexture = movTexture;
        movTexture.loop = true;
        movTexture.Play();
        audio.Play();
        showScoreOutro = false;
        // The 200-second timer runs independently, so the intro loads then even if the player
        // never leaves the pages.
        StartCoroutine("WaitForOutroVideo", 200);
        StartCoroutine("WaitForScoreOutro", 19);
        m_API = GameObject.FindGameObjectWithTag("NewgroundsAPI").GetComponent<API>();
    }
    IEnumerator WaitForScoreOutro(float secs)
    {
        yield return new WaitForSeconds(secs);
        StartCoroutine("DelayInput", 3);
        // A session id of "0" skips all posting; the time is sent in milliseconds, so 125.4
        // seconds becomes 125400.
        if (m_API.GetSessionID != "0")
        {
            API.m_output = string.Empty;
            StartCoroutine(m_API.UnlockMedal("Level 15"));
            StartCoroutine(m_API.PostScore("Score", LunarLander.score));
            NGTimer = (int)(timer * 1000);
            StartCoroutine(m_API.PostScore("Time", NGTimer));
        }
        audio_scoreAppear.audio.Play();        
        // Setting this flag starts the pages, while input stays locked for the three seconds that
        // DelayInput began above.
        showScoreOutro = true;
        movTexture.Stop();
        renderer.material.mainTexture = movTextureEndLoop;
        movTextureEndLoop.Play();
        movTextureEndLoop.loop = true;        
        audio_creditsSwitch.audio.Play();
        audio_scoreAppearSong.audio.Play();
        StopCoroutine("WaitForScoreOutro");
    }
    IEnumerator WaitForOutroVideo(float secsLevelLoad)
    {
        yield return new WaitForSeconds(secsLevelLoad);
        Application.LoadLevel("intro");
        StopCoroutine("WaitForOutroVideo");
    }
    string Clock()
    {
        // For 3725 seconds: hours floor(1.03) = 01, minutes floor(62.08 % 60) = 02, seconds 3725 %
        // 60 = 05, giving "01 02 05".
        string hoursText = Mathf.Floor(timer / 3600).ToString("00");
        string minutesText = Mathf.Floor(timer / 60 % 60).ToString("00");
        string secsText = Mathf.Floor(timer % 60).ToString("00");
        string timerText = hoursText + " " + minutesText + " " + secsText;
        return timerText;
    }
    void OnGUI()
    {
        GUI.skin = skin;
        GUIStyle interfaceStyle = GUI.skin.GetStyle("interface");
        // Font sizes are set on the skin's shared styles on every GUI pass, using integer division
        // of the screen width; at 1920 pixels they are 64, 192, 91 and 38.
        interfaceStyle.fontSize = Screen.width / 30;
        interfaceStyle = GUI.skin.GetStyle("interfaceBig");
        interfaceStyle.fontSize = Screen.width / 10;
        interfaceStyle = GUI.skin.GetStyle("clock");
        interfaceStyle.fontSize = Screen.width / 21;
        interfaceStyle = GUI.skin.GetStyle("systemGUI");
        interfaceStyle.fontSize = Screen.width / 50;

        if (showScoreOutro)
        {
            if (allowInput)
            {
                // The prompt appears only while input is allowed, so it disappears during each
                // three-second lock.
                GUI.Label(new Rect(Screen.width * 0.4f, Screen.height * 0.6f, Screen.width / 2, Screen.height / 2), "Press", skin.GetStyle("systemGUI"));
                GUI.Label(new Rect(Screen.width * 0.49f, Screen.height * 0.6f, Screen.width / 2, Screen.height / 2), "or spacebar", skin.GetStyle("systemGUI"));
                GUI.DrawTexture(new Rect(Screen.width * 0.46f, Screen.height * 0.83f, Screen.width * 0.024f, Screen.height * 0.04f), aIconTex);
            }            
            //GUI control
            if (guiIndex == 0)
            {
                GUI.Label(new Rect(Screen.width * 0.35f, Screen.height * 0.15f, Screen.width / 2, Screen.height / 2), "CONGRATUALATIONS!", skin.GetStyle("interface"));
                GUI.Label(new Rect(Screen.width / 4, Screen.height / 4, Screen.width / 2, Screen.height / 2), "YOUR SCORE: \n" + PlayerPrefs.GetInt("pScore").ToString(), skin.GetStyle("interfaceBig"));
            }
            if (guiIndex == 1)
            {
                GUI.Label(new Rect(Screen.width * 0.25f, Screen.height * 0.15f, Screen.width / 2, Screen.height / 2), "Your time:", skin.GetStyle("interfaceBig"));
                GUI.DrawTexture(new Rect(Screen.width * 0.4f, Screen.height * 0.54f, Screen.width / 5, Screen.height / 10), clockPanelTex);
                GUI.Label(new Rect(Screen.width * 0.25f, Screen.height * 0.33f, Screen.width * 0.5f, Screen.height / 2), Clock(), skin.GetStyle("clock"));
            }
            if (guiIndex == 2)
            {
                GUI.Label(new Rect(Screen.width * 0.31f, Screen.height * 0.5f, Screen.width / 2, Screen.height / 2), "Credits: A game by Belvador", skin.GetStyle("interface"));
            }
            if (guiIndex == 3)
            {
                GUI.Label(new Rect(Screen.width * 0.45f, Screen.height * 0.3f, Screen.width / 2, Screen.height / 2), "alias", skin.GetStyle("interface"));
                GUI.Label(new Rect(Screen.width * 0.35f, Screen.height * 0.35f, Screen.width / 2, Screen.height / 2), "Jan Novak", skin.GetStyle("interface"));
                GUI.Label(new Rect(Screen.width * 0.45f, Screen.height * 0.4f, Screen.width / 2, Screen.height / 2), "and", skin.GetStyle("interface"));
                GUI.Label(new Rect(Screen.width * 0.38f, Screen.height * 0.45f, Screen.width / 2, Screen.height / 2), "Peter Sample", skin.GetStyle("interface"));
                GUI.Label(new Rect(Screen.width * 0.3f, Screen.height * 0.6f, Screen.width / 2, Screen.height / 2), "soundtrack by Sam Doe", skin.GetStyle("interface"));
            }
            if (guiIndex == 4)
            {
                GUI.Label(new Rect(Screen.width * 0.35f, Screen.height * 0.5f, Screen.width / 2, Screen.height / 2), "Thanks for playing!", skin.GetStyle("interface"));
            }
            if (guiIndex >= 5)
            {
                // Loads the intro 0.2 seconds after the page index passes the last page.
                StartCoroutine("DelayLevelLoad", 0.2f);
            }
        }
    }
    IEnumerator DelayLevelLoad(float secs)
    {
        yield return new WaitForSeconds(secs);
        Application.LoadLevel("intro");
    }
    // Update is called once per frame
    void Update()
    {
        if (showScoreOutro)
        {
            if (Input.GetButtonDown("Fire1") || Input.GetKeyDown(KeyCode.Space))
            {
                // Each accepted press restarts the end-loop clip, plays the switch sound, advances
                // the page and relocks input, so reaching page 5 takes five presses at least three
                // seconds apart.
                if (allowInput)
                {
                    movTextureEndLoop.Stop();
                    movTextureEndLoop.Play();
                    audio_creditsSwitch.audio.Play();
                    guiIndex++;
                    StartCoroutine("DelayInput", 3);
                }
            }
        }
    }
    IEnumerator DelayInput(float secs)
    {
        // Clearing the flag before waiting locks input at once; it turns true only after the full
        // delay.
        allowInput = false;
        yield return new WaitForSeconds(secs);
        allowInput = true;
    }
}
