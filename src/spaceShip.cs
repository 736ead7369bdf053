/*
 * Player lander. It reads keyboard and joystick input to push the rigidbody, burn fuel, animate
 * thruster flames and fire projectiles. Collisions and triggers are turned into landing, pickup
 * sounds, shield loss or destruction. LunarLander, found by tag in Awake, supplies the level fuel
 * and human quota and gates all movement through GetPlayingStarted. Other code reads state back
 * through getters such as shipHasLanded, shipDestroyed and GetTooFast. The shielded flag, set only
 * through SetShield, decides whether the shield object shows and whether hazards kill the ship.
 * Hits clear it after a short coroutine delay.
 */
using System;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class spaceShip : MonoBehaviour 
{
    /// <summary>
    /// Accumulates thrust time for the vertical fuel charge. It is shared by up and down thrust and
    /// reset after each charge.
    /// </summary>
    private float timer;
    /// <summary>
    /// Accumulates sideways thrust time; each full second costs 0.1 fuel.
    /// </summary>
    private float timerHorizontal;
    private float timerWind;
    /// <summary>
    /// Set by LandedDelay three seconds after a valid landing contact, or from outside through
    /// shipSetLanded. While it is true, vertical and horizontal thrust are ignored.
    /// </summary>
    private bool landed;
    private bool destroyed;
    private LunarLander lunarAccess;
    /// <summary>
    /// Above this speed, an unshielded non-pickup contact destroys the ship. At or below it, a
    /// landingField contact can count as a landing.
    /// </summary>
    private float fatalSpeed = 1.8f;
    /// <summary>
    /// Thrust scale. The force per frame is deltaTime × axis × power, for example 0.016 × 1 × 20 ≈
    /// 0.32.
    /// </summary>
    public int power = 20;
    /// <summary>
    /// Zero until SetFuel loads the level amount. At zero or below, thrust stops and the delayed
    /// destruction in DestroyDelayFuel starts.
    /// </summary>
    private float fuel;
    private int ammo;
    public AudioSource audio_thrust;
    public AudioSource audio_touch;
    public AudioSource audio_humanCollect;
    public AudioSource audio_humanCollision;
    public AudioSource audio_shieldDamaged;
    public AudioSource audio_shoot;
    public AudioSource audio_voice_tooFast;
    public Transform projectile;
    public GameObject explosion;

    public GameObject fireBottom;
    public GameObject fireLeft;
    public GameObject fireRight;
    public Texture2D[] fireTex;

    /// <summary>
    /// Index into fireTex for the bottom flame. It advances once per frame of upward thrust.
    /// </summary>
    private int timerFireBottom = 0;
    private int timerFireLeft = 0;
    private int timerFireRight = 0;

    /// <summary>
    /// Name of the platform-tagged object the ship is touching, or empty in flight. Horizontal
    /// thrust works only while it is empty.
    /// </summary>
    private string currentPlatform;
    /// <summary>
    /// The ConstantForce on this object, whose force SetWind overwrites.
    /// </summary>
    private ConstantForce wind;

    /// <summary>
    /// Set only when an unshielded trigger contact above fatalSpeed destroys the ship.
    /// </summary>
    private bool tooFast;
    private bool shielded;
    public GameObject shieldSpaceShip;
    /// <summary>
    /// True for 0.3 seconds after each joystick shot, so stick fire is limited to about three shots
    /// a second. Arrow keys do not check it.
    /// </summary>
    private bool shootTimeOut;
    

    /// <summary>
    /// Awake runs before every Start, so these references and flame states are ready first. Gravity
    /// is a global setting, so -1 on y applies to every rigidbody in the scene.
    /// </summary>
    void Awake()
    {
        lunarAccess = GameObject.FindGameObjectWithTag("LunarLander").GetComponent<LunarLander>();
        wind = gameObject.GetComponent<ConstantForce>();
        Physics.gravity = new Vector3(0f, -1f, 0f);
        currentPlatform = string.Empty;

        fireBottom.renderer.enabled = false;
        fireLeft.renderer.enabled = false;
        fireRight.renderer.enabled = false;
    }

    void Start()
    {
        tooFast = false;
        collider.enabled = false;
        
    }

    public bool GetTooFast()
    {
        return tooFast;
    }

    public float GetFuel()
    {
        return fuel;
    }

    /// <summary>
    /// Overwrites any leftover fuel with the current level's amount from LunarLander's map table,
    /// and returns it.
    /// </summary>
    public float SetFuel()
    {
        fuel = lunarAccess.maps[lunarAccess.ReturnLevel()].levelFuel;
        return fuel;
    }

    public void AddFuel(float amount)
    {
        fuel += amount;
    }

    public void AddAmmo(int amount)
    {
        ammo += amount;
    }

    public int GetAmmo()
    {
        return ammo;
    }

    

    /// <summary>
    /// Enables a projectile's collider after secs, so it does not collide at the ship's position
    /// the moment it is spawned.
    /// </summary>
    private IEnumerator WaitForProjectileCollider(float secs, GameObject shotProj)
    {
        yield return new WaitForSeconds(secs);
        shotProj.collider.enabled = true;
        StopCoroutine("WaitForProjectileCollider");
    }

    void ShootUp()
    {
        // Instantiating a Transform prefab returns a Transform, so the cast reaches the new
        // object's GameObject.
        GameObject shotProj = ((Transform)Instantiate( projectile, transform.position, transform.rotation)).gameObject;
        // A single Force-mode push of 500 applied once, so the launch speed depends on the
        // projectile's mass and the physics step.
        shotProj.rigidbody.AddForce(0f,500f,0f);
        audio_shoot.Play();
        ammo--;
        StartCoroutine(WaitForProjectileCollider(0.1f, shotProj));
        
    }

    void ShootDown()
    {
        GameObject shotProj = ((Transform)Instantiate(projectile, transform.position, transform.rotation)).gameObject;
        shotProj.rigidbody.AddForce(0f,-500f,0f);
        audio_shoot.Play();
        ammo--;
        StartCoroutine(WaitForProjectileCollider(0.1f, shotProj));
    }
    void ShootLeft()
    {
        GameObject shotProj = ((Transform)Instantiate(projectile, transform.position, transform.rotation)).gameObject;
        shotProj.rigidbody.AddForce(500f, 0f, 0f);
        audio_shoot.Play();
        ammo--;
        StartCoroutine(WaitForProjectileCollider(0.1f, shotProj));
    }

    void ShootRight()
    {
        GameObject shotProj = ((Transform)Instantiate(projectile, transform.position, transform.rotation)).gameObject;
        // Right and left are mirrored on x: ShootRight pushes toward negative x and ShootLeft
        // toward positive x. This matches the negated sideways thrust in Update.
        shotProj.rigidbody.AddForce(-500f,0f,0f);
        audio_shoot.Play();
        ammo--;
        StartCoroutine(WaitForProjectileCollider(0.1f, shotProj));
    }

    /// <summary>
    /// Holds shootTimeOut true for secs and then clears it. The joystick branches start it by name,
    /// with the delay passed as the argument.
    /// </summary>
    private IEnumerator WaitShootTimeOut(float secs)
    {
        shootTimeOut = true;
        yield return new WaitForSeconds(secs);
        shootTimeOut = false;
        StopCoroutine("WaitShootTimeOut");
    }
    
	void LateUpdate ()
    {
        #region shooting controls
        
        
        // StartCoroutine runs WaitShootTimeOut up to its first yield at once. shootTimeOut is
        // therefore already true for the later stick branches in this same frame, and a diagonal
        // stick fires only one shot.
        if ((Input.GetAxis("RJoyUD")>=0.9f) && ammo > 0 && !shootTimeOut)
        {
            ShootUp();
            StartCoroutine("WaitShootTimeOut", 0.3f);
        }

        if ((Input.GetAxis("RJoyUD")<-0.9f) && ammo > 0 && !shootTimeOut)
        {
            ShootDown();
            StartCoroutine("WaitShootTimeOut", 0.3f);
        }

        if ((Input.GetAxis("RJoyLR")>0.9f) && ammo > 0 && !shootTimeOut)
        {
            ShootRight();
            StartCoroutine("WaitShootTimeOut", 0.3f);
        }

        if ((Input.GetAxis("RJoyLR")<-0.9f) && ammo > 0 && !shootTimeOut)
        {
            ShootLeft();
            StartCoroutine("WaitShootTimeOut", 0.3f);
        }


        // Arrow keys fire once per press through GetKeyDown and skip the cooldown, so a key and a
        // stick shot can both fire in one frame while ammo lasts.
        if(Input.GetKeyDown(KeyCode.UpArrow) && ammo > 0)
        {
            ShootUp();
        }

        if(Input.GetKeyDown(KeyCode.DownArrow) && ammo > 0)
        {
            ShootDown();
        }

        if(Input.GetKeyDown(KeyCode.RightArrow) && ammo > 0)
        {
            ShootRight();
        }

        if(Input.GetKeyDown(KeyCode.LeftArrow) && ammo > 0)
        {
            ShootLeft();
        }


        #endregion
    }

    /// <summary>
    /// After secs, marks the ship destroyed, leaves an explosion and removes the ship. Update stops
    /// it by name whenever fuel is above zero again.
    /// </summary>
    private IEnumerator DestroyDelayFuel(float secs)
    {
        yield return new WaitForSeconds(secs);
        destroyed = true;
        Instantiate(explosion, transform.position, transform.rotation);
        Destroy(this.gameObject);
        StopCoroutine("DestroyDelay");
    }

    void Update()    //thrusters, fuel consumption etc
    {
        #region shield
        // The shield object follows the shielded flag every frame: renderer, collider and sound
        // are on while the flag is set, and off otherwise.
        if(shielded)
        {
            shieldSpaceShip.renderer.enabled = true;
            shieldSpaceShip.collider.enabled = true;

            if (!shieldSpaceShip.audio.isPlaying)
            {
                shieldSpaceShip.audio.Play();
            }
        }
        else
        {
            shieldSpaceShip.renderer.enabled = false;
            shieldSpaceShip.collider.enabled = false;

            if(shieldSpaceShip.audio.isPlaying)
            {
                shieldSpaceShip.audio.Stop();
            }
        }
        #endregion

        // Nothing below runs until LunarLander reports that play has started: no fuel countdown,
        // thrust, sound or border check.
        if(lunarAccess.GetPlayingStarted())
        {
            // An empty tank starts the 8-second countdown to destruction. Refuelling above zero
            // stops countdowns of that name before they finish.
            if (fuel <= 0)
            {   
                    StartCoroutine("DestroyDelayFuel", 8);
                    audio_thrust.audio.Stop();
            }
            if (fuel > 0)
            {
                StopCoroutine("DestroyDelayFuel");
            }

            #region thruster fire texture
            // Each flame is hidden whenever its axis is not pushed its way; the thrust blocks
            // below turn it back on in the same frame.
            if (Input.GetAxis("Vertical") < 0.1)
            {
                fireBottom.renderer.enabled = false;
            }
            
            if (Input.GetAxis("Horizontal") < 0.1)
            {
                fireRight.renderer.enabled = false;
            }

            if (Input.GetAxis("Horizontal") > -0.1)
            {
                fireLeft.renderer.enabled = false;
            }
            
            #endregion

            #region vertical thrust
            if (Input.GetAxis("Vertical") > 0.1 && !landed)
            {
                if (fuel > 0)
                {
                    #region thruster fire bottom texture
                    // With 4 textures the index shows 1, 2 and 3. On the next frame it reaches 4,
                    // resets to 0 and leaves texture 3 in place, so index 0 is skipped.
                    timerFireBottom += 1;
                    if (timerFireBottom < fireTex.Length)
                    {
                        fireBottom.renderer.material.mainTexture = fireTex[timerFireBottom];
                    }
                    if (timerFireBottom == fireTex.Length)
                    {
                        timerFireBottom = 0;
                    }
                    fireBottom.renderer.enabled = true;
                    #endregion

                    // The push scales with how far the stick is pushed. It is blocked once landed
                    // is set, not during the three-second LandedDelay.
                    rigidbody.AddForce(0, Time.deltaTime * Input.GetAxis("Vertical") * power, 0);

                    timer += Time.deltaTime;
                    // Fuel is charged when more than 0.1 seconds have built up, at a tenth of the
                    // axis value. Holding full up for one second therefore costs roughly 1.0 fuel.
                    if (timer > 0.1)
                    {
                        fuel -= Mathf.Abs((Input.GetAxis("Vertical") / 10));
                        timer = 0;
                    }
                    if(fuel <= 0)
                    {
                        fireBottom.renderer.enabled = false;
                        fireLeft.renderer.enabled = false;
                        fireRight.renderer.enabled = false;
                    }
                }
            }
            else
            {
                fireBottom.renderer.enabled = false;
                fireLeft.renderer.enabled = false;
                fireRight.renderer.enabled = false; 
            }

            // This runs after the else above has hidden the side flames, so down thrust turns them
            // on again in the same frame. The flames are angled downward, and fuel is charged at
            // the same rate and with the same timer as up thrust.
            if(Input.GetAxis("Vertical") < -0.1 && !landed && fuel > 0)
            {
                #region thruster fire side texture
                
                fireLeft.renderer.enabled = true;
                fireLeft.transform.localEulerAngles = new Vector3(0, 0, 120);
                fireLeft.transform.localPosition = new Vector3(0.74f, 0.22f, 0);

                fireRight.renderer.enabled = true;
                fireRight.transform.localEulerAngles = new Vector3(0, 0, -120);
                fireRight.transform.localPosition = new Vector3(-0.74f, 0.22f, 0);
                #endregion

                timer += Time.deltaTime;
                rigidbody.AddForce(0, Time.deltaTime * Input.GetAxis("Vertical") * power, 0);

                if (timer > 0.1)
                {
                    fuel -= Mathf.Abs((Input.GetAxis("Vertical") / 10));
                    timer = 0;
                }
                if (fuel <= 0)
                {
                    fireLeft.renderer.enabled = false;
                    fireRight.renderer.enabled = false; 
                }
            }
            #endregion

            #region horizontal thrust
            // Sideways thrust needs no platform contact and some fuel. The force is negated, so a
            // positive Horizontal axis pushes toward negative x.
            if((Input.GetAxis("Horizontal")>0.1 || Input.GetAxis("Horizontal")<-0.1) && !landed )
            {
                if (GetCurrentPlatform() == string.Empty && fuel > 0)
                {

                    #region thruster left side texture
                    if (Input.GetAxis("Horizontal") > 0.1)
                    {
                        fireLeft.renderer.enabled = true;
                    }
                    
                    // Both side flames are repositioned horizontally here even if hidden,
                    // replacing the downward angles set by down thrust.
                    fireLeft.transform.localEulerAngles = new Vector3(0, 0, 90);
                    fireLeft.transform.localPosition = new Vector3(0.8f, 0, 0.1f);

                    // Inside this block, Horizontal below 0.1 can only mean below -0.1, so this
                    // shows the right flame for left input.
                    if (Input.GetAxis("Horizontal") < 0.1)
                    {
                        fireRight.renderer.enabled = true;
                    }
                   
                    fireRight.transform.localEulerAngles = new Vector3(0, 0, -90);
                    fireRight.transform.localPosition = new Vector3(-0.8f, 0, 0.1f);
                    #endregion

                    rigidbody.AddForce(-Time.deltaTime * Input.GetAxis("Horizontal") * power, 0, 0);
                    timerHorizontal += Time.deltaTime;

                    // Sideways thrust costs a flat 0.1 fuel per full second, whatever the stick
                    // amount.
                    if (timerHorizontal > 1)
                    {
                        fuel -= 0.1f;
                        timerHorizontal = 0;
                    }

                }
            }
            #endregion

            #region thruster sound
            // The thrust sound plays whenever any axis is past ±0.1 with fuel left, even when
            // landed or platform contact blocks the force.
            if ((Input.GetAxis("Horizontal") > 0.1 || Input.GetAxis("Horizontal") < -0.1 || Input.GetAxis("Vertical") > 0.1 || Input.GetAxis("Vertical") < -0.1) && fuel>0)
            {
                if (!audio_thrust.audio.isPlaying)
                {
                    audio_thrust.audio.Play();
                }
            }
            else { audio_thrust.audio.Stop(); }
            #endregion

            #region screen border control
            // The ship is destroyed as soon as its screen position leaves the camera view on any
            // side.
            Vector3 screenPos = Camera.main.WorldToScreenPoint(transform.position);
            
            if (screenPos.x > Screen.width) 
            {
                Debug.Log("Destroy");
                Instantiate(explosion, transform.position, transform.rotation);
                destroyed = true;
                Destroy(this.gameObject);
            }
            if (screenPos.x < 0)
            {
                Debug.Log("Destroy");
                Instantiate(explosion, transform.position, transform.rotation);
                destroyed = true;
                Destroy(this.gameObject);
            }

            if (screenPos.y > Screen.height)
            {
                Debug.Log("Destroy");
                Instantiate(explosion, transform.position, transform.rotation);
                destroyed = true;
                Destroy(this.gameObject);
            }
            if (screenPos.y < 0)
            {
                Debug.Log("Destroy");
                Instantiate(explosion, transform.position, transform.rotation);
                destroyed = true;
                Destroy(this.gameObject);
            }
            #endregion
        }
    }

    /// <summary>
    /// Turns the shield red and swaps its hum for the damage sound. After secs it clears shielded
    /// and restores the white colour. Until then the shield stays up, so the hit that started this
    /// does not kill.
    /// </summary>
    private IEnumerator WaitForShieldRemove(float secs)
    {
        shieldSpaceShip.renderer.material.color = Color.red;
        shieldSpaceShip.audio.Stop();
        if (!audio_shieldDamaged.audio.isPlaying) { audio_shieldDamaged.audio.Play(); }
        yield return new WaitForSeconds(secs);
        shielded = false;
        shieldSpaceShip.renderer.material.color = Color.white;
        audio_shieldDamaged.audio.Stop();
        StopCoroutine("WaitForShieldRemove");
    }

    #region collisions

    /// <summary>
    /// The removal starts before the shielded check, but shielded only becomes false after the
    /// yield. A shielded ship therefore survives this destroy contact and loses the shield one
    /// second later.
    /// </summary>
    void OnCollisionEnter(Collision collision)  //collide with rigid body
    {
        if (collision.gameObject.tag == "destroy")
        {
            StartCoroutine("WaitForShieldRemove", 1f);  //remove shield after shot fired
        }
        
        // Unshielded, a destroy-tagged object always kills; any other contact kills only above
        // fatalSpeed.
        if (!shielded)
        {
            if (collision.gameObject.tag == "destroy" )
            {
                Instantiate(explosion, transform.position, transform.rotation);
                destroyed = true;
                Destroy(this.gameObject);
            }

            // Pickup tags are excluded so collecting items at speed does not destroy the ship, and
            // "destroy" objects, which have destroyed it above.
            if (rigidbody.velocity.magnitude > fatalSpeed && collision.gameObject.tag != "destroy" && collision.gameObject.tag != "life" && collision.gameObject.tag != "shield" && collision.gameObject.tag != "fuelCan" && collision.gameObject.tag != "ammunition" && collision.gameObject.tag != "coin")
            {
                Instantiate(explosion, transform.position, transform.rotation);
                destroyed = true;
                Destroy(this.gameObject);
            }
        }

        // A landing counts only at or below fatalSpeed, on a landingField, once the static
        // humansCollected meets the level quota. landed is then set three seconds later by
        // LandedDelay.
        if (rigidbody.velocity.magnitude <= fatalSpeed && collision.gameObject.tag == "landingField" && LunarLander.humansCollected >= lunarAccess.maps[lunarAccess.ReturnLevel()].levelCollectHumans)
        {
            StartCoroutine("LandedDelay", 3);
            if(!audio_touch.audio.isPlaying && !landed)
            {
                audio_touch.audio.Play();
            }
        }

        // A human touched while the ship rests on a platform plays the collect sound; in flight,
        // the collision sound plays instead.
        if (collision.gameObject.tag == "human"  && GetCurrentPlatform() != string.Empty)
        {
            audio_humanCollect.audio.Play();
        }

        if (collision.gameObject.tag == "human" && GetCurrentPlatform() == string.Empty)
        {
            audio_humanCollision.audio.Play();
        }
    }

    /// <summary>
    /// The platform name is refreshed on every contact frame and cleared on exit, so
    /// GetCurrentPlatform is empty while airborne.
    /// </summary>
    void OnCollisionStay(Collision collision)
    {
        if(collision.gameObject.tag == "platform")
        {
            currentPlatform = collision.gameObject.name;
        }
    }

    void OnCollisionExit(Collision collision)
    {
        if(collision.gameObject.tag == "platform")
        {
            currentPlatform = string.Empty;
        }
    }

    private IEnumerator LandedDelay(float secs)
    {
        yield return new WaitForSeconds(secs);

        landed = true;

    }

    
    /// <summary>
    /// Destroy and enemy triggers start the faster 0.4-second shield removal before the shielded
    /// check, so a shielded ship survives this contact.
    /// </summary>
    void OnTriggerEnter(Collider other) //collide with trigger
    {
        if(other.gameObject.tag == "destroy")
        {
            StartCoroutine("WaitForShieldRemove", 0.4f);  //remove shield after shot fired

        }

        if (other.gameObject.tag == "enemy")
        {
            StartCoroutine("WaitForShieldRemove", 0.4f);
        }

        if (!shielded)
        {
            // This is the only path that sets tooFast, which lets GetTooFast tell a high-speed
            // trigger crash apart from other deaths.
            if (rigidbody.velocity.magnitude > fatalSpeed && other.gameObject.tag != "ammunition" && other.gameObject.tag != "life" && other.gameObject.tag != "shield" && other.gameObject.tag != "fuelCan" && other.gameObject.tag != "destroy" && other.gameObject.tag != "coin")
            {
                Instantiate(explosion, transform.position, transform.rotation);
                destroyed = true;
                tooFast = true;
                Destroy(this.gameObject);
            }

            if (other.gameObject.tag == "destroy")
            {
                Instantiate(explosion, transform.position, transform.rotation);
                destroyed = true;
                Destroy(this.gameObject);
            }
        }
    }

    #endregion

    public bool shipHasLanded()
    {
        return landed;
    }

    public void shipSetLanded(bool setlanded)
    {
        landed = setlanded;
    }


    public float shipSpeed()
    {
        return rigidbody.velocity.magnitude;
    }

    public bool shipDestroyed()
    {
        return destroyed;
    }

    public string GetCurrentPlatform()
    {
        return currentPlatform;
    }

    /// <summary>
    /// Picks a random wind between 0 and each setting with UnityEngine.Random.Range and writes it
    /// into the ConstantForce, leaving z unchanged. Exceptions are caught and logged, so a missing
    /// component does not propagate to the caller.
    /// </summary>
    public void SetWind(float windSettingX, float windSettingY)
    {
        try
        {
            if (gameObject != null)
            {
                float newWindXvalue = UnityEngine.Random.Range(0f, windSettingX);
                float newWindYvalue = UnityEngine.Random.Range(0f, windSettingY);
                
                Vector3 tempVector = wind.force;
                tempVector.x = newWindXvalue;
                tempVector.y = newWindYvalue;
                wind.force = tempVector;
            }
        }
        catch (Exception e)
        {
            Debug.Log(e.ToString());
        }
    }

    /// <summary>
    /// This is the only place shielded can become true; hits clear it through WaitForShieldRemove.
    /// </summary>
    public void SetShield(bool set)
    {
        shielded = set;
    }
   
}
