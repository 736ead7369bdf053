/*
 * A stranded person walks to the ship when Space or Fire1 is pressed, but only while standing on
 * the platform the ship has landed on. Touching the landed ship rescues them: shared counters on
 * LunarLander rise, 30 points go to SetLevelScore, and every tenth rescue adds a life. Touching
 * the ship while it is on no platform makes them fall instead. Three name-sorted texture arrays
 * animate the idle, walking and falling states.
 */
using UnityEngine;
using System;

public class human : MonoBehaviour {

    public GameObject humanPlane;
    public Transform target;
    public float speed = 200;
    Vector2 velocity;
    public AudioSource audio_humanFalling;
    private bool follow;
    private bool allowedToFollow;
    private spaceShip ship;
    public Texture2D[] humanTexWalking;
    public Texture2D[] humanTexFalling;
    public Texture2D[] humanTexIdle;
    /// <summary>
    /// Frame counters for the three animations, advanced once per Update rather than by elapsed
    /// time.
    /// </summary>
    int timerWalking; int timerFalling; int timerIdle;
    bool humanSpaceShipCollision;
    LunarLander lunarLander;

    void Start()
    {
        ship = GameObject.FindGameObjectWithTag("spaceShip").GetComponent<spaceShip>();
        lunarLander = GameObject.FindGameObjectWithTag("LunarLander").GetComponent<LunarLander>();
        humanPlane.renderer.material.mainTexture = humanTexWalking[0];
        humanPlane.renderer.material.mainTextureScale = new Vector2(1, 1);
        humanPlane.renderer.material.mainTextureOffset = new Vector2(0, 0);
    }

    void OnEnable()
    {
        // Sorting by texture name puts the frames in playback order, whatever order they were
        // assigned in.
        Array.Sort(humanTexIdle, TexNameSort);
        Array.Sort(humanTexFalling, TexNameSort);
        Array.Sort(humanTexWalking, TexNameSort);
    }

    public int TexNameSort(Texture a, Texture b)
    {
        return a.name.CompareTo(b.name);
    }

    void Update() {
        if (!humanSpaceShipCollision && !follow) {
            timerIdle++;
            // With four textures the counter shows indices 1, 2 and 3, then on reaching 4 it
            // resets to 0 and leaves the texture unchanged for that frame.
            if (timerIdle < humanTexIdle.Length) {
                humanPlane.renderer.material.mainTexture = humanTexIdle[timerIdle];
            }
            if (timerIdle == humanTexIdle.Length) {
                timerIdle = 0;
            }
        }

        if (humanSpaceShipCollision) {
            timerFalling++;
            if (timerFalling < humanTexFalling.Length) {
                humanPlane.renderer.material.mainTexture = humanTexFalling[timerFalling];
            }
            if (timerFalling == humanTexFalling.Length) {
                timerFalling = 0;
            }
        }

        // Every human reads the key, so one press targets all of them, but the next check cancels
        // following for any human not on the ship's platform.
        if (Input.GetKeyDown(KeyCode.Space) || Input.GetButtonDown("Fire1")) {
            follow = true;
            target = GameObject.FindGameObjectWithTag("spaceShip").transform;
        }
        if (!allowedToFollow) {
            follow = false;
        }

        if (follow && allowedToFollow) {
            timerWalking++;
            if (timerWalking < humanTexWalking.Length) {
                humanPlane.renderer.material.mainTexture = humanTexWalking[timerWalking];
            }
            if (timerWalking == humanTexWalking.Length) {
                timerWalking = 0;
            }

            // MoveTowards never overshoots the target; at speed 200 and 60 frames per second each
            // step is about 3.3 units.
            float step = speed * Time.deltaTime;
            transform.position = Vector3.MoveTowards(transform.position, target.position, step);

            if (target.position.x < transform.position.x) {
                // A scale of -1 with an offset of 1 mirrors the texture to face left; equal x
                // positions keep the last facing.
                humanPlane.renderer.material.mainTextureScale = new Vector2(-1, 1);
                humanPlane.renderer.material.mainTextureOffset = new Vector2(1, 0);
            }
            if (target.position.x > transform.position.x) {
                humanPlane.renderer.material.mainTextureScale = new Vector2(1, 1);
                humanPlane.renderer.material.mainTextureOffset = new Vector2(0, 0);
            }
        }
    }

    void OnCollisionEnter(Collision other) {
        if (other.gameObject.tag == "spaceShip" && ship.GetCurrentPlatform() != string.Empty) {
            LunarLander.humansCollected++;
            LunarLander.humansCollectedAll++;
            LunarLander.humansCollectedForLife++;

            lunarLander.SetLevelScore(30);

            // The counter resets once it reaches 10, so a life is added on every tenth rescue.
            if (LunarLander.humansCollectedForLife > 9) {
                lunarLander.AddLives();
                LunarLander.humansCollectedForLife = 0;
            }
            collider.enabled = false;
            renderer.enabled = false;
            Destroy(gameObject, 0.5f);
        }

        //Collison with lander
        if (other.gameObject.tag == "spaceShip" && ship.GetCurrentPlatform() == string.Empty) {
            // In flight the human falls: the collider is disabled, z is set to 2, and the object
            // lives ten more seconds.
            humanSpaceShipCollision = true;
            collider.enabled = false;
            Vector3 temppos = transform.position;
            temppos.z = 2;
            transform.position = temppos;
            if (!audio_humanFalling.audio.isPlaying) {
                audio_humanFalling.audio.Play();
            }
            Destroy(gameObject, 10f);
        }
    }
    void OnTriggerStay(Collider other) {
        if (other.gameObject.tag == "platform") {
            // Any platform trigger other than the ship's current platform clears permission to
            // follow.
            if (other.gameObject.name == ship.GetCurrentPlatform()) {
                allowedToFollow = true;
            } else {
                allowedToFollow = false;
            }
        }
    }
}
