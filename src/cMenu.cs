/*
 * Runs the title menu: it starts the online API connection and intro audio, then after a set delay
 * reveals a cover screen with Play and Controls buttons. A repeating coroutine keeps a
 * gamepad-present flag, which decides whether Play starts the game at once or first shows a
 * warning. Update turns stick, key and mouse input into focus and click state, and OnGUI draws
 * from that state and records whether the mouse is over Play, so the two share fields across
 * frames.
 */
using System;
using System.Collections;
using UnityEngine;

public class cMenu : MonoBehaviour
{

    public float secsToStartMenu;
    bool showThisMenu = false;

    public GUISkin mySkin;
    bool onPlayBt;
    bool onControlBt;
    bool showControlsTex;
    /// <summary>
    /// Set by the first Play attempt made without a gamepad; it shows the keyboard warning.
    /// </summary>
    bool showNoGPconnStart;

    bool checkJoypadConnected;

    public Texture2D controlsBgTex;
    public Texture2D gamepadConnectedTex;
    public Texture2D gamepadNotConnectedTex;
    public Texture2D introCoverTex;
    public Texture2D gamePadRecomTex;

    public AudioSource audio_RX3_Spaceship_voice;
    public AudioSource audio_voice_belvador_presents;
    public AudioSource audio_movie;


    /// <summary>
    /// Mouse and keyboard/button attempts are counted separately, so a warning and its confirmation
    /// need two attempts of the same kind.
    /// </summary>
    int clicked;
    int clickedKB;

    /// <summary>
    /// Written in OnGUI and read in Update; since Update runs before OnGUI, it reflects the
    /// previous frame's layout.
    /// </summary>
    bool mouseOverPlay;


    // Newground related
    private API m_API;


    // Use this for initialization
    void Start()
    {
        // Expects an object tagged NewgroundsAPI carrying an API component in the scene.
        m_API = GameObject.FindGameObjectWithTag("NewgroundsAPI").GetComponent<API>();

        API.m_output = string.Empty;

        // The three API coroutines run side by side rather than one after another.
        StartCoroutine(m_API.Connect());
        StartCoroutine(m_API.GetMedals());
        StartCoroutine(m_API.GetScoreboards());

        clicked = 0;
        clickedKB = 0;
        showControlsTex = false;


        // Started by name so the coroutine can stop itself by name; the menu stays hidden until it
        // finishes.
        StartCoroutine("WaitForIntroVideo", secsToStartMenu);

        StartCoroutine("Delay_audio_belvador_presents", 1);

        // Plays the AudioSource on audio_movie's object during the intro wait; WaitForIntroVideo
        // stops it.
        audio_movie.audio.Play();
    }

    IEnumerator Delay_audio_belvador_presents(float secs)
    {
        yield return new WaitForSeconds(secs);

        audio_voice_belvador_presents.Play();

        StopCoroutine("Delay_audio_belvador_presents");

    }

    /// <summary>
    /// After the delay it reveals the menu, swaps the intro sound for the voice line and begins
    /// polling for a gamepad once per second.
    /// </summary>
    IEnumerator WaitForIntroVideo(float secsLevelLoad)
    {
        yield return new WaitForSeconds(secsLevelLoad);

        showThisMenu = true;

        audio_movie.audio.Stop();

        audio_RX3_Spaceship_voice.Play();

        StartCoroutine(CheckJoypadConnected(1));

        StopCoroutine("WaitForIntroVideo");
    }

    /// <summary>
    /// Polls forever: with no joystick the names array is empty, so indexing [0] throws and the
    /// catch clears the flag, while a non-null first name sets it. The flag changes only on these
    /// two outcomes.
    /// </summary>
    IEnumerator CheckJoypadConnected(float secs)
    {
        while (true)
        {
            yield return new WaitForSeconds(secs);

            try
            {
                Debug.Log(Input.GetJoystickNames()[0] + " is connected");

                if (Input.GetJoystickNames()[0] != null)
                {
                    checkJoypadConnected = true;
                }
            }
            catch 
            {
                checkJoypadConnected = false;
            }
        }
    }

