/*
 * A turret that works only while LunarLander reports game mode. In game mode it looks up the ship
 * by tag once and turns toward it at a limited rate. It fires a rigidbody bullet each time its
 * timer passes shootInterval. Its front and back animations play during the last half second
 * before each shot. Leaving game mode clears the cached target. A trigger hit from a projectile
 * replaces the turret with an explosion.
 */
using UnityEngine;

public class cannon : MonoBehaviour {

    public Rigidbody cannonBullet;
    public float speedBullet = 2f;
    public float shootInterval;
    private Transform target;
    private bool follow;
    private bool targetFound;
    public float speed;
    private LunarLander lunarLander;
    private spaceShip ship;
	private float timer;
    public GameObject explosion;
    public GameObject cannonFrontGO;
    public GameObject cannonBackGO;

	// Use this for initialization
	void Start () 
    {
        follow = false;
        lunarLander = GameObject.FindGameObjectWithTag("LunarLander").GetComponent<LunarLander>();
	}
	
	// Update is called once per frame
	void Update () 
    {
        if(lunarLander.InGameMode())
        {
            follow = true;
            if(!targetFound)
            {
                target = GameObject.FindGameObjectWithTag("spaceShip").transform;
                targetFound = true;
            }
        }
        else
        {
            follow = false;
            // Clearing this makes the ship be searched for by tag again when game mode resumes.
            targetFound = false;
        }

        if(follow)
            if(target)
            {
                Follow();

                timer += Time.deltaTime;
                if (timer > shootInterval)
                {
                    Shoot();
                }
                // With shootInterval 3, the animations run from timer 2.5 until Shoot resets the
                // timer to 0, and are stopped for the rest of the cycle.
                if (timer >= (shootInterval - 0.5))
                {
                    if (!cannonFrontGO.animation.isPlaying) { cannonFrontGO.animation.Play(); }
                    if (!cannonBackGO.animation.isPlaying) { cannonBackGO.animation.Play(); }
                }
                if (timer < (shootInterval - 0.5))
                {
                    cannonFrontGO.animation.Stop();
                    cannonBackGO.animation.Stop();
                }
			}

	}

    void Follow()
    {
        Vector3 toTarget = target.position - transform.position;
        toTarget.z = 0;    //safety

        float step = speed * Time.deltaTime;
        // The turn is limited to speed radians per second. A magnitude delta of 0 keeps the length
        // of forward, so LookRotation gets a unit vector.
        Vector3 newDir = Vector3.RotateTowards(transform.forward, toTarget, step, 0);
        Debug.DrawRay(transform.position, newDir, Color.red);
        transform.rotation = Quaternion.LookRotation(newDir);
    }

    void Shoot()
    {
        Rigidbody bulletInstance = Instantiate(cannonBullet, transform.position, transform.rotation) as Rigidbody;

        // The bullet moves along the cannon's local forward axis at speedBullet units per second.
        bulletInstance.velocity = transform.TransformDirection(new Vector3(0f, 0f, speedBullet));
        timer = 0;
    }

    void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.tag == "projectile")
        {
            Instantiate(explosion, transform.position, transform.rotation);
            Destroy(this.gameObject);
        }
    }
}
