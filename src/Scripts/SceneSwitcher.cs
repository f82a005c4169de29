using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneSwitcher : MonoBehaviour {
	WaveControllerScript waveScript;
	public int wavesUntillNextScene;

	// Use this for initialization
	void Start () {
		waveScript = GetComponent<WaveControllerScript>();
	}
	
	// Update is called once per frame
	void Update () {
		// Checked every frame, so the load starts as soon as waveNumber reaches the target.
		if(waveScript.waveNumber >= wavesUntillNextScene) SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
	}
}
