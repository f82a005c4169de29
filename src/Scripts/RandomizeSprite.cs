/*
 * At start, shows a random entry of randomSprites; Range's upper bound is exclusive.
 */
using UnityEngine;

public class RandomizeSprite : MonoBehaviour {
	public Sprite[] randomSprites;

	// Use this for initialization
	void Start () {
        GetComponent<SpriteRenderer>().sprite = randomSprites[Random.Range(0, randomSprites.Length)];
    }
}
