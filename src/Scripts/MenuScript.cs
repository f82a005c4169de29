/*
 * Builds the main menu on the Canvas for the current state and acts on button clicks by button
 * name, quitting or loading the "Sand" scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MenuScript : MonoBehaviour {
    public GameObject exitButton;
    public GameObject playButton;
    GameObject canvas;

    /// <summary>
    /// Defaults to 0, so Start shows the play and exit buttons; states 1 and 2 create nothing.
    /// </summary>
    int state;
	// Use this for initialization
	void Start () {
        canvas = GameObject.Find("Canvas");
        PopulateMenu();

	}
	
	// Update is called once per frame
	void Update () {
        if (Input.GetKey("escape")) Application.Quit();
    }

    /// <summary>
    /// Called with the clicked button's object name, so it only works when the prefabs are named
    /// "ExitButton" and "PlayButton".
    /// </summary>
    public void ButtonPress(string buttonName) {
        switch(buttonName)
        {
            case "ExitButton":
                Application.Quit();
                break;
            case "PlayButton":
                SceneManager.LoadScene("Sand");
                break;
        }
        
    }

    public void SwitchState(int state)
    {
        this.state = state;

        // Old buttons are removed by tag before repopulating, so prefabs must carry the
        // "MenuButton" tag or they pile up.
        GameObject[] menuButtons = GameObject.FindGameObjectsWithTag("MenuButton");

        foreach(GameObject i in menuButtons)
        {
            Destroy(i);
        }

        PopulateMenu();
    }

    public void PopulateMenu()
    {
        switch(state)
        {
            case 0:
                GameObject startButton = Instantiate(playButton, canvas.transform);
                GameObject exButton = Instantiate(exitButton, canvas.transform);

                // Instantiate adds "(Clone)" to names; restoring the prefab name keeps ButtonPress
                // matching.
                startButton.name = playButton.name;
                RectTransform startButtonRect = startButton.GetComponent<RectTransform>();
                // Shifts the button by the canvas's position.
                startButtonRect.position += startButton.transform.parent.GetComponent<RectTransform>().position;

                exButton.name = exitButton.name;
                RectTransform exButtonRect = exButton.GetComponent<RectTransform>();
                exButtonRect.position += exButton.transform.parent.GetComponent<RectTransform>().position;

                break;
            case 1:

                break;
            case 2:

                break;
        }
    }
}
