/*
 * Marks a tile as buildable; TileSelector checks this flag before placing or destroying.
 */
using UnityEngine;

public class TileInfo : MonoBehaviour {
	public bool buildable;
}
