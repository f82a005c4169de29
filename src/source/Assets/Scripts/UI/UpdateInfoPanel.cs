/*
 * Shows the name, description and cost of the object currently chosen for placement, and hides the
 * panel when nothing is chosen. Each frame it polls the TileSelector on the assigned game manager
 * and rewrites the panel only when the choice differs from the one seen last frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpdateInfoPanel : MonoBehaviour
{
    public GameObject gameManager;
    TileSelector tileSelector;
    GameObject placementObjectMemory;
    Transform title;
    Transform description;
    Transform cost;

    // Start is called before the first frame update
    void Start()
    {
        tileSelector = gameManager.GetComponent<TileSelector>();
        // The panel's first three children must be, in order, the title, description and cost
        // texts.
        title = transform.GetChild(0);
        description = transform.GetChild(1);
        cost = transform.GetChild(2);
        gameObject.GetComponent<Image>().enabled = false;
    }

    // Update is called once per frame
    void Update()
    {
        // Comparing with last frame's choice stops the text and visibility from being rewritten
        // every frame; the memory starts null, so the panel stays hidden until something is
        // chosen.
        if(tileSelector.GetPlacementObject() != placementObjectMemory)
        {
            if(tileSelector.GetPlacementObject() != null)
            {
                gameObject.GetComponent<Image>().enabled = true;
                title.GetComponent<Text>().enabled = true;
                description.GetComponent<Text>().enabled = true;
                cost.GetComponent<Text>().enabled = true;
                title.GetComponent<Text>().text = tileSelector.GetPlacementObject().GetComponent<PlacementProperties>().objectName;
                description.GetComponent<Text>().text = tileSelector.GetPlacementObject().GetComponent<PlacementProperties>().description;
                cost.GetComponent<Text>().text = "Cost: " + tileSelector.GetPlacementObject().GetComponent<PlacementProperties>().cost;
            } else
            {
                gameObject.GetComponent<Image>().enabled = false;
                title.GetComponent<Text>().enabled = false;
                description.GetComponent<Text>().enabled = false;
                cost.GetComponent<Text>().enabled = false;
            }
        }
        placementObjectMemory = tileSelector.GetPlacementObject();
    }
}
