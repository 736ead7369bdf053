/*
 * Shows a full-screen cover image four seconds after the scene starts, and meanwhile logs any of
 * up to four joysticks whose stick moves past a dead zone.
 */
using System.Collections;
using UnityEngine;

public class introVideo : MonoBehaviour
{

    public float secsLevelLoad;

    public Texture2D introCoverTex;
    bool showIntroCover;

    // Use this for initialization
    void Start()
    {
        // Passes the literal 4, not the secsLevelLoad field.
        StartCoroutine("WaitForIntroVideo", 4);
    }

    IEnumerator WaitForIntroVideo(float secsLevelLoad)
    {
        yield return new WaitForSeconds(secsLevelLoad);

        showIntroCover = true;

        StopCoroutine("WaitForIntroVideo");
    }

    IEnumerator WaitForIntroCover(float secsLevelLoad)
    {
        yield return new WaitForSeconds(secsLevelLoad);

        Application.LoadLevel("lunarLander");

        StopCoroutine("WaitForIntroCover");
    }

    void Update()
    {
        // Polls axes Joy0X/Joy0Y through Joy3X/Joy3Y, which must exist in the input settings; 0.2
        // is the dead zone in either direction.
        for (int i = 0; i < 4; i++)
        {
            if (Mathf.Abs(Input.GetAxis("Joy" + i + "X")) > 0.2f || Mathf.Abs(Input.GetAxis("Joy" + i + "Y")) > 0.2f)
            {
                Debug.Log(Input.GetJoystickNames()[i] + " is moved");
            }
        }
    }

    void OnGUI()
    {
        if (showIntroCover)
        {

            GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), introCoverTex);

        }

    }
}
