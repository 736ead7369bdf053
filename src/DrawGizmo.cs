/*
 * Draws a named editor icon at this object's position in the Scene view.
 */
using UnityEngine;


class DrawGizmo : MonoBehaviour
{

    public string gizmoName;

    void OnDrawGizmos()
    {
        Gizmos.DrawIcon(transform.position, gizmoName);
    }
}
