/*
 * Fuel pickup that works like the coin. When the spaceShip-tagged object touches its trigger, it
 * adds quantity to the ship's fuel, passes 5 to SetLevelScore, plays a sound and hides itself,
 * while Update floats the score label upward until destruction one second later.
 */
using UnityEngine;

public class fuelCan : MonoBehaviour
{
    // Use this for initialization
    spaceShip ship;
    LunarLander lunarLander;
    public int quantity;
    public AudioSource audio_fuelCollect;
    public GameObject guiTextScore;
    bool collected;
    private Vector3 temp;
    private int fuelScoreAmount = 5;

    // Use this for initialization
    void Start()
    {
        ship = GameObject.FindGameObjectWithTag("spaceShip").GetComponent<spaceShip>();
        lunarLander = GameObject.FindGameObjectWithTag("LunarLander").GetComponent<LunarLander>();
        guiTextScore.guiText.enabled = false;
        guiTextScore.transform.position = Camera.main.WorldToViewportPoint(transform.position);
        guiTextScore.guiText.text = fuelScoreAmount.ToString();
        temp = guiTextScore.transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        if (collected) {
            guiTextScore.guiText.enabled = true;
            guiTextScore.guiText.color = new Color(Mathf.Sin(Time.time * 40), 0.2f, 0.3f, 1);
            temp = guiTextScore.guiText.transform.position;
            temp.y += Time.deltaTime / 10;
            guiTextScore.transform.position = temp;
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "spaceShip")
        {
            collected = true;
            guiTextScore.transform.position = Camera.main.WorldToViewportPoint(transform.position);
            ship.AddFuel(quantity);
            //Level score
            lunarLander.SetLevelScore(fuelScoreAmount);
            // Disabling the collider blocks a second pickup and hiding the renderer makes the can
            // vanish, while the one-second destruction delay lets the sound play and the label
            // rise.
            collider.enabled = false;
            renderer.enabled = false;
            audio_fuelCollect.Play();
            Destroy(gameObject, 1f);
        }
    }
}