    /// <summary>
    /// Runs several times per frame and resets the skin's font sizes each time so text scales with
    /// window width; a 1000-pixel-wide window gives introGUI 20 and interface 10 (integer
    /// division).
    /// </summary>
    void OnGUI()
    {
        GUI.skin = mySkin;

        GUIStyle gStyle1 = GUI.skin.GetStyle("introGUI");
        gStyle1.fontSize = Screen.width / 50;

        gStyle1 = GUI.skin.GetStyle("systemGUIred");
        gStyle1.fontSize = Screen.width / 100;

        gStyle1 = GUI.skin.GetStyle("systemGUIBlack");
        gStyle1.fontSize = Screen.width / 80;

        gStyle1 = GUI.skin.GetStyle("interfaceBig");
        gStyle1.fontSize = Screen.width / 50;

        gStyle1 = GUI.skin.GetStyle("interface");
        gStyle1.fontSize = Screen.width / 100;

        // Until WaitForIntroVideo sets this flag, only the style sizes above are updated.
        if (showThisMenu)
        {
            // All rects are fractions of the screen, so the layout scales with any resolution.
            GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), introCoverTex);

            GUI.DrawTexture(new Rect(Screen.width * 0.8f, Screen.height * 0.8f, Screen.width * 0.1f, Screen.height * 0.16f), gamePadRecomTex);

            if (checkJoypadConnected == true)
            {
                GUI.DrawTexture(new Rect(Screen.width * 0.1f, Screen.height * 0.82f, Screen.width * 0.07f, Screen.height * 0.14f), gamepadConnectedTex);
            }
            else
            {
                GUI.DrawTexture(new Rect(Screen.width * 0.1f, Screen.height * 0.82f, Screen.width * 0.07f, Screen.height * 0.14f), gamepadNotConnectedTex);

                // no gamepad connected - message
                GUI.Label(new Rect(Screen.width * 0.1f, Screen.height * 0.5f, Screen.width * 0.5f, Screen.height * 0.5f),
                                                    "Currently there is no gamepad detected. \nIf you plug in the gamepad after starting \nthe game you have to refresh your browser.",
                                                    GUI.skin.GetStyle("systemGUIred"));
            }

            // Shown only after a Play attempt without a gamepad, and hidden again if a gamepad is
            // detected later.
            if (showNoGPconnStart == true && checkJoypadConnected == false)
            {
                GUI.Label(new Rect(Screen.width * 0.41f, Screen.height * 0.70f, Screen.width / 2, Screen.height * 0.2f), "No gamepad?", GUI.skin.GetStyle("systemGUIBlack"));
                GUI.Label(new Rect(Screen.width * 0.41f, Screen.height * 0.73f, Screen.width / 2, Screen.height * 0.2f), "It's frustratingly hard with keyboard.", GUI.skin.GetStyle("systemGUIBlack"));
                GUI.Label(new Rect(Screen.width * 0.41f, Screen.height * 0.76f, Screen.width / 2, Screen.height * 0.2f), "Click <Play-Button> again to start the game.", GUI.skin.GetStyle("systemGUIBlack"));
            }


            // A session id of "0" is treated as no logged-in user, so the login prompt shows
            // instead of the name.
            if (m_API.GetSessionID != "0")
            {
                GUI.Label(new Rect(Screen.width * 0.27f, Screen.height * 0.24f, Screen.width / 2, Screen.height * 0.2f), "Captain: " + m_API.GetUserName, GUI.skin.GetStyle("systemGUIBlack"));
            }
            else
            {
                GUI.Label(new Rect(Screen.width * 0.34f, Screen.height * 0.05f, Screen.width / 2, Screen.height * 0.2f), "Log into your account to unlock all the medals and get a high score rank.", GUI.skin.GetStyle("systemGUIBlack"));
            }

            GUI.SetNextControlName("Play");
            Rect playButton = new Rect(Screen.width * 0.42f, Screen.height * 0.82f, (Screen.width / 7), Screen.height / 16);
            // The button's return value is ignored; the click is handled in Update through
            // mouseOverPlay.
            GUI.Button(playButton, "Play", GUI.skin.GetStyle("introGUI"));

            if (playButton.Contains(Event.current.mousePosition))
            {
                mouseOverPlay = true;
            }
            else
            {
                mouseOverPlay = false;
            }

