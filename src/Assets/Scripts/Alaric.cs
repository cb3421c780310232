using UnityEngine;
using UnityEngine.UI;

public class Alaric : MonoBehaviour
{

    public float speed; //normal speed stuffs
    public int health; //this is the character's HP
    public Animation walkingAnimation;
    public Animation attackAnimation;
    public float iFrameTime; //iFrame time before recieving damage again 
    private float currentIFrameTime;
    private Rigidbody2D rb; //character rigidbody

    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        // Starting with a full window makes Alaric immune to damage for the first iFrameTime
        // seconds.
        currentIFrameTime = iFrameTime;
    }

    // Update is called once per frame
    void Update()
    {
        // Every script here treats any text in GameEndText (win or loss) as the end of the game,
        // so this whole branch stops once either is set.
        if (GameObject.Find("GameEndText").GetComponent<Text>().text == string.Empty) //game is on until it has some text. game over text or you win text
        {
            //standing still while attacking, otherwise moving (diagonals are normalized)
            if (GetComponent<Attack>().GetTimeBtwnAttack() >= 0)
            {
                // Attack starts its timer at -1 and keeps it at or below zero when idle, so a
                // value of zero or more means an attack is running.
                rb.velocity = new Vector2(0, 0);
            }
            else if (Input.GetAxisRaw("Horizontal") == 0 || Input.GetAxisRaw("Vertical") == 0) 
            {
                // With at most one axis pressed, the single non-zero component already equals
                // speed, so no scaling is needed.
                rb.velocity = new Vector2(Input.GetAxisRaw("Horizontal") * speed, Input.GetAxisRaw("Vertical") * speed);
            }
            else
            {
                // Each axis is scaled by √2/2 ≈ 0.707, so speed 10 on a diagonal gives (7.07,
                // 7.07), whose length is still 10.
                rb.velocity = new Vector2(Input.GetAxisRaw("Horizontal") * speed * Mathf.Sqrt(2)/2, Input.GetAxisRaw("Vertical") * speed * Mathf.Sqrt(2) / 2);
            }


            //state 1 is the walking animation
            if (!rb.velocity.Equals(new Vector2(0, 0)))
            {
                GetComponent<Animator>().SetInteger("state", 1);
            }
            else if (GetComponent<Attack>().GetTimeBtwnAttack() < 0)
            {
                // State 0 is only set when not attacking, so the attack state 2 set by Attack
                // lasts for the whole cooldown.
                GetComponent<Animator>().SetInteger("state", 0);
            }
            


            if (health <= 0)  //game over condition, everything turns red lol
            {
                // Once this text is set, the next frame takes the else branch in every script that
                // checks GameEndText.
                GameObject.Find("GameEndText").GetComponent<Text>().text = "Game Over!";
                GameObject.Find("GameEndText").GetComponent<Text>().color = Color.red;
                GetComponent<SpriteRenderer>().color = Color.red;
            }

            // This keeps going below zero; TakeDamage only checks for zero or less.
            currentIFrameTime -= Time.deltaTime; //once alaric is hit, this ticks down, and once it reaches a certain point, alaric gets hit agai.
            if (currentIFrameTime <= 0) //so it prevents the chance that he is instakilled in a few seconds
            {
                // The red hit tint lasts exactly as long as the damage immunity.
                GetComponent<SpriteRenderer>().color = Color.white;
            }
        }
        else //this is game over lol
        {
            rb.velocity = new Vector2(0, 0);
            GetComponent<Animator>().SetInteger("state", 0);
        }
    }

    public void TakeDamage(int damage) //so i wanted to make it a method that the enemy can reference to 
    {
        if (currentIFrameTime <= 0) //checks if iframe rendering is done.
        {
            Debug.Log("alaric HIT !");
            health -= damage;
            GetComponent<SpriteRenderer>().color = Color.red;
            currentIFrameTime = iFrameTime;
        }
    }
     
}
