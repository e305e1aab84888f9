using UnityEngine;

/// <summary>
/// The HUD pause button. It takes taps only while shown; the pausing itself is the pause menu's
/// resume button's PauseGame (a MenuGameButtonScript with functionPauseGame), so both toggle the
/// same way.
/// </summary>
public class MenuPauseButtonScript : MonoBehaviour {

	public MenuGameButtonScript menuGameButtonScript;

	private bool showing;
	private Vector3 scale;

	void Start () {
		// The authored scale, which Show grows back to.
		scale = transform.localScale;
	}

	public bool CheckAction() {
		if (showing) {
			// Only single-finger touches are checked.
			if (Input.touchCount == 1) {
				Vector3 wp = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);

				if (collider2D == Physics2D.OverlapPoint(new Vector2(wp.x, wp.y))) {
					PauseGame();
					return true;
				}
			}
		}

		return false;
	}

	public void PauseGame() {
		// Only while shown: the back key after a game over (state still "gameplay") must not
		// toggle play back on.
		if (showing) {
			menuGameButtonScript.PauseGame();
		}
	}

	public void Show(bool animate) {
		showing = true;

		if (animate) {
			Go.to(transform, 0.3f, new GoTweenConfig().scale(scale).setEaseType(GoEaseType.BackOut));
		} else {
			transform.localScale = scale;
		}
	}

	public void Hide(bool animate) {
		showing = false;

		if (animate) {
			Go.to(transform, 0.3f, new GoTweenConfig().scale(0).setEaseType(GoEaseType.BackIn));
		} else {
			transform.localScale = new Vector3(0, 0, 0);
		}
	}
}
