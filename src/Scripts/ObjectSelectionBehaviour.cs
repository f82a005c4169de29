using UnityEngine;

/// <summary>
/// Slide-out menu. The background grows to slideDistance and then the buttons scale in
/// horizontally. Closing reverses this order.
/// </summary>
public class ObjectSelectionBehaviour : MonoBehaviour {
	public float menuOffset;
	public float slideSpeed;
	public float buttonSpeed;

	bool slide;
	RectTransform header;
	RectTransform slidingBg;
	
	float slideDistance = 0;

	Transform objectButtonGroup;
	bool buttonsEnabled;

	// Use this for initialization
	void Start () {
		// Relies on child order: 0 is the header, 1 the background and 3 the button group.
		header = transform.GetChild(0).GetComponent<RectTransform>();
		slidingBg = transform.GetChild(1).GetComponent<RectTransform>();
		objectButtonGroup = transform.GetChild(3);
		// The buttons start hidden at zero horizontal scale.
		objectButtonGroup.localScale = new Vector3(0, 1, 1);
		
		foreach(Transform i in objectButtonGroup) {
			if(i.localPosition.y > slideDistance) {
				slideDistance = i.localPosition.y;
			}
		}

		// For example, the highest button at local y 120 with menuOffset 20 gives 140.
		slideDistance += menuOffset;
	}
	
	// Update is called once per frame
	void Update () {
		// Set the menu level to increase or decrease
		// Increase the menu level
		if(slide && slidingBg.sizeDelta.y < slideDistance) {
			slidingBg.sizeDelta = new Vector2(slidingBg.sizeDelta.x, slidingBg.sizeDelta.y + slideSpeed * Time.deltaTime);

			// Fix math errors given by deltaTime
			if(slidingBg.sizeDelta.y > slideDistance) slidingBg.sizeDelta = new Vector2(slidingBg.sizeDelta.x, slideDistance);
			
			// Move the header (inside menu)
			header.localPosition = new Vector3(header.localPosition.x, slidingBg.sizeDelta.y, header.localPosition.z);
		}
		// Decrease the menu level, once the inside buttons are gone
		else if(!slide && slidingBg.sizeDelta.y > 0 && objectButtonGroup.localScale.x <= 0) {
			// Reached only after the buttons have shrunk to scale 0.
			slidingBg.sizeDelta = new Vector2(slidingBg.sizeDelta.x, slidingBg.sizeDelta.y - slideSpeed * Time.deltaTime);

			// Fix math errors given by deltaTime
			if(slidingBg.sizeDelta.y < 0) slidingBg.sizeDelta = new Vector2(slidingBg.sizeDelta.x, 0);

			// Move the header (inside menu)
			header.localPosition = new Vector3(header.localPosition.x, slidingBg.sizeDelta.y, header.localPosition.z);
		}
		// Create menu buttons
		else if(slide && !buttonsEnabled) {
			// Reached only once the background is at full height, because the grow branch takes
			// priority.
			foreach(Transform i in objectButtonGroup) {
				i.gameObject.SetActive(true);
			}
			
			buttonsEnabled = true;
		} else if(!slide) {
			// Destroy inside buttons
			if(objectButtonGroup.localScale.x > 0) {
				// buttonSpeed is scale per second, e.g. 2 empties the group in 0.5 s.
				objectButtonGroup.localScale = new Vector3(objectButtonGroup.localScale.x - buttonSpeed * Time.deltaTime, 1, 1);

				// Fix math errors given by deltaTime
				if(objectButtonGroup.localScale.x < 0) objectButtonGroup.localScale = new Vector3(0, 1, 1);
				
				// Hide the buttons once they are fully shrunk
				if(objectButtonGroup.localScale.x == 0) objectButtonGroup.gameObject.SetActive(false);
			}
		}

		// Grow inside the menu with growing sprites
		if(buttonsEnabled)
			if(objectButtonGroup.localScale.x < 1) {
				// Reactivates the group that the shrink step deactivated at scale 0.
				if(!objectButtonGroup.gameObject.activeSelf) objectButtonGroup.gameObject.SetActive(true);

				objectButtonGroup.localScale = new Vector3(objectButtonGroup.localScale.x + buttonSpeed * Time.deltaTime, 1, 1);

				// Fix math errors given by deltaTime
				if(objectButtonGroup.localScale.x > 1) objectButtonGroup.localScale = new Vector3(1, 1, 1);
			}
	}

	public void Slide() {
		// Reverse the slide
		slide = !slide;

		// Clearing buttonsEnabled stops the grow step, so the shrink step can run.
		if(!slide) buttonsEnabled = false;
	}
}
