/*
 * Extra-life pickup. When the spaceShip-tagged object enters its trigger, it calls AddLives on
 * LunarLander, hides itself, and shows a label with lifeScoreAmount that flickers and rises until
 * the object is destroyed one second later.
 */
using UnityEngine;

public class life : MonoBehaviour {
    //Variables
    spaceShip ship;
    LunarLander lunarLander;
    public GameObject guiTextScore;
    bool collected;
    private Vector3 temp;
    private int lifeScoreAmount = 5;


    // Use this for initialization
    void Start() {
        ship = GameObject.FindGameObjectWithTag("spaceShip").GetComponent<spaceShip>();
        lunarLander = GameObject.FindGameObjectWithTag("LunarLander").GetComponent<LunarLander>();
        guiTextScore.guiText.enabled = false;
        guiTextScore.transform.position = Camera.main.WorldToViewportPoint(transform.position);
        guiTextScore.guiText.text = lifeScoreAmount.ToString();
        temp = guiTextScore.transform.position;
    }
    // Update is called once per frame
    void Update() {
        if (collected) {
            guiTextScore.guiText.enabled = true;
            // The label flickers through the sine-driven red channel and climbs a tenth of the
            // screen height per second.
            guiTextScore.guiText.color = new Color(Mathf.Sin(Time.time * 40), 0.2f, 0.3f, 1);
            temp = guiTextScore.guiText.transform.position;
            temp.y += Time.deltaTime / 10;
            guiTextScore.transform.position = temp;
        }
    }
    void OnTriggerEnter(Collider other) {
        if (other.gameObject.tag == "spaceShip") {
            lunarLander.AddLives();
            collider.enabled = false;
            renderer.enabled = false;
            collected = true;

            // The label is placed at the pickup's viewport position before it starts rising.
            guiTextScore.transform.position = Camera.main.WorldToViewportPoint(transform.position);

            Destroy(gameObject, 1f);
        }
    }
}
