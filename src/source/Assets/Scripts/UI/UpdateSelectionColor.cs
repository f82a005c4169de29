/*
 * Tints a button green while its assigned prefab is the object chosen for placement and white
 * otherwise, recoloring only on frames where the TileSelector's choice changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpdateSelectionColor : MonoBehaviour
{
    public GameObject gameManager;
    public GameObject spawnablePrefab;
    TileSelector tileSelector;
    GameObject placementObjectMemory;

    // Start is called before the first frame update
    void Start()
    {
        tileSelector = gameManager.GetComponent<TileSelector>();
    }

    // Update is called once per frame
    void Update()
    {
        if(tileSelector.GetPlacementObject() != placementObjectMemory)
        {
            // The comparison is by reference, so spawnablePrefab must be the very object the
            // selector returns.
            if(tileSelector.GetPlacementObject() == spawnablePrefab)
                GetComponent<Button>().image.color = Color.green;
            else
                GetComponent<Button>().image.color = Color.white;
        }
        placementObjectMemory = tileSelector.GetPlacementObject();
    }
}
