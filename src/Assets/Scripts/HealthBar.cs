using UnityEngine;

public class HealthBar : MonoBehaviour //this controls the healthbar on top of the enemy Gate
{
    private Transform bar;
    private int maxHealth; //so I can make the healthbar proportional to the hp wise
    public GameObject character; //to reference whose health is it
    // Start is called before the first frame update
    void Start()
    {
        bar = transform.Find("Bar");
        // Maximum health is taken from the health at Start. For example, 30 of 50 later gives an x
        // scale of 0.6.
        maxHealth = GetHealth();
    }

    // Update is called once per frame
    void Update()
    {
        bar.localScale = new Vector2((float) GetHealth() / maxHealth, 1f);
    }

    public void SetSize(float sizeNormalized)
    {
        bar.localScale = new Vector3(sizeNormalized, 1f);
    }

    public void SetColor(Color color)
    {
        bar.Find("BarSprite").GetComponent<SpriteRenderer>().color = color;
    }

    private int GetHealth()
    {
        // The match uses the GameObject name. Any other name returns -1.
        if (character.name.Equals("Alaric"))
        {
            return character.GetComponent<Alaric>().health;
        }
        else if (character.name.Equals("Gate"))
        {
            return character.GetComponent<Gate>().health;
        }

        return -1;
    }
}
