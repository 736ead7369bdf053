/*
 * Coin pickup. When an object tagged spaceShip enters its trigger, the coin passes its score to
 * the LunarLander component, plays a sound, spawns a brief particle burst and hides itself. Update
 * then makes the score label flicker and rise until the coin is destroyed one second later. Start
 * needs objects tagged spaceShip and LunarLander in the scene.
 */
using System.Collections;
using UnityEngine;

public class coin : MonoBehaviour {
    //Variables
    spaceShip ship;
    LunarLander lunarLander;
    public GameObject partic_1;
    public AudioSource audio_coin;
    private int coinScoreAmount = 40;
    private bool stopPartic_1;
    private GameObject partic_1Inst;
    public GameObject guiTextScore;
    bool collected;
    private Vector3 temp;

    // Use this for initialization
    void Start() {
        ship = GameObject.FindGameObjectWithTag("spaceShip").GetComponent<spaceShip>();
        lunarLander = GameObject.FindGameObjectWithTag("LunarLander").GetComponent<LunarLander>();
        guiTextScore.guiText.enabled = false;
        // GUIText uses viewport coordinates, so the coin's world position is converted here, and
        // again in OnTriggerEnter at collection time.
        guiTextScore.transform.position = Camera.main.WorldToViewportPoint(transform.position);
        guiTextScore.guiText.text = coinScoreAmount.ToString();
        temp = guiTextScore.transform.position;
    }

    IEnumerator DelayPartic_1(float secs) {
        yield return new WaitForSeconds(secs);
        partic_1Inst.particleEmitter.emit = false;
    }

    // Update is called once per frame
    void Update() {
        if (collected) {
            guiTextScore.guiText.enabled = true;
            // The sine of forty times the time makes the red channel flicker, and adding
            // deltaTime/10 raises the label by a tenth of the screen height per second.
            guiTextScore.guiText.color = new Color(Mathf.Sin(Time.time * 40), 0.2f, 0.3f, 1);
            temp = guiTextScore.guiText.transform.position;
            temp.y += Time.deltaTime / 10;
            guiTextScore.transform.position = temp;
        }
    }
    void OnTriggerEnter(Collider other) {
        if (other.gameObject.tag == "spaceShip") {
            collected = true;
            guiTextScore.transform.position = Camera.main.WorldToViewportPoint(transform.position);
            collider.enabled = false;
            renderer.enabled = false;
            audio_coin.Play();
            stopPartic_1 = false;
            //Level score
            lunarLander.SetLevelScore(coinScoreAmount);
            //partic_1            
            partic_1Inst = Instantiate(partic_1, transform.position, transform.rotation) as GameObject;
            // Emission stops after 0.1 seconds, so the particles come out as one short burst.
            StartCoroutine("DelayPartic_1", 0.1f);
            Destroy(gameObject, 1f);
        }
    }
}
