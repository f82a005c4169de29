using UnityEngine;

/// <summary>
/// Orthographic 2D camera with scroll-wheel zoom and middle-mouse drag, always clamped inside the
/// integer border rectangle.
/// </summary>
public class CameraBehaviour : MonoBehaviour {
	private Camera camera;
	public float closestSize;
	public float farthestSize;
	private Vector2 mouseDragPositionStart;
	private Vector3 cameraDragPositionStart;

	// Use this for initialization
	void Start () {
		// Check if closestSize and farthestSize aren't switched around
		if(closestSize > farthestSize) {
			// Swapping lets the inspector values be entered in either order; the clamps below
			// assume closestSize <= farthestSize.
			float memory = farthestSize;

			farthestSize = closestSize;
			closestSize = memory;
		}

		// Check if the left and right border aren't switched around
		if(leftBorder > rightBorder) {
			int memory = leftBorder;

			leftBorder = rightBorder;
			rightBorder = memory;
		}

		// Check if the top and down border aren't switched around
		if(downBorder > topBorder) {
			int memory = downBorder;

			downBorder = topBorder;
			topBorder = memory;
		}

		// Get the camera
		camera = GetComponent<Camera>();
	}
	
	// Update is called once per frame
	void Update () {
		// Scrolling
		if(Input.GetAxis("Mouse ScrollWheel") != 0f) {
			// Change the size based on how much the mouse scrolled
			camera.orthographicSize /= 1f + Input.GetAxis("Mouse ScrollWheel");

			// Make sure the camera size is inline with the closest and farthest size
			if(camera.orthographicSize > farthestSize) {
				// Size was divided by 1 plus the scroll delta, e.g. a delta of 0.1 turns 5 into
				// about 4.55, then it is clamped to closestSize..farthestSize.
				camera.orthographicSize = farthestSize;
			} else if(camera.orthographicSize < closestSize) {
				camera.orthographicSize = closestSize;
			}

			// Zooming out widens the view, so the position is clamped again.
			CheckBorders(false);
		}

		// Dragging
		// If a drag is initialized, save the mouse start position and camera start position
		if(Input.GetMouseButtonDown(2)) {
			mouseDragPositionStart = Input.mousePosition;
			cameraDragPositionStart = transform.position;
		}

		// While holding down the dragging button
		if(Input.GetMouseButton(2)) {
			// The offset is measured from the press point rather than per frame, so it never
			// accumulates. Scaling by size keeps pan speed matched to zoom: size 5 and a 100-pixel
			// drag move 0.0038*5*100 = 1.9 units.
			transform.position = cameraDragPositionStart + 0.0038f * camera.orthographicSize * new Vector3(mouseDragPositionStart.x - Input.mousePosition.x, mouseDragPositionStart.y - Input.mousePosition.y, 0);

			CheckBorders(false);
		}
	}

	public int leftBorder;
	public int topBorder;
	public int rightBorder;
	public int downBorder;

	private void CheckBorders(bool mouse) {
		// Make sure the camera can't go beyond the left and right borders
		Vector3 memory = transform.position;
		float camSize = camera.orthographicSize;
	 
		// Half the view width is size times aspect, e.g. size 5 at aspect 1.6 keeps x at least 8
		// units right of leftBorder. If the view is wider than the borders, the left clamp wins.
		if(memory.x < leftBorder + camSize * camera.aspect) {
			memory.x = leftBorder + camSize * camera.aspect;

			// If the mouse was doing the dragging, set the start position of the drag to the border
			if(mouse) mouseDragPositionStart.x = Input.mousePosition.x;
		} else if(memory.x > rightBorder - camSize * camera.aspect) {
			memory.x = rightBorder - camSize * camera.aspect;

			// If the mouse was doing the dragging, set the start position of the drag to the border
			if(mouse) mouseDragPositionStart.x = Input.mousePosition.x;
		}

		// Make sure the camera can't go beyond the up and down borders
		if(memory.y < downBorder + camSize) {
			// Half the view height equals orthographicSize. If the view is taller than the
			// borders, the bottom clamp wins.
			memory.y = downBorder + camSize;

			// If the mouse was doing the dragging, set the start position of the drag to the border
			if(mouse) mouseDragPositionStart.y = Input.mousePosition.y;
		} else if(memory.y > topBorder - camSize) {
			memory.y = topBorder - camSize;

			// If the mouse was doing the dragging, set the start position of the drag to the border
			if(mouse) mouseDragPositionStart.y = Input.mousePosition.y;
		}

		transform.position = memory;
	}

	private void OnDrawGizmos() {
		Gizmos.color = Color.blue;

		// Draw the borders
		Gizmos.DrawLine(new Vector3(leftBorder, topBorder, 0), new Vector3(rightBorder, topBorder, 0));
		Gizmos.DrawLine(new Vector3(leftBorder, topBorder, 0), new Vector3(leftBorder, downBorder, 0));
		Gizmos.DrawLine(new Vector3(leftBorder, downBorder, 0), new Vector3(rightBorder, downBorder, 0));
		Gizmos.DrawLine(new Vector3(rightBorder, topBorder, 0), new Vector3(rightBorder, downBorder, 0));
	}
}
