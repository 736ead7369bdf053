/*
 * A shield that destroys any object tagged destroy or cannon that it physically collides with.
 */
using UnityEngine;

public class shieldSpaceShip : MonoBehaviour
{

    void OnCollisionEnter(Collision other)
    {
        if (other.gameObject.tag == "destroy" || other.gameObject.tag == "cannon")
        {
            Destroy(other.gameObject);
        }
    }
}