            if (onPlayBt == true)
            {
                // The name set with SetNextControlName lets this highlight Play for keyboard and
                // gamepad navigation.
                GUI.FocusControl("Play");


            }



            GUI.SetNextControlName("Control");
            Rect controlButton = new Rect(Screen.width * 0.42f, Screen.height * 0.9f, (Screen.width / 7), Screen.height / 16);
            GUI.Button(controlButton, "Controls", GUI.skin.GetStyle("introGUI"));

            // Unlike Play, a click on Controls is handled here rather than in Update.
            if (controlButton.Contains(Event.current.mousePosition) && Input.GetMouseButtonDown(0))
            {
                showControlsTex = true;
            }



            if (Input.GetKeyDown(KeyCode.Escape))
            {
                showControlsTex = false;
            }

            if (onControlBt == true)
            {
                GUI.FocusControl("Control");


            }





            // Drawn last, so the full-screen overlay covers the menu beneath it.
            if (showControlsTex == true)
            {
                GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), controlsBgTex);

                // note
                GUI.Label(new Rect(Screen.width * 0.41f, Screen.height * 0.1f, Screen.width / 2, Screen.height * 0.2f), "This game was developed for gamepad use.", GUI.skin.GetStyle("systemGUIBlack"));
                GUI.Label(new Rect(Screen.width * 0.40f, Screen.height * 0.13f, Screen.width / 2, Screen.height * 0.2f), "So don't use the keyboard for the sake of it!", GUI.skin.GetStyle("systemGUIBlack"));

                // greets to
                GUI.Label(new Rect(Screen.width * 0.50f, Screen.height * 0.2f, Screen.width / 2, Screen.height * 0.2f), "Greets, Belvador", GUI.skin.GetStyle("systemGUIBlack"));

                // credits
                GUI.Label(new Rect(Screen.width * 0.53f, Screen.height * 0.96f, Screen.width / 2, Screen.height * 0.2f), "A game by Jan Example and Max Sample / Soundtrack by Alex Placeholder ", GUI.skin.GetStyle("systemGUIBlack"));

            }
        }
    }

    void Update()
    {

        // Axis checks are not edge-triggered, so holding the stick fires every frame; that only
        // resets the same flags. Moving up is ignored while the overlay is open, so focus stays on
        // Controls.
        if (Input.GetAxis("Vertical") > 0.2f || Input.GetKeyDown(KeyCode.W) || Input.GetKeyDown(KeyCode.UpArrow))
        {
            if (!showControlsTex)
            {
                onControlBt = false;
                onPlayBt = true;
            }


        }
        // Down has no overlay guard and always moves focus to Controls.
        if (Input.GetAxis("Vertical") < -0.2f || Input.GetKeyDown(KeyCode.S) || Input.GetKeyDown(KeyCode.DownArrow))
        {

            onControlBt = true;
            onPlayBt = false;
        }



        // Without a gamepad, the first click makes clicked 1 and shows the warning, and the second
        // makes it 2 and loads LunarLander; with a gamepad the first click loads it.
        if (Input.GetMouseButtonDown(0) && mouseOverPlay)
        {
            clicked++;

            if (checkJoypadConnected == true)
            {
                Application.LoadLevel("LunarLander");
            }
            else if (checkJoypadConnected == false)
            {
                showNoGPconnStart = true;

                if (clicked > 1)
                {
                    Application.LoadLevel("LunarLander");
                }
            }
        }

        // Same two-step rule as the mouse path, counted in clickedKB and applied only while Play
        // has focus.
        if (Input.GetButtonDown("Fire1") || Input.GetKeyDown(KeyCode.Return))
        {
            if (onPlayBt)
            {
                clickedKB++;

                if (checkJoypadConnected == true)
                {
                    Application.LoadLevel("LunarLander");
                }
                else if (checkJoypadConnected == false)
                {
                    showNoGPconnStart = true;

                    if (clickedKB > 1)
                    {
                        Application.LoadLevel("LunarLander");
                    }
                }
            }
        }

        // Confirm or Escape on a focused Controls button toggles the overlay open or shut.
        if (Input.GetButtonDown("Fire1") || Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.Escape))
        {
            if (onControlBt)
            {
                showControlsTex = !showControlsTex;
            }
        }

    }

}
