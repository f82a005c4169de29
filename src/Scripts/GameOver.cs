using UnityEngine;
using UnityEngine.SceneManagement;

public class GameOver : MonoBehaviour {
	public Transform[] objectsToDefend;

	// Update is called once per frame
	void Update () {
		// If all the objects to defend are null, End the game
		int destroyed = 0;

		foreach(Transform i in objectsToDefend) if(i == null) destroyed += 1;

		// An empty array also ends the game, since 0 >= 0.
		if(destroyed >= objectsToDefend.Length) SceneManager.LoadScene("End");
	}
}
