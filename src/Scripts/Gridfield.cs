/*
 * Indexes the children of tiles by their world x and y so that a grid cell can be fetched by
 * integer coordinates.
 */
using UnityEngine;
using System.Collections;

public class Gridfield : MonoBehaviour {
	public GameObject tiles;
	public int height;
	public int width;
	public int pixelsPerGrid = 64;
	private Hashtable groundTiles;

	// Use this for initialization
	void Start () {
		groundTiles = new Hashtable();

		foreach(Transform i in tiles.transform) {
			groundTiles.Add(new Vector2(i.transform.position.x, i.transform.position.y), i.gameObject);
		}
	}

	// Returns a ground tile
	public GameObject GetTile(int x, int y) {
        // Matches only a tile whose world position equals these integers exactly; any other cell
        // gives null.
        if (!groundTiles.Contains(new Vector2(x, y))) {
			return null;
		} else {
			return (GameObject) groundTiles[new Vector2(x, y)];
		}
	}
}
