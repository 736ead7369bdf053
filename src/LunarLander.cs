/*
 * Runs a lunar-lander style game in Unity: it holds the level table, score, lives and timers,
 * spawns each level's terrain, ship and pickups, and draws the on-screen interface. NewGame resets
 * state and calls LoadTerrain, which instantiates the level prefab and, after a short coroutine
 * delay, calls LoadActors to spawn the ship and every pickup and enemy from tagged marker objects.
 * Update handles input, the landing-field lock, alarms and wind, and starts the coroutines that
 * handle death (WaitForNewRun, WaitForNewGame, DelayGameOver) or landing (ShipDisappear,
 * LoadNextMap, TimeBonus). The gameMode flag gates Update's in-game block, so it is false whenever
 * the ship or level is being replaced. Other scripts feed points and lives back through AddLives
 * and SetLevelScore.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class LunarLander : MonoBehaviour
{
    public GUISkin skin;

    //Lander
    spaceShip ship;

    /// <summary>
    /// Found again by the "spawn" tag each time a terrain or run is loaded, so it always points at
    /// the marker inside the current terrain instance.
    /// </summary>
    public Transform spaceShipSpawn;
    public GameObject spaceShipObj;
    /// <summary>
    /// Child object found by name; it is hidden while the ship waits at the spawn and shown once
    /// the player launches.
    /// </summary>
    GameObject spaceShipFlat;

    public GameObject ShipDisappearSequ;
    public GameObject ShipAppearSequ;

    //Score/Gamestuff
    public static int humansCollectedAll; //All humans collected
    /// <summary>
    /// Index into maps for the current level; NewGame sets it to 1 and LoadNextMap raises it by one
    /// per landing until it reaches LevelCount.
    /// </summary>
    int level = 1;


    /// <summary>
    /// Lowered by one on each destruction; at 0 the launch input is ignored and the game-over
    /// sequence starts.
    /// </summary>
    public int lives = 3; //How much lives does the player have

    /// <summary>
    /// Static, so other scripts can change it without a reference; it is compared against the
    /// current level's required human count to open the landing field, and cleared on new terrain
    /// and on death.
    /// </summary>
    public static int humansCollected = 0; //How many humans are actually collected
    public static int humansCollectedForLife; //For how many humans does the player already have gotten a live
    public static int score; //Total score
    /// <summary>
    /// Points earned in the current run only; SetLevelScore adds to both this and score, so a
    /// destruction can take exactly this run's points back out of score.
    /// </summary>
    int levelscore; //Score for single level

    public Texture2D fuelAlarmTex;
    public Texture2D[] fuelAlarmSeq;
    public Texture2D landingFieldOpenTex;
    public Texture2D landingFieldClosedTex;


    /// <summary>
    /// Index into fuelAlarmSeq for the blinking fuel alarm; FuelAlarmTimerDelay advances it and
    /// wraps it to 0 past the last frame.
    /// </summary>
    int fuelAlarmTimer;
    public Texture2D livesIconTex;
    public Texture2D humansCollIconTex;
    public Texture2D humansNeededIconTex;
    public Texture2D ammoIconTex;

    public Texture2D tachoTex;
    public Texture2D tachoPointerTex;
    public Texture2D fuelTex;
    public Texture2D fuelPointerTex;
    public Texture2D clockPanelTex;
    public Texture2D gameOverTex;


    //Enemies and Collectibles
    EnemyLoad enemyLoad;
    GameObject enemy;
    public GameObject human;
    public GameObject life;
    public GameObject fuelCan;
    public GameObject cannon;
    public GameObject shield;
    public GameObject ammunition;
    public GameObject coin;

    GameObject enemyPositions;
    GameObject humanPositions;
    GameObject lifePositions;
    GameObject fuelCanPositions;
    GameObject cannonPositions;
    GameObject shieldPositions;
    GameObject ammunitionPositions;
    GameObject coinPositions;

    public bool showGui = false;

    //Level stuff
    public int LevelCount;

    // Clock stuff
    float timer; //Gametimer
    bool timerActive;

    // Timebonus
    bool showTimeBonus;
    int timeBonus;
    float levelTimer;
    bool levelTimerActive;
    bool scoreBlinking;

    //Sound
    public AudioSource audio_explosion;
    public AudioSource audio_thrust;
    public AudioSource audio_landed;
    public AudioSource audio_addLives;
    public AudioSource audio_enoughHumans;
    public AudioSource audio_fuelAlarm;
    public AudioSource audio_tooFast;
    public AudioSource audio_gameOver;
    public AudioSource audio_whistle;

    float speed;
    /// <summary>
    /// In-game flag: Update only reads input, checks the ship and applies wind while it is true.
    /// LoadActors sets it; loading, destruction and landing clear it.
    /// </summary>
    bool gameMode = false; //Starts the gameplay
    bool showLevelName = true;
    /// <summary>
    /// True for the two seconds WaitForNewRun waits after a destruction; it blocks the launch input
    /// and keeps the landing field closed.
    /// </summary>
    bool waiting;
    /// <summary>
    /// True while the game-over screen is shown; OnGUI draws the overlay and Update keeps the
    /// landing field closed while it is set.
    /// </summary>
    bool waitingGameOver;
    /// <summary>
    /// Set when the player launches the ship; cleared on new terrain and on destruction. Other
    /// scripts read it through GetPlayingStarted.
    /// </summary>
    bool playingStarted = false;

    //wind
    float windTimer;
    /// <summary>
    /// windFrequ is the period in seconds of the wind cycle driven by windTimer in Update.
    /// </summary>
    public float windFrequ;

    //Animated ship
    int j_appear;
    /// <summary>
    /// Guard so ShipDisappear spawns its effect only once per call; it is reset to 0 after the ship
    /// is destroyed.
    /// </summary>
    int k = 0;
    /// <summary>
    /// Terrain instance captured when the player launches; WaitForNewRun and WaitForGameOver use
    /// its animation and audio.
    /// </summary>
    GameObject thisMap;
    /// <summary>
    /// Ensures the destruction branch in Update runs once per run, even though shipDestroyed stays
    /// true over many frames; LoadActors clears it.
    /// </summary>
    bool expHasPlayed = false;
    /// <summary>
    /// Set when the open-field sound first plays in a run; OnGUI also uses it to switch the human
    /// counter from red to green.
    /// </summary>
    bool enoughHumansHasPlayed = false;

    //Newgrounds Stuff
    API m_API;
    bool show_NGMedals = false;

    public Texture2D Level_1_Medal_Tex;
    public Texture2D Level_5_Medal_Tex;
    public Texture2D Level_10_Medal_Tex;
    public Texture2D Level_15_Medal_Tex;
    public AudioSource audio_medal;


    /// <summary>
    /// Level table: the list index is the level number used everywhere as maps[level]. NewGame
    /// starts at index 1, so the entry at index 0 is only reached if something sets level to 0, and
    /// LevelCount must not exceed maps.Count - 1 (15 with the entries added in Awake).
    /// </summary>
    public List<Level> maps = new List<Level>();

    public List<InterfaceItem> slots = new List<InterfaceItem>();

    /// <summary>
    /// Fills maps before any Start runs, so NewGame and OnGUI can index the table from the first
    /// frame.
    /// </summary>
    void Awake()
    {
        maps.Add(new Level("terrain_0", 0, "First test level", string.Empty, 0, 50, 0, 0, 100));
        maps.Add(new Level("path of coins", 1, "Try to fly to the green landing field.", "To Start press Gamepad A Button/ Space.", 0, 80, 0, 0, 100));
        maps.Add(new Level("humans", 1, "\n\n Land on the plattform and rescue the humans. \n The interface at the top with the red number shows you how many humans you have collected.\n The human icon with the red plus indicates how many humans you need \nto unlock the landing field.", "Gamepad A Button / Space to rescue humans", 2, 80, 0, 0, 100));
        maps.Add(new Level("fuel", 1, "Collect the fuel to make it to the landing field.", "The fuel indicator is on the bottom left with its alarm signal currently activated.", 0, 6, 0, 0, 100));
        maps.Add(new Level("shoot", 1, "Collect the ammo and shoot. ", "right Joystick direction / Arrow Key direction to shoot.", 0, 80, 0, 0, 100));

        maps.Add(new Level("brick in the wall", 1, "Don't forget you can only land on plattforms(they look all the same) or on the landing field.", string.Empty, 2, 11, 0, 0, 100));
        maps.Add(new Level("meteor run", 4, "Leaving the borders will kill you instantly.", string.Empty, 7, 11, 0, 0, 100));
        maps.Add(new Level("chainsaw", 4, "If not enough humans are collected because you \n dropped them, better kill yourself to try again.", string.Empty, 6, 15, 0, 0, 200));
        maps.Add(new Level("the claw", 3, "The shield protects you for 1 second after strike,\n but never from leaving the screen borders.\n You can also use it to perform fast landings on plattforms or on the landing field.", string.Empty, 6, 30, 0, 0, 200));
        maps.Add(new Level("chubby hell", 1, "Every 10 humans you have collected you get a life.", "As the Levels become harder you will get more lives supplied by humans.", 3, 80, 0, 0, 200));

        maps.Add(new Level("gears", 1, "Don't give up on this one.", "If you play with keyboard, get a gamepad or become a hero.", 3, 80, 0, 0, 200));
        maps.Add(new Level("crazy spiders", 1, "Memorize the movements of the spiders and fly when you are save.", string.Empty, 6, 15, 0, 0, 200));
        maps.Add(new Level("hot sands", 4, "This one needs good timing", string.Empty, 12, 25, 0, 0, 200));
        maps.Add(new Level("mine work", 1, "Good timing, precise flying and fuel stress. \n You can shoot the cannon, if you have ammo.", string.Empty, 4, 25, 0, 0, 200));
        maps.Add(new Level("carnivores", 1, "Find your flight path and have a good timing! \n Nearly through all the stages!", string.Empty, 11, 11, 0, 0, 200));


        maps.Add(new Level("windy day", 4, "\n\nThis is the last stage. \n Now it takes all your skills as a pilot! \n Come on, it's the last stage! \n You can do it!", "Beware of the wind, \n it easily blows your spaceship into objects or humans. ", 7, 25, 1, 1, 200));
    }



    // Use this for initialization
    void Start()
    {
        // Finds the API component by tag; the scene needs an object tagged "NewgroundsAPI"
        // carrying it, or this line throws.
        m_API = GameObject.FindGameObjectWithTag("NewgroundsAPI").GetComponent<API>();

        // A missing session ("0") only produces a log line here. Medal unlocking in Update is gated
        // separately, on the same session id.
        if (m_API.GetSessionID == "0")
        {
            Debug.Log("User not logged in!");
        }
        else
        {
            Debug.Log("User logged in:" + m_API.GetSessionID);
        }

        // Starts the first game as soon as the API reference is set, since the landing code in
        // Update reads the session id from m_API.
        NewGame();
    }


    // Call before game start again
    void NewGame()
    {

        // A delay of 0 removes leftovers from a previous game before the first terrain is loaded.
        DeleteEnemies(0);
        DeleteHumans(0);
        DeleteLives(0);
        DeleteFuelCans(0);
        DeleteCannons(0);
        DeleteShields(0);
        DeleteAmmunitions(0);
        DeleteCoins(0);
        // Score, lives, level and both timers go back to their starting values; humansCollectedAll
        // is cleared here as well.
        score = 0;
        lives = 3;
        level = 1;
        timer = 0;
        levelTimer = 0;
        //Humans
        humansCollected = 0;
        humansCollectedAll = 0;
        // Level 1 is the first playable entry; the terrain is instantiated before the spawn lookup
        // below so the lookup can find the marker inside it.
        LoadTerrain(1);
        spaceShipSpawn = GameObject.FindGameObjectWithTag("spawn").transform;

        //Save Last Score & Time
        PlayerPrefs.SetInt("pScore", score);
        // Saving the zeroed score and time means a previous game's values are not left in
        // PlayerPrefs once a new game begins.
        PlayerPrefs.SetFloat("pTimer", timer);
    }

    // Level stuff
    void LoadTerrain(int id)
    {
        // A fresh terrain starts a fresh run, so the per-run score and human count are zeroed
        // before the prefab is created.
        levelscore = 0;
        humansCollected = 0;
        score += levelscore;
        playingStarted = false;

        print("loading map");
        // Instantiates the level prefab at this controller's own position; the tagged markers for
        // spawn, pickups and enemies come with it.
        Instantiate(maps[id].levelMaps, transform.position, Quaternion.identity);


        print("Find spaceship");

        // The level name, description and hint stay on screen until the player launches the ship.
        showLevelName = true;
        // Started by name so the coroutine can stop itself by name; the ship and pickups are
        // spawned 0.1 seconds later.
        StartCoroutine("WaitForActorLoading", 0.1f);
    }

    /// <summary>
    /// Keeps gameMode false for the delay so Update does not read ship or landing-field objects
    /// before LoadActors has created them.
    /// </summary>
    IEnumerator WaitForActorLoading(float secs)
    {
        gameMode = false;


        yield return new WaitForSeconds(secs);

        // LoadActors sets gameMode back to true once everything is spawned.
        LoadActors();
        StopCoroutine("WaitForActorLoading");
    }
    
    // Enemies, Collectibles and player LOADING
    public void LoadEnemies()
    {
        // One enemy per object tagged "enemyPos"; each marker names its own prefab through its
        // EnemyLoad component, so different markers can spawn different enemies.
        foreach (GameObject position in GameObject.FindGameObjectsWithTag("enemyPos"))
        {
            enemyLoad = position.GetComponent<EnemyLoad>();
            enemy = enemyLoad.enemy;
            Instantiate(enemy, position.transform.position, position.transform.rotation);
        }
    }

    /// <summary>
    /// Destroys every active object tagged "enemy" after the given delay in seconds; the other
    /// Delete methods below follow the same pattern with their own tags. A delay of 0 clears them
    /// at the end of the frame, a delay of 1 (used on death) leaves them visible for a second.
    /// </summary>
    public void DeleteEnemies(float delay)
    {
        GameObject[] enemyDestroy = GameObject.FindGameObjectsWithTag("enemy");

        foreach (GameObject destroyEnemies in enemyDestroy)
        {
            Destroy(destroyEnemies, delay);
        }
    }

    /// <summary>
    /// Spawns one human at each "humanPos" marker, keeping the marker's rotation; the other Load
    /// methods do the same with their own prefab and marker tag.
    /// </summary>
    public void LoadHumans()
    {
        foreach (GameObject position in GameObject.FindGameObjectsWithTag("humanPos"))
        {
            Instantiate(human, position.transform.position, position.transform.rotation);
        }
    }

    public void DeleteHumans(float delay)
    {
        GameObject[] humanDestroy = GameObject.FindGameObjectsWithTag("human");

        foreach (GameObject DestroyHumans in humanDestroy)
        {
            Destroy(DestroyHumans, delay);
        }
    }

    public void LoadLives()
    {
        foreach (GameObject position in GameObject.FindGameObjectsWithTag("lifePos"))
        {
            Instantiate(life, position.transform.position, position.transform.rotation);
        }
    }

    public void DeleteLives(float delay)
    {
        GameObject[] lifeDestroy = GameObject.FindGameObjectsWithTag("life");

        foreach (GameObject destroyLives in lifeDestroy)
        {
            Destroy(destroyLives, delay);
        }
    }

    public void LoadFuelCans()
    {
        foreach (GameObject position in GameObject.FindGameObjectsWithTag("fuelPos"))
        {
            Instantiate(fuelCan, position.transform.position, position.transform.rotation);
        }
    }

    public void DeleteFuelCans(float delay)
    {
        GameObject[] fuelCanDestroy = GameObject.FindGameObjectsWithTag("fuelCan");

        foreach (GameObject destroyFuelCans in fuelCanDestroy)
        {
            Destroy(destroyFuelCans, delay);
        }
    }

    public void LoadCannons()
    {
        foreach (GameObject position in GameObject.FindGameObjectsWithTag("cannonPos"))
        {
            Instantiate(cannon, position.transform.position, position.transform.rotation);
        }
    }

    public void DeleteCannons(float delay)
    {
        GameObject[] cannonDestroy = GameObject.FindGameObjectsWithTag("cannon");

        foreach (GameObject destroyCannons in cannonDestroy)
        {
            Destroy(destroyCannons, delay);
        }
    }

    public void LoadShields()
    {
        foreach (GameObject position in GameObject.FindGameObjectsWithTag("shieldPos"))
        {
            Instantiate(shield, position.transform.position, position.transform.rotation);
        }
    }

    public void DeleteShields(float delay)
    {
        GameObject[] shieldDestroy = GameObject.FindGameObjectsWithTag("shield");

        foreach (GameObject destroyShields in shieldDestroy)
        {
            Destroy(destroyShields, delay);
        }
    }

    public void LoadAmmunitions()
    {
        foreach (GameObject position in GameObject.FindGameObjectsWithTag("ammunitionPos"))
        {
            Instantiate(ammunition, position.transform.position, position.transform.rotation);
        }
    }

    public void DeleteAmmunitions(float delay)
    {
        GameObject[] ammunitionDestroy = GameObject.FindGameObjectsWithTag("ammunition");

        foreach (GameObject destroyammunitions in ammunitionDestroy)
        {
            Destroy(destroyammunitions, delay);
        }
    }

    public void LoadCoins()
    {
        foreach (GameObject position in GameObject.FindGameObjectsWithTag("coinPos"))
        {
            Instantiate(coin, position.transform.position, position.transform.rotation);
        }
    }

    public void DeleteCoins(float delay)
    {
        GameObject[] coinDestroy = GameObject.FindGameObjectsWithTag("coin");

        foreach (GameObject destroyCoins in coinDestroy)
        {
            Destroy(destroyCoins, delay);
        }
    }

    public void LoadActors()
    {
        // Re-read because the spawn marker belongs to the terrain instance, which changes with
        // every level.
        spaceShipSpawn = GameObject.FindGameObjectWithTag("spawn").transform;
        expHasPlayed = false;
        enoughHumansHasPlayed = false;
        // Sounds from a previous run are cut so a reload starts silent; the two once-per-run flags
        // above are reset for the same reason.
        audio_explosion.audio.Stop();
        audio_enoughHumans.audio.Stop();

        Instantiate(spaceShipObj, spaceShipSpawn.position, Quaternion.identity);
        // The new ship is looked up by tag rather than taken from Instantiate's return value;
        // FindGameObjectWithTag returns one matching object, so this relies on only one object
        // tagged "spaceShip" existing at this point.
        ship = GameObject.FindGameObjectWithTag("spaceShip").GetComponent<spaceShip>();
        ship.SetFuel();
        // Kinematic keeps the ship frozen at the spawn until the launch input in Update turns
        // physics back on.
        ship.rigidbody.isKinematic = true;

        spaceShipFlat = GameObject.Find("spaceShipFlat");
        spaceShipFlat.renderer.enabled = false;
        // Re-arms ShipAppear so the appear effect plays once for this run.
        j_appear = 0;


        LoadHumans();
        LoadLives();
        LoadFuelCans();
        LoadCannons();
        LoadShields();
        LoadAmmunitions();
        LoadEnemies();
        LoadCoins();
        // Pickups and enemies are spawned before gameMode turns on, so Update never runs against a
        // half-filled level.
        gameMode = true;
    }

    //Clock and Timer
    void Timer()
    {
        // timer is the whole-game clock shown by Clock, reset only by NewGame; levelTimer feeds
        // the time bonus and is reset by NewGame and LoadNextMap but not on death, so time spent
        // on failed runs of a level also lowers that level's bonus.
        if (timerActive)
        {
            timer += Time.deltaTime;
        }

        if (levelTimerActive)
        {
            levelTimer += Time.deltaTime;
        }
    }


    /// <summary>
    /// Splits timer into hours, minutes and seconds with two-digit padding. For example timer =
    /// 3725.4 gives hours floor(1.03) = 1, minutes floor(62.09 % 60) = 2, seconds floor(5.4) = 5,
    /// shown as "01 02 05".
    /// </summary>
    string Clock()
    {
        string hours = Mathf.Floor(timer / 3600).ToString("00");
        string minutes = Mathf.Floor(timer / 60 % 60).ToString("00");
        string seconds = Mathf.Floor(timer % 60).ToString("00");
        // holds the text we're generating
        string displayText = hours + " " + minutes + " " + seconds;

        return displayText;
    }

    // Update is called once per frame
    void Update()
    {
        // Clocks advance every frame, including outside gameMode, but only while their active
        // flags are set.
        Timer();

        // Leaving to the intro scene also starts posting the current score; the coroutine is
        // started on this behaviour.
        if (Input.GetKeyDown("joystick button 6") || Input.GetKeyDown(KeyCode.Escape))
        {

            Application.LoadLevel("Intro");
            //NG Score
            StartCoroutine(m_API.PostScore("Score", score));
        }

        //IN GAME conditions
        if (gameMode)
        {
            
            if (Input.GetKeyDown(KeyCode.Space) || Input.GetButtonDown("Fire1"))
            {
                // A non-empty platform name means the ship is resting on a platform; the same key
                // press also reaches the launch handler further down.
                if (ship.GetCurrentPlatform() != string.Empty)
                {
                
                    audio_whistle.audio.Play();
                }
            }
            
             
            
            // Enougt humans? Then open landingfield
            if (humansCollected >= maps[level].levelCollectHumans && !waiting && gameMode && !waitingGameOver)
            {
                // Reevaluated every frame: the field stays open only while enough humans are held
                // and no death or game-over wait is running; otherwise the else branch closes it
                // again.
                GameObject.FindGameObjectWithTag("landingParticles").particleSystem.enableEmission = true;
                GameObject.FindGameObjectWithTag("landingField").renderer.material.mainTexture = landingFieldOpenTex;

                // The once-per-run flag stops the sound from restarting every frame while the
                // field stays open.
                if (!enoughHumansHasPlayed && !audio_enoughHumans.isPlaying)
                {
                    audio_enoughHumans.Play();

                    enoughHumansHasPlayed = true;
                
                }

            }
            else
            {
                GameObject.FindGameObjectWithTag("landingParticles").particleSystem.enableEmission = false;
                GameObject.FindGameObjectWithTag("landingField").renderer.material.mainTexture = landingFieldClosedTex;
            }


            if (ship.GetTooFast() && !audio_tooFast.isPlaying)
            {
                audio_tooFast.Play();
            }



            // The alarm sounds only for fuel in (0, 10]; at exactly 0 or above 10 it is stopped.
            if (ship.GetFuel() > 0 && ship.GetFuel() <= 10)
            {
                if (!audio_fuelAlarm.isPlaying)
                {
                    audio_fuelAlarm.Play();
                }
            }
            else
            {
                audio_fuelAlarm.Stop();
            }


            if (Input.GetKeyDown(KeyCode.Space) || Input.GetButtonDown("Fire1"))
            {
                // Runs on every launch press while gameMode is on, not only the first;
                // ShipAppear's j_appear guard keeps the appear effect to once per run.
                if (lives > 0 && !waiting)
                {
                
                    // The terrain reference is kept for WaitForNewRun and WaitForGameOver; the
                    // "Take 001" clip is only played when the terrain has an Animation component.
                    thisMap = GameObject.FindGameObjectWithTag("terrain");
                    if (thisMap.animation != null)
                    {
                        thisMap.animation.Play("Take 001");
                    }

            
                    ship = GameObject.FindGameObjectWithTag("spaceShip").GetComponent<spaceShip>();
                    // Releases the ship from the kinematic hold set in LoadActors so physics
                    // starts acting on it.
                    ship.rigidbody.isKinematic = false;

                    StartCoroutine("ShipAppear", 0.1f);

                    spaceShipFlat = GameObject.Find("spaceShipFlat");
                    spaceShipFlat.renderer.enabled = true;

                    ship.collider.enabled = true;



                    showLevelName = false;
                    // Both clocks start only at launch, so time spent reading the level name does
                    // not count.
                    timerActive = true;
                    levelTimerActive = true;
                    playingStarted = true;
                }
          
          
            }


            //wind stuff
            windTimer += Time.deltaTime;
            // Wind is applied on every frame where windTimer is past windFrequ, and windTimer is
            // reset once it passes windFrequ + 0.1. With windFrequ = 3, frames in roughly the 3.0
            // to 3.1 second window of each cycle push the ship, including the frame that crosses
            // 3.1. Levels with zero wind still call SetWind, just with zero values.
            if (windTimer > windFrequ && gameMode)
            {
                ship.SetWind(maps[level].levelWindX, maps[level].levelWindY);
            }

            if (windTimer > windFrequ + 0.1)
            {
                windTimer = 0;
            }
    


            // shipDestroyed can stay true over several frames; expHasPlayed limits this branch to
            // once per run.
            if (ship.shipDestroyed() && !audio_explosion.audio.isPlaying && !expHasPlayed)
            {
                playingStarted = false;

                // Takes back every point earned in this run, so a retried level starts from the
                // score the player had on reaching it.
                score -= levelscore;
                Debug.Log("DESTROYED consequences");
                gameMode = false;
                
                
                levelscore = 0;
                timerActive = false;
                levelTimerActive = false;
                audio_explosion.audio.Play();
                expHasPlayed = true;

                lives--;
                // Leftover objects vanish one second later; LoadActors in WaitForNewRun then
                // spawns a fresh set.
                DeleteEnemies(1);
                DeleteHumans(1);
                DeleteLives(1);
                DeleteFuelCans(1);
                DeleteCannons(1);
                DeleteShields(1);
                DeleteAmmunitions(1);
                DeleteCoins(1);

                humansCollected = 0;

                // Runs even when this was the last life: the level is reloaded at 2 seconds and
                // then replaced by NewGame at 8 seconds, with the game-over screen shown from
                // about 2 to 8 seconds.
                StartCoroutine("WaitForNewRun", 2);

                if (lives == 0)
                {
                    //NG Score
                    StartCoroutine(m_API.PostScore("Score", score));

                    StartCoroutine("WaitForNewGame", 8);
                    StartCoroutine("DelayGameOver", 2);
                }
            }
            if (ship.shipHasLanded())
            {

                
                // Nothing below needs a guard against repeating, because LoadNextMap sets gameMode
                // to false before its first yield, while this StartCoroutine call runs, so this
                // block does not run again on later frames.
                timerActive = false;
                levelTimerActive = false;
                
                // The ship object is destroyed 0.5 seconds after landing, which makes ship compare
                // equal to null in OnGUI until the next ship exists.
                StartCoroutine("ShipDisappear", 0.5f);
                StartCoroutine("LoadNextMap", 3);
                // TimeBonus computes its bonus immediately from levelTimer; LoadNextMap only
                // resets levelTimer after its 3 second wait, so the order of these calls does not
                // change the bonus.
                StartCoroutine("TimeBonus", 2.0f);

                if (!audio_landed.audio.isPlaying)
                {
                    audio_landed.audio.Play();
                }

                // Medals are only sent with a real session; "0" is the logged-out value checked in
                // Start.
                if (m_API.GetSessionID != "0")
                {
                    if (level == 1)
                    {
                        // API.m_output is a static field cleared before each unlock request; the
                        // popup below is shown for 2 seconds.
                        API.m_output = string.Empty;
                        StartCoroutine(m_API.UnlockMedal("Level 1"));

                        StartCoroutine("ShowNGMedals", 2);

                    }

                    if (level == 5)
                    {
                        API.m_output = string.Empty;
                        StartCoroutine(m_API.UnlockMedal("Level 5"));

                        StartCoroutine("ShowNGMedals", 2);

                    }

                    if (level == 10)
                    {
                        API.m_output = string.Empty;
                        StartCoroutine(m_API.UnlockMedal("Level 10"));

                        StartCoroutine("ShowNGMedals", 2);

                    }

                    if (level == 15)
                    {
                        API.m_output = string.Empty;
                        StartCoroutine(m_API.UnlockMedal("Level 15"));

                        StartCoroutine("ShowNGMedals", 2);

                    }
                }
            }

        }
    }

    /// <summary>
    /// Turns on the medal popup drawn in OnGUI for secs seconds and plays the medal sound alongside
    /// it.
    /// </summary>
    IEnumerator ShowNGMedals(float secs)
    {
        show_NGMedals = true;

        if (!audio_medal.isPlaying)
        {
            audio_medal.Play();
        }
        yield return new WaitForSeconds(secs);
        audio_medal.Stop();
        
        show_NGMedals = false;
        StopCoroutine("ShowNGMedals");
      
    }

    //Stops time and count into a bonus. Starts still after some 2 Seconds
    IEnumerator TimeBonus(float secs)
    {
        // Bonus is twice the whole seconds left on the level's countdown, and never below zero.
        // For a countdown of 80 and levelTimer 30.7: (int)49.3 = 49, doubled to 98; at levelTimer
        // 90 it would be -20, clamped to 0. It is shown for secs seconds, then added to score but
        // not to levelscore.
        timeBonus = (int)(maps[level].levelTimeBonusCountDown - levelTimer);
        timeBonus = timeBonus * 2;
        if (timeBonus <= 0)
        {
            timeBonus = 0;
        }
        showTimeBonus = true;

        yield return new WaitForSeconds(secs);
        score += timeBonus;

        StartCoroutine("ScoreBlinking", 1);

        showTimeBonus = false;

        StopCoroutine("TimeBonus");
    }

    /// <summary>
    /// Makes OnGUI flash the score colour for secs seconds.
    /// </summary>
    IEnumerator ScoreBlinking(float secs)
    {
        scoreBlinking = true;
            
        yield return new WaitForSeconds(secs);

        scoreBlinking = false;

        StopCoroutine("ScoreBlinking");
    }

    /// <summary>
    /// Spawns the appear effect at the ship once per run. After secs, the effect instance is
    /// removed half a second later; the name lookup only matches if the effect prefab is named
    /// "shipAppearSeq", since Unity names instances "&lt;prefab name&gt;(Clone)".
    /// </summary>
    IEnumerator ShipAppear(float secs)
    {
        Transform shipTransform = GameObject.FindGameObjectWithTag("spaceShip").transform;

        //ship appear animation
        if (j_appear < 1)
        {
            // j_appear is reset only in LoadActors, so repeated launch presses in the same run do
            // not stack effects.
            Instantiate(ShipAppearSequ, shipTransform.position, shipTransform.rotation);
            j_appear++;
        }

        //delete shipAnim object
        yield return new WaitForSeconds(secs);
        
        Destroy(GameObject.Find("shipAppearSeq(Clone)"), 0.5f);

        StopCoroutine("ShipAppear");
    }

    /// <summary>
    /// Plays the vanish effect at the landed ship, then after secs destroys the ship and, half a
    /// second later, the effect.
    /// </summary>
    IEnumerator ShipDisappear(float secs)
    {


        Transform shipTransform = GameObject.FindGameObjectWithTag("spaceShip").transform;

        //ship disappear animation
        if (k < 1)
        {
            Instantiate(ShipDisappearSequ, shipTransform.position, shipTransform.rotation);
            k++;
        }


        yield return new WaitForSeconds(secs);

        //delete shipAnim object
        Destroy(GameObject.FindGameObjectWithTag("spaceShip"));
        // Matched by the instance name Unity gives a clone of a prefab named "shipDisappearSeq".
        Destroy(GameObject.Find("shipDisappearSeq(Clone)"), 0.5f);
        // Reset so the effect can play again on the next landing.
        k = 0;
    }
   
    /// <summary>
    /// Clears the level and waits secs seconds before loading the next terrain, or after the last
    /// level saves the score and time and switches to the outro scene.
    /// </summary>
    IEnumerator LoadNextMap(float secs)
    {
        // Runs synchronously inside StartCoroutine, before the first yield, which is what stops
        // Update from handling the landing again on the next frame.
        gameMode = false;
    
        DeleteEnemies(0);
        DeleteHumans(0);
        DeleteLives(0);
        DeleteFuelCans(0);
        DeleteCannons(0);
        DeleteShields(0);
        DeleteAmmunitions(0);
        DeleteCoins(0);

        
        yield return new WaitForSeconds(secs);
        
        // The new level's bonus clock starts from zero.
        levelTimer = 0;
        ship.shipSetLanded(false);
        // Level only advances while below LoadCount's limit LevelCount; at the last level the
        // score and total time go to PlayerPrefs and the outro scene is loaded.
        if (level < LevelCount)
        {
            level++;
        }
        else
        {
            PlayerPrefs.SetInt("pScore", score);
            PlayerPrefs.SetFloat("pTimer", timer);
            Application.LoadLevel("outro");
        }

        // The old terrain and any remaining ship are removed before LoadTerrain instantiates the
        // next one.
        Destroy(GameObject.FindGameObjectWithTag("terrain"));
        Destroy(GameObject.FindGameObjectWithTag("spaceShip"));

        LoadTerrain(level);
        StopCoroutine("LoadNextMap");

    }


    /// <summary>
    /// Advances the fuel alarm frame after secs seconds, wrapping back to frame 0. OnGUI starts it
    /// on every GUI pass while fuel is low, and StopCoroutine by name also stops the other pending
    /// copies started by name, so the frame moves on roughly once per delay rather than once per
    /// started copy.
    /// </summary>
    IEnumerator FuelAlarmTimerDelay(float secs)
    {
        yield return new WaitForSeconds(secs);
        fuelAlarmTimer++;

        if (fuelAlarmTimer > fuelAlarmSeq.Length - 1)
        {
            fuelAlarmTimer = 0;
        }
        StopCoroutine("FuelAlarmTimerDelay");
    }

    /// <summary>
    /// Runs one or more times per frame. All positions are fractions of the screen size, and font
    /// sizes are set from Screen.width with integer division (for example 1920 / 30 = 64), so the
    /// layout scales with resolution. The styles belong to the shared skin, so these sizes persist
    /// on it.
    /// </summary>
    void OnGUI()
    {
        //Define GUI skin property
        GUI.skin = skin;




        // Fractions of screen width and height for each widget's top-left corner: x 0.9 puts the
        // clock at 90% of the width, y 0 places the score, level, lives, humans, needed and ammo
        // items along the top edge.
        float x_clock = 0.90f;
        float y_clock = 0.945f;

        float x_tacho = 0f;
        float y_tacho = 0.9f;

        float x_fuel = 0.05f;
        float y_fuel = 0.9f;

        float x_fuelAlarm = 0.065f;
        float y_fuelAlarm = 0.86f;

        float x_score = 0f;
        float y_score = 0f;

        float x_level = 0.8f;
        float y_level = 0f;

        float x_lives = 0.3f;
        float y_lives = 0f;

        float x_humans = 0.4f;
        float y_humans = 0f;

        float x_needed = 0.5f;
        float y_needed = 0f;

        float x_ammo = 0.6f;
        float y_ammo = 0f;


        //clock
        GUIStyle styleClock = GUI.skin.GetStyle("clock");
        styleClock.fontSize = Screen.width / 41;
        GUI.DrawTexture(new Rect(Screen.width * x_clock, Screen.height * y_clock, Screen.width / 10, Screen.height / 19), clockPanelTex);
        GUI.Label(new Rect(Screen.width * 0.7f, Screen.height * 0.716f, Screen.width * 0.5f, Screen.height / 2), Clock(), skin.GetStyle("clock"));

        //score
        GUIStyle styleScore = GUI.skin.GetStyle("interface");
        styleScore.fontSize = Screen.width / 30;

        GUIStyle styleScoreRed = GUI.skin.GetStyle("interfaceRed");
        styleScoreRed.fontSize = Screen.width / 30;
        GUIStyle styleScoreGreen = GUI.skin.GetStyle("interfaceGreen");
        styleScoreGreen.fontSize = Screen.width / 30;

        GUIStyle styleScore2 = GUI.skin.GetStyle("score");
        styleScore2.fontSize = Screen.width / 30;

        // The blink colour set just below takes effect on the next draw, since this label is drawn
        // first.
        GUI.Label(new Rect(x_score * Screen.width, y_score * Screen.height, Screen.width / 16, Screen.height / 9), "Score: " + score.ToString(), skin.GetStyle("score"));
        if (scoreBlinking)
        {
            // The red channel follows sin(40 t), so it cycles about 6.4 times a second while the
            // other channels stay fixed.
            styleScore2.normal.textColor = new Color(Mathf.Sin(Time.time * 40), 0.2f, 0.3f, 1f);
        }
        else
        {
            styleScore2.normal.textColor = Color.white;
        }

        //levelCount
        GUI.Label(new Rect(x_level * Screen.width, y_level * Screen.height, Screen.width / 16, Screen.height / 9), "Level: " + level.ToString(), skin.GetStyle("interface"));

        //Lives
        GUI.Label(new Rect(x_lives * Screen.width, y_lives * Screen.height, Screen.width / 16, Screen.height / 9), lives.ToString(), skin.GetStyle("interface"));
        // Each icon is drawn one thirtieth of the screen width to the left of its number.
        GUI.DrawTexture(new Rect(x_lives * Screen.width - Screen.width / 30, y_lives * Screen.height, Screen.width / 32, Screen.height / 18), livesIconTex);

        //Humans
        if (!enoughHumansHasPlayed)
        {
            // The counter turns green once the open-field sound has played in this run, which
            // happens when the required number of humans is reached.
            GUI.Label(new Rect(x_humans * Screen.width, y_humans * Screen.height, Screen.width / 16, Screen.height / 9), humansCollected.ToString(), skin.GetStyle("interfaceRed"));
        }
        if (enoughHumansHasPlayed)
        {
            GUI.Label(new Rect(x_humans * Screen.width, y_humans * Screen.height, Screen.width / 16, Screen.height / 9), humansCollected.ToString(), skin.GetStyle("interfaceGreen"));
        }
        GUI.DrawTexture(new Rect(x_humans * Screen.width - Screen.width / 30, y_humans * Screen.height, Screen.width / 32, Screen.height / 18), humansCollIconTex);

        //Humans needed to open landingfield
        GUI.Label(new Rect(x_needed * Screen.width, y_needed * Screen.height, Screen.width / 16, Screen.height / 9), maps[level].levelCollectHumans.ToString(), skin.GetStyle("interface"));
        // Shows the number of humans the current level needs to open the landing field.
        GUI.DrawTexture(new Rect(x_needed * Screen.width - Screen.width / 30, y_needed * Screen.height, Screen.width / 32, Screen.height / 18), humansNeededIconTex);

        // Ammo
        if (ship != null)
        {
            // ship is null before the first ship exists and after a landed ship is destroyed,
            // which is why ammo falls back to "0".
            GUI.Label(new Rect(x_ammo * Screen.width, y_ammo * Screen.height, Screen.width / 16, Screen.height / 9), ship.GetAmmo().ToString(), skin.GetStyle("interface"));
            GUI.DrawTexture(new Rect(x_ammo * Screen.width - Screen.width / 30, y_ammo * Screen.height, Screen.width / 32, Screen.height / 18), ammoIconTex);
        }
        else
        {
            GUI.DrawTexture(new Rect(x_ammo * Screen.width - Screen.width / 30, y_ammo * Screen.height, Screen.width / 32, Screen.height / 18), ammoIconTex);
            GUI.Label(new Rect(x_ammo * Screen.width, y_ammo * Screen.height, Screen.width / 16, Screen.height / 9), "0", skin.GetStyle("interface"));
        }

        //Speed
        Matrix4x4 matrixBackup = GUI.matrix;

        // The dial background is drawn unrotated; the pointer is rotated about its own top-left
        // corner.
        GUI.DrawTexture(new Rect(x_tacho * Screen.width, y_tacho * Screen.height, Screen.width / 16, Screen.height / 10), tachoTex);
        if (ship != null)
        {
            // Pointer angle is 60 degrees per unit of ship speed, offset by -230: speed 0 gives
            // -230 degrees, speed 2 gives -110.
            GUIUtility.RotateAroundPivot(60 * ship.shipSpeed() - 230, new Vector2(Screen.width * (0.03f), Screen.height * (0.95f)));
            GUI.DrawTexture(new Rect(Screen.width * 0.03f, Screen.height * 0.95f, Screen.width / 48, Screen.height / 30), tachoPointerTex);
        }
        // Restores the unrotated GUI matrix so the rotation does not carry over to later widgets.
        GUI.matrix = matrixBackup;

        // The alarm base texture is drawn whether or not a ship exists; with a ship it is drawn
        // again below while fuel is above 0.
        GUI.DrawTexture(new Rect(x_fuelAlarm * Screen.width, y_fuelAlarm * Screen.height, Screen.width / 30f, Screen.height / 20f), fuelAlarmTex);


        //FuelAlarm
        if (ship != null)
        {
            if (ship.GetFuel() > 0)
            {
                GUI.DrawTexture(new Rect(x_fuelAlarm * Screen.width, y_fuelAlarm * Screen.height, Screen.width / 30, Screen.height / 20), fuelAlarmTex);
            }
            if (ship.GetFuel() <= 10)
            {
                // Fuel at or below 10, including 0, shows the animated frame, though Update stops
                // the alarm sound at exactly 0.
                GUI.DrawTexture(new Rect(x_fuelAlarm * Screen.width, y_fuelAlarm * Screen.height, Screen.width / 30, Screen.height / 20), fuelAlarmSeq[fuelAlarmTimer]);
                StartCoroutine("FuelAlarmTimerDelay", 0.05f);
            }
        }

        //Fuel
        GUI.DrawTexture(new Rect(x_fuel * Screen.width, y_fuel * Screen.height, Screen.width / 16, Screen.height / 10), fuelTex);
        if (ship != null)
        {
            // One degree per unit of fuel, offset by -138: fuel 100 puts the pointer at -38
            // degrees, fuel 0 at -138.
            GUIUtility.RotateAroundPivot(1f * ship.GetFuel() - 138, new Vector2(Screen.width * (0.08f), Screen.height * (0.96f)));
            GUI.DrawTexture(new Rect(Screen.width * 0.08f, Screen.height * 0.96f, Screen.width / 40, Screen.height / 38), tachoPointerTex);
        }
        // Undoes the fuel pointer's rotation before the text overlays are drawn.
        GUI.matrix = matrixBackup;



        //HintText
        GUIStyle styleIntro = GUI.skin.GetStyle("interfaceBig");
        styleIntro.fontSize = Screen.width / 10;
        GUIStyle styleDescription = GUI.skin.GetStyle("description");
        styleDescription.fontSize = Screen.width / 60;

        GUIStyle styleHint = GUI.skin.GetStyle("hint");
        styleHint.fontSize = Screen.width / 50;
        GUIStyle styleTimeBonus = GUI.skin.GetStyle("timeBonus");
        styleTimeBonus.fontSize = Screen.width / 30;

        if (showLevelName)
        {
            // Name, description and hint of the current level, shown from terrain load until
            // launch and again after each death.
            GUI.Label(new Rect(Screen.width * 0.22f, Screen.height * 0.5f, Screen.width / 2, Screen.height / 10), maps[level].levelName, skin.GetStyle("interfaceBig"));
            GUI.Label(new Rect(Screen.width * 0.22f, Screen.height * 0.6f, Screen.width / 2, Screen.height / 10), maps[level].levelDesc, skin.GetStyle("description"));
            GUI.Label(new Rect(Screen.width * 0.22f, Screen.height * 0.88f, Screen.width / 2, Screen.height / 10), maps[level].levelHint, skin.GetStyle("hint"));
        }

        if (waitingGameOver)
        {
            // Full-screen game-over image with the final score, drawn for the six seconds
            // WaitForGameOver keeps its flag on.
            GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), gameOverTex);
            GUI.Label(new Rect(Screen.width / 4, Screen.height * 0.6f, Screen.width / 2, Screen.height / 2), "Your Score: " + score.ToString(), skin.GetStyle("interfaceBig"));
        }

        //Timebonus text
        if (showTimeBonus)
        {

            GUI.Label(new Rect(0, Screen.height * 0.1f, Screen.width / 2, Screen.height / 2), "Timebonus: +" + timeBonus.ToString(), skin.GetStyle("timeBonus"));
            // Uses the same sin(40 t) red-channel blink as the score.
            styleTimeBonus.normal.textColor = new Color(Mathf.Sin(Time.time * 40), 0.2f, 0.3f, 1f);
        }


        if (show_NGMedals)
        {
            // Only one medal can match the current level; show_NGMedals is only set by landings on
            // levels 1, 5, 10 and 15.
            if (level == 1)
            {
                GUI.Label(new Rect(Screen.width * 0.8f, Screen.height * 0.1f, Screen.width / 5, Screen.height / 5), Level_1_Medal_Tex);
            }

            if (level == 5)
            {
                GUI.Label(new Rect(Screen.width * 0.8f, Screen.height * 0.1f, Screen.width / 5, Screen.height / 5), Level_5_Medal_Tex);
            }

            if (level == 10)
            {
                GUI.Label(new Rect(Screen.width * 0.8f, Screen.height * 0.1f, Screen.width / 5, Screen.height / 5), Level_10_Medal_Tex);
            }

            if (level == 15)
            {
                GUI.Label(new Rect(Screen.width * 0.8f, Screen.height * 0.1f, Screen.width / 5, Screen.height / 5), Level_15_Medal_Tex);
            }
        }
        
    }



    /// <summary>
    /// After secs seconds removes the current terrain and ship, silences the game-over music and
    /// starts a new game from level 1.
    /// </summary>
    IEnumerator WaitForNewGame(float secs)
    {
        yield return new WaitForSeconds(secs);
        Destroy(GameObject.FindGameObjectWithTag("terrain"));
        Destroy(GameObject.FindGameObjectWithTag("spaceShip"));
        audio_gameOver.Stop();
        NewGame();
        StopCoroutine("WaitForNewGame");
    }

    /// <summary>
    /// Holds the waiting flag for secs seconds after a destruction, then restarts the terrain
    /// animation and respawns the ship and pickups on the same level.
    /// </summary>
    IEnumerator WaitForNewRun(float secs)
    {
        waiting = true;

        yield return new WaitForSeconds(secs);
        waiting = false;

        
        // Rewinding and sampling puts the animated terrain back to its first frame before it plays
        // again; thisMap is the terrain captured at launch.
        if (thisMap.animation != null)
        {
            thisMap.animation.Rewind();
            thisMap.animation.Play();
            thisMap.animation.Sample();
            thisMap.animation.Stop();
            thisMap.animation.Play();
        }


        // The same terrain is kept; only the ship, pickups and enemies are spawned again.
        LoadActors();

        showLevelName = true;
        StopCoroutine("WaitForNewRun");
    }

    /// <summary>
    /// Waits secs seconds so the explosion finishes before the six second game-over screen starts.
    /// </summary>
    IEnumerator DelayGameOver(float secs)
    {
        yield return new WaitForSeconds(secs);
        StartCoroutine("WaitForGameOver", 6);
        StopCoroutine("DelayGameOver");
    }


    /// <summary>
    /// Stops the terrain's own audio, plays the game-over sound and shows the game-over overlay for
    /// secs seconds.
    /// </summary>
    IEnumerator WaitForGameOver(float secs)
    {
        thisMap.audio.Stop();
        audio_gameOver.Play();
        waitingGameOver = true;

        yield return new WaitForSeconds(secs);
        waitingGameOver = false;

        StopCoroutine("WaitForGameOver");
    }

    #region Getter/Setter


    /// <summary>
    /// Adds a life and 5 points; the points go through SetLevelScore, so they are removed again if
    /// the ship is destroyed in this run, while the life is kept.
    /// </summary>
    public void AddLives()
    {
        lives++;

        audio_addLives.audio.Play();
        SetLevelScore(5);
    }

    public int ReturnLevel()
    {
        return level;
    }

    /// <summary>
    /// False during terrain loading, after a destruction and after a landing, as well as in the gap
    /// before LoadActors runs.
    /// </summary>
    public bool InGameMode() //True means ingame, false score needs to be written
    {
        return gameMode;
    }
   
    /// <summary>
    /// True during the two second wait between a destruction and the reload of the run.
    /// </summary>
    public bool WaitingForNewRun() 
    {
        return waiting;
    }
    /// <summary>
    /// Points are added to both totals so that the destruction branch in Update can take back
    /// exactly what this run earned; amount can be any int, negative included.
    /// </summary>
    public void SetLevelScore(int amount)
    {
        levelscore += amount;
        score += amount;
    }

    /// <summary>
    /// Tells whether the player has launched in the current run.
    /// </summary>
    public bool GetPlayingStarted()
    {
        return playingStarted;
    }

    #endregion
}
