using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenu : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // This setting is global to the application, so the Game scene keeps the 60 fps cap too.
        Application.targetFrameRate = 60;
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKey(KeyCode.Space)) //start
        {
            // This loads on every frame the key is held, not only when it is first pressed.
            SceneManager.LoadScene("Game");
        }
    }
}
