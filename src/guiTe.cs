using UnityEngine;

/// <summary>
/// Keeps a GUIText over this object each frame by converting its world position to viewport
/// coordinates.
/// </summary>
public class guiTe : MonoBehaviour {
    public GameObject guiT;
    // Use this for initialization
    void Start() {	

	}
	
	// Update is called once per frame
	void Update () {

        guiT.guiText.transform.position = Camera.main.WorldToViewportPoint(transform.position);
    }
}
