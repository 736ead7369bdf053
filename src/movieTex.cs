/*
 * Applies a looping movie texture to this object's material. On start it stops and then replays
 * both the movie and its audio source.
 */
using UnityEngine;

public class movieTex : MonoBehaviour 
{
    public MovieTexture movTexture;

	// Use this for initialization
	void Start () 
    {
        movTexture.Stop();
        audio.Stop();
        renderer.material.mainTexture = movTexture;
        movTexture.loop = true;
        movTexture.Play();
        audio.Play();
	}
}
