using UnityEngine;

/// <summary>
/// The whole-screen tap during play. GameScript asks the walkie and the power-up first, so a touch
/// that reaches here is a throw attempt.
/// </summary>
public class ActionButtonScript : MonoBehaviour {

	public GameScript gameScript;

	public bool CheckAction() {
		// Only single-finger touches are checked.
		if (Input.touchCount == 1) {
			gameScript.CheckAction();
			return true;
		}

		return false;
	}
}
