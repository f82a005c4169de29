/*
 * Placed building piece standing on a grid tile.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Linq;

/// <summary>
/// Start caches the four neighbouring tiles and, for connecting pieces, picks a sprite and rotation
/// from which neighbours hold a piece with the same objectName, refreshing those neighbours too.
/// DestroyPlacement only raises a flag; FixedUpdate then fades the sprite and destroys the object
/// once it is invisible. Other scripts read health, cost, type, objectName and the sand and grass
/// flags.
/// </summary>
public class PlacementProperties : MonoBehaviour {
	[Header("Images")]
	public Sprite unconnected;
	/// <summary>
	/// Used for exactly two opposite neighbours, rotated for the horizontal case.
	/// </summary>
	public Sprite connectedBothSides;
	public Sprite connectedOneSide;
	public Sprite corner;
	public Sprite tJunction;
	/// <summary>
	/// Used when all four neighbours connect.
	/// </summary>
	public Sprite crossing;
	
	[Space(10)]
	[Header("Properties")]
	public float strength;
	public ObjectTypes type;
	public enum ObjectTypes
	{
		Blockade,
		Divider,
		Drainage
	}
	/// <summary>
	/// Currency divides this by the first house's health to scale income.
	/// </summary>
	public float health;
	public bool canBePlacedOnSand = true;
	public bool canBePlacedOnGrass = true;
	/// <summary>
	/// When false, Start never calls UpdateOrientation, so the sprite stays as set on the prefab.
	/// </summary>
	public bool connectToOthers;
	public string objectName;
	public string description;
	/// <summary>
	/// Subtracted from the stored "Money" value when the piece is placed.
	/// </summary>
	public int cost;
	/// <summary>
	/// While true, the object is still a child of its tile, so neighbours and tile checks still see
	/// it until the fade ends.
	/// </summary>
	public bool destroyed = false;

	// All the 'to build' tiles around the placement
	Transform upTile;
	Transform downTile;
	Transform leftTile;
	Transform rightTile;

	SpriteRenderer spriteRenderer;

	[Space(10)]
	public bool updateOthers = true;

	// Use this for initialization
	void Start () {
		// Collect the tiles this placement is standing on
		Hashtable tiles = GetComponentInParent<TileCollector>().tiles;
		
		// Neighbours lie one unit away on each axis.
		Vector2 up = new Vector2(transform.position.x, transform.position.y + 1);
		Vector2 down = new Vector2(transform.position.x, transform.position.y - 1);
		Vector2 left = new Vector2(transform.position.x - 1, transform.position.y);
		Vector2 right = new Vector2(transform.position.x + 1, transform.position.y);

		// Edge pieces have no tile on some sides, and those references stay null and count as
		// unconnected.
		if(tiles.Contains(up)) upTile = (Transform) tiles[up];
		if(tiles.Contains(down)) downTile = (Transform) tiles[down];
		if(tiles.Contains(left)) leftTile = (Transform) tiles[left];
		if(tiles.Contains(right)) rightTile = (Transform) tiles[right];

		spriteRenderer = GetComponent<SpriteRenderer>();

		// Update the current placement orientation
		if(connectToOthers) UpdateOrientation(updateOthers);
	}

	void FixedUpdate() {
		if(destroyed) {
			// Start the end animation by making the object a bit more transparant
			Color tempColor = spriteRenderer.color;
			// Starting from full alpha, about 100 fixed steps pass before removal, roughly two
			// seconds at Unity's default 0.02 s step.
			tempColor.a += -0.01f;
			spriteRenderer.color = tempColor;

			// Removal waits for alpha to reach zero, not for an exact count of steps.
			if(tempColor.a <= 0f) {
				Destroy(gameObject);
			}
		}
	}

	// Compare the surrounding placements to adjust the orientation to the surrounding placements
	public void UpdateOrientation(bool updateConnected) {
		bool up = false;
		bool down = false;
		bool left = false;
		bool right = false;

		// Check which directions the placement is connected to
		if(upTile != null && upTile.childCount > 0 && upTile.GetChild(0).GetComponent<PlacementProperties>().objectName == objectName) {
			up = true;

			// Update the connected placements
			if(updateConnected) upTile.GetChild(0).GetComponent<PlacementProperties>().UpdateOrientation(false);
		}
		if(downTile != null && downTile.childCount > 0 && downTile.GetChild(0).GetComponent<PlacementProperties>().objectName == objectName) {
			down = true;

			// Update the connected placements
			if(updateConnected) downTile.GetChild(0).GetComponent<PlacementProperties>().UpdateOrientation(false);
		}
		if(leftTile != null && leftTile.childCount > 0 && leftTile.GetChild(0).GetComponent<PlacementProperties>().objectName == objectName) {
			left = true;

			// Update the connected placements
			if(updateConnected) leftTile.GetChild(0).GetComponent<PlacementProperties>().UpdateOrientation(false);
		}
		if(rightTile != null && rightTile.childCount > 0 && rightTile.GetChild(0).GetComponent<PlacementProperties>().objectName == objectName) {
			right = true;

			// Update the connected placements
			if(updateConnected) rightTile.GetChild(0).GetComponent<PlacementProperties>().UpdateOrientation(false);
		}

		// Select the right sprite and rotation, based on the connected directions
		if(!up && !down && !left && !right) {
			spriteRenderer.sprite = unconnected;
			transform.localEulerAngles = new Vector3(0, 0, 0);
		} else if(up && down && !left && !right) {
            spriteRenderer.sprite = connectedBothSides;
            transform.localEulerAngles = new Vector3(0, 0, 0);
        } else if(!up && !down && left && right) {
            spriteRenderer.sprite = connectedBothSides;
            transform.localEulerAngles = new Vector3(0, 0, -90);
        } else if(up && !down && !left && !right) {
            spriteRenderer.sprite = connectedOneSide;
            transform.localEulerAngles = new Vector3(0, 0, -180);
        } else if(!up && down && !left && !right) {
            spriteRenderer.sprite = connectedOneSide;
            transform.localEulerAngles = new Vector3(0, 0, 0);
        } else if(!up && !down && left && !right) {
            spriteRenderer.sprite = connectedOneSide;
            transform.localEulerAngles = new Vector3(0, 0, -90);
        } else if(!up && !down && !left && right) {
            spriteRenderer.sprite = connectedOneSide;
            transform.localEulerAngles = new Vector3(0, 0, 90);
        } else if(up && !down && left && !right) {
            spriteRenderer.sprite = corner;
            transform.localEulerAngles = new Vector3(0, 0, -180);
        } else if(!up && down && !left && right) {
            spriteRenderer.sprite = corner;
            transform.localEulerAngles = new Vector3(0, 0, 0);
        } else if(!up && down && left && !right) {
            spriteRenderer.sprite = corner;
            transform.localEulerAngles = new Vector3(0, 0, -90);
        } else if(up && !down && !left && right) {
            spriteRenderer.sprite = corner;
            transform.localEulerAngles = new Vector3(0, 0, 90);
        } else if(up && down && left && !right) {
            spriteRenderer.sprite = tJunction;
            transform.localEulerAngles = new Vector3(0, 0, -180);
        } else if(up && down && !left && right) {
            spriteRenderer.sprite = tJunction;
            transform.localEulerAngles = new Vector3(0, 0, 0);
        } else if(!up && down && left && right) {
            spriteRenderer.sprite = tJunction;
            transform.localEulerAngles = new Vector3(0, 0, -90);
        } else if(up && !down && left && right) {
            spriteRenderer.sprite = tJunction;
            transform.localEulerAngles = new Vector3(0, 0, 90);
        } else {
            // All four sides connected; the rotation is left as it was.
            spriteRenderer.sprite = crossing;
        }
	}

	public void DestroyPlacement() {
		// Only marks the piece; FixedUpdate does the fading and removal.
		destroyed = true;
	}
}
