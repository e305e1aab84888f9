using UnityEngine;

/// <summary>
/// Sits on each target bar. Once started it slides back and forth over the red bar's range until
/// stopped (back to where it started, so a set keeps its layout) or paused (frozen in place).
/// </summary>
public class BarObjectScript : MonoBehaviour {

	private float minX;
	private float maxX;

	private bool moving;
	private bool paused;
	private bool goLeft;

	private float moveSpeed = 1.5f;

	private Vector3 startPosition;

	void Update () {
		if (moving && !paused) {
			float x = transform.position.x + (goLeft ? -moveSpeed : moveSpeed) * Time.deltaTime;

			if (x <= minX) {
				x = minX;
				goLeft = false;
			} else if (x >= maxX) {
				x = maxX;
				goLeft = true;
			}

			transform.position = new Vector3(x, transform.position.y, transform.position.z);
		}
	}

	/// <summary>
	/// centreX and halfWidth are the red bar's, in world units; the bar's centre stays within them.
	/// </summary>
	public void SetMovementRange(float centreX, float halfWidth) {
		minX = centreX - halfWidth;
		maxX = centreX + halfWidth;
	}

	public void StartMove() {
		startPosition = transform.localPosition;
		moving = true;
		paused = false;
	}

	public void StopMove() {
		if (moving) {
			transform.localPosition = startPosition;
		}
		moving = false;
		paused = false;
	}

	public void PauseMove() {
		paused = true;
	}
}
