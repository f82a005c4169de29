/*
 * Floating money label that starts at a world point, rises slowly and fades out over three
 * seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class MoneyFeedbackBehaviour : MonoBehaviour {
	Text text;
	RectTransform rect;

	public Transform creator;
	Vector3 memory;

	// Use this for initialization
	void Start () {
		memory = creator.position;

		text = GetComponent<Text>();
		rect = GetComponent<RectTransform>();

		text.canvasRenderer.SetAlpha(1.0f);
		text.CrossFadeAlpha(0.0f, 3.0f, false);
	}
	
	// Update is called once per frame
	void Update () {
		text.color = Color.white;

		rect.position = Camera.main.WorldToScreenPoint(memory);
		// The label rises half a world unit per second.
		memory = new Vector3(memory.x, memory.y + 0.5f * Time.deltaTime);
	}
}
