using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Timer : MonoBehaviour //this controls the time between restarting the game and also the timer that keeps the game record
{
    float time;
    string clock;

    // Start is called before the first frame update
    void Start()
    {
        time = 0;
    }

    // Update is called once per frame
    void Update()
    {
        if (GameObject.Find("GameEndText").GetComponent<Text>().text == string.Empty) //code will only once if game hasn't ended.
        {
            time += Time.deltaTime;

            // The seconds part below 10 needs a leading zero, so 65.2 s shows as "1:05" and 101.4
            // s as "1:41".
            if (time % 60 >= 10)
            {
                clock = "" + (int)time / 60 + ":" + (int)time % 60; //outputs like 1:41 min or 0:12 min
            }
            else
            {
                clock = "" + (int)time / 60 + ":0" + (int)time % 60; //this is neccessary for it ot not go 1:0 instead of 1:00
            }
            // The clock stops updating once the game ends, so it shows the final time.
            GetComponent<Text>().text = clock;

        }
        else if (Input.GetKey(KeyCode.Return))
        {
            // Return only works after the game has ended.
            SceneManager.LoadScene("MainMenu");
        }
    }
}
