using UnityEngine;
using UnityEngine.UI;


public class Gate : MonoBehaviour //enemy gate obviously
{
    public int health; //HP of the gate
    private float timeSinceHit; //controls when the gate changes back to normal colour
    public float redTime;

    // Update is called once per frame
    void Update()
    {
        if (GameObject.Find("GameEndText").GetComponent<Text>().text == string.Empty)
        {
            if (health <= 0)
            {
                // Setting this text stops this Update too, so the gate keeps the red tint from
                // then on.
                GameObject.Find("GameEndText").GetComponent<Text>().text = "You Win!";
                GameObject.Find("GameEndText").GetComponent<Text>().color = Color.blue;
                GetComponent<SpriteRenderer>().color = Color.red;
            }

            // This starts from zero, so the gate first turns white once redTime seconds have
            // passed.
            timeSinceHit += Time.deltaTime;
            if (timeSinceHit >= redTime) //turns white after a few seconds -- coloured red when hit.
            {
                GetComponent<SpriteRenderer>().color = Color.white;
            }
        }
    }

    public void TakeDamage(int damage) //takes in a call from another person
    {
        Debug.Log("gate HIT !");
        health -= damage;
        // Resetting the timer keeps the red tint for redTime after the latest hit.
        timeSinceHit = 0;
        GetComponent<SpriteRenderer>().color = Color.red;
    }
}
