/*
 * A flip-book animation that sets this object's material texture from shipDisappear at the current
 * frame index. Update starts a FrameControl coroutine each frame, which advances the index about
 * 0.012 seconds later. The index is reset to 0 once it equals the array length.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class spaceShipDisappear : MonoBehaviour
{
    public Texture2D[] shipDisappear;

    private int frames = 0;
    
	// Use this for initialization
	void Start () 
    {
        frames = 0;
	}
	
	// Update is called once per frame
	void Update () 
    {
        StartCoroutine("FrameControl", 0.012f);
        
        if(frames < shipDisappear.Length)
        {
            renderer.material.mainTexture = shipDisappear[frames];
        }

        if (frames == shipDisappear.Length)
        {
            frames = 0;
        }
	}

    private IEnumerator FrameControl(float secs)
    {
        yield return new WaitForSeconds(secs);
        frames++;
        StopCoroutine("FrameControl");
    }
}
