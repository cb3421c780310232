using UnityEngine;
using UnityEngine.UI;

public class Talk : MonoBehaviour //for the fun speech bubbles which say mean things
{
    private string[] messages = //messages to display
        {"Filthy barbarian!", "Barbara turpis!", "Inferior!", "Romans are superior!", "Romani superiores!", "Uncivilized Race!", "Aborigines, genus hominum!"};

    private float timeUntilTalk; //time before message is switches
    public float timeBetweenShots;
    // Start is called before the first frame update
    void Start()
    {
        // The integer Random.Range excludes its maximum, so any index from 0 to Length-1 can be
        // picked.
        GetComponent<Text>().text = messages[Random.Range(0, messages.Length)];
        timeUntilTalk = timeBetweenShots;
    }

    // Update is called once per frame
    void Update()
    {
        // New messages appear only while the game runs, but clearing below still happens after the
        // game ends.
        if (timeUntilTalk <= 0 && GameObject.Find("GameEndText").GetComponent<Text>().text == string.Empty)
        {
            GetComponent<Text>().text = messages[Random.Range(0, messages.Length)];
            timeUntilTalk = timeBetweenShots;
        }
        else if (timeUntilTalk < timeBetweenShots - 1.5)
        {
            // Each message stays up for 1.5 s, then the bubble is blank until the next switch.
            GetComponent<Text>().text = string.Empty;
        }

        timeUntilTalk -= Time.deltaTime; //countdown
    }
}
