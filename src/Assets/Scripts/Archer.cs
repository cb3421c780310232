using UnityEngine;
using UnityEngine.UI;

public class Archer : MonoBehaviour
{
    //copied the attack script here
    private float timeBtwnAttack;
    public float startTimeBtwnAttack;
    public Transform attackPos; //attack position
    public LayerMask whatIsEnemies; 
    public Vector2 attackRange;
    public int damage;
    //so basically I put two sprites on there, the arrow and the target, and just made them both move around, supposedly at the position of alaric so he gets hit.
    public GameObject arrow;
    public GameObject target; 
    public GameObject personBeingShot;
    private Vector2 initialPos; //because I have to return to it each round
    private Vector2 targetPos; //where the arrow is supposed to hit
    private bool hit; //so arrow only hits once

    // Start is called before the first frame update
    void Start()
    {
        timeBtwnAttack = startTimeBtwnAttack; //exact copy of attack script
        initialPos = arrow.transform.position;
        // The integer Random.Range excludes its maximum, so each offset is in -100..99.
        targetPos = new Vector2(personBeingShot.transform.position.x + Random.Range(-100, 100), personBeingShot.transform.position.y + Random.Range(-100, 100));
        hit = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (GameObject.Find("GameEndText").GetComponent<Text>().text == string.Empty)
        {
            // One attack cycle lasts startTimeBtwnAttack seconds. When it runs out, the arrow, its
            // angle and the hit flag are reset together.
            if (timeBtwnAttack <= 0)
            {
                GetComponent<Animator>().SetInteger("state", 0);
                timeBtwnAttack = startTimeBtwnAttack;
                arrow.transform.eulerAngles = new Vector3(0, 0, -75);
                arrow.transform.position = initialPos;
                hit = false;

            }
            else
            {
                timeBtwnAttack -= Time.deltaTime;
            }

            if (timeBtwnAttack > 0.5 * startTimeBtwnAttack) //first half, arrow is upright, at target is far off.
            {
                arrow.transform.position = Vector2.MoveTowards(arrow.transform.position, new Vector2(initialPos.x - 200, initialPos.y + 750) , 2500 * Time.deltaTime); //the arrow will move upwards.

                // The target is re-placed only when the timer is within 0.02 s of 60% of the
                // cycle. At 60 fps, one or two frames usually land in this window.
                if (Mathf.Abs(0.6f * startTimeBtwnAttack - timeBtwnAttack) < 0.02)
                {
                    // The offsets are x in -150..99 and y in -125..124, because the integer
                    // maximum is excluded.
                    targetPos = new Vector2(personBeingShot.transform.position.x + Random.Range(-150, 100), personBeingShot.transform.position.y + Random.Range(-125, 125));
                    target.transform.position = targetPos;
                }

            }
            else if (0.5 * startTimeBtwnAttack - timeBtwnAttack < 0.02) //arrow isn't visible due to not rotating 90 deg in time, next it rotates to aim towards Alaric, and appears past Alaric to give off a faster feel.
            {
                // This runs only in the 0.02 s just after the halfway point. The arrow jumps up
                // and to the right of targetPos, flipped to 75 degrees, ready to fall.
                arrow.transform.eulerAngles = new Vector3(0, 0, 75);
                arrow.transform.position = new Vector2(targetPos.x + 335, targetPos.y + 1265);
                
            }
            else //Second half, arrow is tilted and flies down onto the target.
            {
                // The arrow stops at targetPos.y + 65, so this fires when it is within 2 units of
                // landing. The hit flag limits damage to once per cycle until it is reset.
                if (Mathf.Abs(targetPos.y - arrow.transform.position.y + 65) < 2 && !hit)
                {
                    hit = true;
                    // The box is placed at attackPos with no rotation, not at targetPos, so only
                    // what overlaps attackPos is damaged.
                    Collider2D[] hitBox = Physics2D.OverlapBoxAll(attackPos.position, attackRange, 0, whatIsEnemies); //checks who got hit
                    foreach (Collider2D character in hitBox)
                    {
                        // Every collider on the whatIsEnemies layers needs an Alaric component, or
                        // GetComponent returns null and this call throws.
                        character.GetComponent<Alaric>().TakeDamage(damage); //makes then take damage
                    }
                }
                arrow.transform.position = Vector2.MoveTowards(arrow.transform.position, new Vector2(targetPos.x + 15,targetPos.y + 65), 2500 * Time.deltaTime);

                // This hides the target during the last 20% of the cycle.
                if (timeBtwnAttack < 0.2 * startTimeBtwnAttack)
                {
                    target.transform.position = new Vector2(0, 800); //gets rids of target image, 800 is for in general, hide it because I made this later and all positioned based on a screen size away from Alaric
                }
                // 0.666 is measured in seconds, not as a share of startTimeBtwnAttack.
                if (timeBtwnAttack < 0.666)
                {
                    GetComponent<Animator>().SetInteger("state", 1); //animation

                }
            }
        }


    }

    private void OnDrawGizmosSelected() //draws the attack box, same as attack script
    {
        Gizmos.color = Color.red;
        Gizmos.DrawWireCube(attackPos.position, attackRange);
    }
}
