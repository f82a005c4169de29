using UnityEngine;

public class TileSelector : MonoBehaviour {
	private Vector2 mousePosition = Vector2.zero;
	private Vector2 previousMousePosition = Vector2.zero;
	private Gridfield groundGridField;
	public bool canBuild;
	public bool isDestroying;

    GameObject placementObject;
	GameObject previousTile = null;
	GameObject currentTile = null;

	// Use this for initialization
	void Start () {
		// Find gridfield
		groundGridField = GetComponent<Gridfield>();
	}
	
	// Update is called once per frame
	void Update () {
		if(canBuild) {
			previousMousePosition = mousePosition;
			mousePosition = new Vector2(Camera.main.ScreenToWorldPoint(Input.mousePosition).x, Camera.main.ScreenToWorldPoint(Input.mousePosition).y);

			previousTile = currentTile;

			// The tile is only looked up again when the mouse world position changes.
			if(mousePosition != previousMousePosition) {
				// The int cast truncates toward zero. For example, (2.7, 3.2) maps to tile (3, 2),
				// and x -0.7 maps to 0.
				currentTile = groundGridField.GetTile((int) (mousePosition.x + 0.5f), (int) (mousePosition.y - 0.5f));
			}

			// When mouseClick is inside grid
			if(currentTile != null) {
				// Place an object if we can
                if (placementObject != null)
                {
					// Checking if buildable
					if(currentTile.GetComponent<TileInfo>().buildable && currentTile.transform.childCount < 1) {
						// Checking if suitable for type of Tile (grass or sand)
						string name = currentTile.GetComponent<SpriteRenderer>().sprite.name;
						bool grass = placementObject.GetComponent<PlacementProperties>().canBePlacedOnGrass;
						bool sand = placementObject.GetComponent<PlacementProperties>().canBePlacedOnSand;
					
						// Any sprite name other than "Grass" or "Sand" shows red.
						if((name == "Grass" && grass == true) || (name == "Sand" && sand == true)) {
							currentTile.GetComponent<SpriteRenderer>().color = Color.green;

							// If there is no placement and the mouse is clicking, place a placement
							if(currentTile.transform.childCount == 0 && Input.GetMouseButtonDown(0) && PlayerPrefs.GetInt("Money") >= placementObject.GetComponent<PlacementProperties>().cost) {
								Instantiate(placementObject, currentTile.transform, false);
								PlayerPrefs.SetInt("Money", PlayerPrefs.GetInt("Money") - placementObject.GetComponent<PlacementProperties>().cost);
							}
						} else {
							currentTile.GetComponent<SpriteRenderer>().color = Color.red;
						}
					} else {
						currentTile.GetComponent<SpriteRenderer>().color = Color.red;
					}

					// Stop placing
					if(Input.GetMouseButtonDown(1)) placementObject = null;
				// Otherwise: deselect
				} else  {
					currentTile.GetComponent<SpriteRenderer>().color = Color.grey;
				}

                // Stop placing
                if (Input.GetMouseButtonDown(1)) placementObject = null;

				// Destroying
				// If isDestroying is true and the user clicks, destroy the object on the selected tile if one is on the tile
				if(isDestroying && Input.GetMouseButtonDown(0)) {
					if(currentTile.transform.childCount > 0 && currentTile.GetComponent<TileInfo>().buildable) {
						Destroy(currentTile.transform.GetChild(0).gameObject);
					}
					
					// One click always leaves destroy mode, whether or not anything was removed.
					DisableDestroying();
				}
			}

			// Restores the colour of the tile the mouse just left.
			if(currentTile != previousTile && previousTile != null) {
				previousTile.GetComponent<SpriteRenderer>().color = Color.white;
			}
		} else if(currentTile != null) {
			// When building is off, the last highlighted tile returns to white.
			currentTile.GetComponent<SpriteRenderer>().color = Color.white;
		}
	}

	public void EnableDestroying() {
		isDestroying = true;
		// Entering destroy mode drops any selected placement.
		Deselect();
	}

	public void DisableDestroying() {
		isDestroying = false;
		Deselect();
	}

	public void SetPlacementObject(GameObject prefab) {
        // Choosing the same prefab again deselects it.
        if (placementObject != prefab) placementObject = prefab;
        else placementObject = null;
	}

	public GameObject GetPlacementObject() {
		return placementObject;
	}

    public void Deselect()
    {
        placementObject = null;
    }
}
