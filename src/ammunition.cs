/*
 * An ammo pickup. When an object tagged spaceShip enters its trigger, it hides its own collider
 * and renderer and gives the ship one round. It also adds its score amount through
 * LunarLander.SetLevelScore, plays a sound and is destroyed one second later. A score label is
 * placed in viewport space over the pickup. Once collected is set, Update shows the label, flashes
 * its red channel and lets it drift upward.
 */
using UnityEngine;

public class ammunition : MonoBehaviour {

    private spaceShip ship;
    private LunarLander lunarLander;
    public GameObject guiTextScore;
    private int ammoScoreAmount = 4;
    private bool collected;

    private Vector3 temp;
    public AudioSource audio_ammunitionCollect;

    void Start()
    {
        ship = GameObject.FindGameObjectWithTag("spaceShip").GetComponent<spaceShip>();
        lunarLander = GameObject.FindGameObjectWithTag("LunarLander").GetComponent<LunarLander>();

        // The label stays hidden until pickup, and its text is the score amount, 4.
        guiTextScore.guiText.enabled = false;
        guiTextScore.transform.position = Camera.main.WorldToViewportPoint(transform.position);
        guiTextScore.guiText.text = ammoScoreAmount.ToString();
        temp = guiTextScore.transform.position;
    }
	
	// Update is called once per frame
	void Update () 
    {		
        if(collected)
        {
            guiTextScore.guiText.enabled = true;
            guiTextScore.guiText.color = new Color(Mathf.Sin(Time.time * 40), 0.2f, 0.3f, 1f);

            temp = guiTextScore.guiText.transform.position;
            // The label rises by deltaTime/10 viewport units per frame. That is 0.1 of the screen
            // height per second, whatever the frame rate.
            temp.y += Time.deltaTime / 10;

            guiTextScore.transform.position = temp;
        }
	}

    void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.tag == "spaceShip")
        {
            collider.enabled = false;
            renderer.enabled = false;
            collected = true;
            guiTextScore.transform.position = Camera.main.WorldToViewportPoint(transform.position);

            ship.AddAmmo(1);
            lunarLander.SetLevelScore(ammoScoreAmount);
            audio_ammunitionCollect.audio.Play();
            Destroy(this.gameObject, 1f);
        }
    }
}
