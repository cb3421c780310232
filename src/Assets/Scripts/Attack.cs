using UnityEngine;
using UnityEngine.UI;


public class Attack : MonoBehaviour //this is for player Alaric, attacks people in the gate area
{
    private float timeBtwnAttack; //cooldown
    public float startTimeBtwnAttack;
    public Transform attackPos; //attack position
    public LayerMask whatIsEnemies; 
    public float attackRange;
    public int damage;

    // Start is called before the first frame update
    void Start()
    {
        // Starting below zero lets the first attack happen at once and leaves Alaric free to move.
        timeBtwnAttack = -1;
    }

    // Update is called once per frame
    void Update()
    {
        if (GameObject.Find("GameEndText").GetComponent<Text>().text == string.Empty) //code won't run if game has ended
        {
            if (timeBtwnAttack <= 0)
            {
                // GetKey is true while the key is held, so holding space attacks again each time
                // the cooldown ends.
                if (Input.GetKey(KeyCode.Space)) //attack with space
                {
                    GetComponent<Animator>().SetInteger("state", 2);
                    timeBtwnAttack = startTimeBtwnAttack;
                    Collider2D[] hitBox = Physics2D.OverlapCircleAll(attackPos.position, attackRange, whatIsEnemies);
                    foreach (Collider2D c in hitBox) //calling all enemies that got hit.
                    {
                        // Every collider on the whatIsEnemies layers needs a Gate component, or
                        // this call throws.
                        c.GetComponent<Gate>().TakeDamage(damage); //makes them "Take damage"
                    }
                }

            }
            else
            {
                // The count only runs while the timer is positive, so it stops at or just below
                // zero until the next attack.
                timeBtwnAttack -= Time.deltaTime;
            }
        }
    }//extra codes for drawing gizmos, an extra graphics feature I made during coding and left it in there

    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(attackPos.position, attackRange);
    }

    /// <summary>
    /// Alaric reads this value: zero or more means he must stand still.
    /// </summary>
    public float GetTimeBtwnAttack() {
        return timeBtwnAttack;
    }
}
