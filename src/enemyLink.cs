/*
 * Spawns one enemy at this transform when game mode starts, and destroys it one second after game
 * mode ends. The counter i works as a latch: only the frame where it is 0 spawns. It keeps
 * climbing during the run and is reset to 0 when the enemy is removed.
 */
using System;
using UnityEngine;

public class enemyLink : MonoBehaviour {

    public GameObject enemy;
    private LunarLander lunarLander;
    private int i = 0;
    private UnityEngine.Object enemyInst;

    void Start()
    {
        lunarLander = GameObject.FindGameObjectWithTag("LunarLander").GetComponent<LunarLander>();
    }

    void Update()
    {
        if(lunarLander.InGameMode())
        {
            if(i < 1)
            {
                enemyInst = Instantiate(enemy, transform.position, transform.rotation);
            }
            i++;
        }

        if(!lunarLander.InGameMode() && i > 1)
        {
            Destroy(enemyInst, 1f);
            i = 0;
        }
    }
}
