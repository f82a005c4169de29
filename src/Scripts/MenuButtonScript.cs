using UnityEngine;
using UnityEngine.UI;

public class MenuButtonScript : MonoBehaviour {
    MenuScript menu;

	// Use this for initialization
	void Start () {
        menu = GameObject.Find("MenuController").GetComponent<MenuScript>();

        GetComponent<Button>().onClick.AddListener(delegate { ButtonClick(); } );
	}
	
	// Update is called once per frame
	void Update () {

	}

    void ButtonClick()
    {
        // The GameObject name selects the action, so it must match a case in
        // MenuScript.ButtonPress.
        menu.ButtonPress(name);
    }
}
