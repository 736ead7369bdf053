using UnityEngine;

/// <summary>
/// Empty component; it only gives the landing field object a script type.
/// </summary>
public class humanLandingField : MonoBehaviour 
{
	
	// Use this for initialization
	void Start () 
    {
	
	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}
}
