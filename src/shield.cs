/*
 * Shield pickup. When the spaceShip-tagged object touches its trigger, it calls SetShield(true),
 * passes 5 to SetLevelScore, then hides itself and is destroyed four seconds later; disabling the
 * collider stops repeat pickups during that delay.
 */
using UnityEngine;

public class shield : MonoBehaviour
{
    // Use this for initialization
    spaceShip ship;
    LunarLander lunarLander;

    // Use this for initialization
    void Start()
    {
        ship = GameObject.FindGameObjectWithTag("spaceShip").GetComponent<spaceShip>();
        lunarLander = GameObject.FindGameObjectWithTag("LunarLander").GetComponent<LunarLander>();
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "spaceShip")
        {
            ship.SetShield(true);
            //Level score
            lunarLander.SetLevelScore(5);
            collider.enabled = false;
            renderer.enabled = false;
            Destroy(gameObject, 4f);
        }
    }
}
