/*
 * Declares an enemy prefab field and spawn-tracking state, but has no methods.
 */
using System;
using UnityEngine;

public class EnemyLoad : MonoBehaviour 
{
    public GameObject enemy;
    private LunarLander lunarLander;
    private int i = 0;
    private UnityEngine.Object enemyInst;
	
}
