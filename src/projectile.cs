/*
 * A ship projectile that starts with its collider off; spaceShip's WaitForProjectileCollider
 * enables it 0.1 seconds after launch. On any collision or trigger it spawns an explosion and a
 * sound object, then removes itself 0.1 seconds later.
 */
using UnityEngine;

public class projectile : MonoBehaviour {

    public GameObject explosion;
    public GameObject audio_explosionBullet;
	
	// Use this for initialization
	void Start () 
    {
        collider.enabled = false;
	}

    void OnCollisionEnter(Collision other)
    {

        Instantiate(explosion, transform.position, transform.rotation);
        Instantiate(audio_explosionBullet, transform.position, transform.rotation);
        Destroy(this.gameObject, 0.1f);
        
    }

    void OnTriggerEnter(Collider other)
    {

        Instantiate(explosion, transform.position, transform.rotation);
        Destroy(this.gameObject, 0.1f);
        Instantiate(audio_explosionBullet, transform.position, transform.rotation);
    }
} 
