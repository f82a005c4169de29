using UnityEngine;
using System.Collections;

public class TileCollector : MonoBehaviour {
	public Hashtable tiles;

	// Use this for initialization
	void Start () {
		tiles = new Hashtable();

		// Add all the tiles in this parent to the Hashtable using the local position as a key
		foreach(Transform i in transform) {
			// Keys are local positions. A duplicate position throws on Add.
			tiles.Add(new Vector2(i.localPosition.x, i.localPosition.y), i);
		}
	}
}
