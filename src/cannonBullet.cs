/*
 * A cannon bullet that keeps its collider off for its first 0.4 seconds. After that, any collision
 * or trigger contact destroys it and spawns an explosion where it was.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class cannonBullet : MonoBehaviour {

    public GameObject explosion;

    void Start()
    {
        // The collider stays off at first, so the bullet cannot collide while it still overlaps
        // its spawn point.
        collider.enabled = false;
        StartCoroutine("WaitForCollider", 0.4f);
    }

    private IEnumerator WaitForCollider(float secs)
    {
        yield return new WaitForSeconds(secs);
        collider.enabled = true;
    }

    void OnCollisionEnter(Collision other)
    {
        Destroy(this.gameObject);
        Instantiate(explosion, transform.position, transform.rotation);
    }

    void OnTriggerEnter(Collider other)
    {
        Destroy(this.gameObject);
        Instantiate(explosion, transform.position, transform.rotation);
    }
}
