/*
 * An enemy whose graphics and every listed collider are switched off when a projectile or the
 * ship's shield enters its trigger; the object itself stays in the scene. While LunarLander is
 * neither in game mode nor waiting for a new run, Update switches them all back on each frame. A
 * hit enemy is therefore restored once the game leaves those two states.
 */
using UnityEngine;

public class enemy : MonoBehaviour {

    private LunarLander lunarLander;
    public GameObject enemyGraphics;
    public GameObject[] enemyColliders;

	// Use this for initialization
	void Start () 
    {
        lunarLander = GameObject.FindGameObjectWithTag("LunarLander").GetComponent<LunarLander>();

        for(int i = 0; i<enemyColliders.Length; i++)
        {
            enemyColliders[i].collider.enabled = true;
        }

        enemyGraphics.renderer.enabled = true;
	}
	
	// Update is called once per frame
	void Update () 
    {
        // The restore repeats every frame in this state, the same work that Start does once on
        // spawn.
        if (!lunarLander.InGameMode() && !lunarLander.WaitingForNewRun())
        {
            for (int i = 0; i < enemyColliders.Length; i++)
            {
                enemyColliders[i].collider.enabled = true;
            }

            enemyGraphics.renderer.enabled = true;
        }
	}

    void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.tag == "projectile")
        {
            enemyGraphics.renderer.enabled = false;
            for (int i = 0; i < enemyColliders.Length; i++)
            {
                enemyColliders[i].collider.enabled = false;
            }
        }

        // A shield contact has the same effect as a projectile hit.
        if (other.gameObject.tag == "shieldSpaceShip")
        {
            enemyGraphics.renderer.enabled = false;
            for (int i = 0; i < enemyColliders.Length; i++)
            {
                enemyColliders[i].collider.enabled = false;
            }
        }
    }
}
