using UnityEngine;

public class RandomizeSprite : MonoBehaviour {
	public Sprite[] randomSprites;

	// Use this for initialization
	void Start () {
		int memory = Random.Range(0, randomSprites.Length);

        GetComponent<SpriteRenderer>().sprite = randomSprites[memory];
    }
}
