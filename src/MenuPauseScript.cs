using UnityEngine;

/// <summary>
/// The pause menu root. MenuGameButtonScript.PauseGame activates it before Pause and deactivates it
/// after UnPause.
/// </summary>
public class MenuPauseScript : MonoBehaviour {

	public GameObject loginGooglePlay;
	public GameObject leaderboardGooglePlay;
	public GameObject achievementsGooglePlay;

	public void Pause() {
		PlayerPrefs.SetString("state", "pausemenu");

		// Signed in shows the leaderboard and achievements, otherwise only the sign-in button.
		if (UnityEngine.Social.Active.localUser.authenticated) {
			leaderboardGooglePlay.SetActive(true);
			achievementsGooglePlay.SetActive(true);
			loginGooglePlay.SetActive(false);
		} else {
			leaderboardGooglePlay.SetActive(false);
			achievementsGooglePlay.SetActive(false);
			loginGooglePlay.SetActive(true);
		}
	}

	public void UnPause() {
		PlayerPrefs.SetString("state", "gameplay");
	}
}
