/*
 * Sets up and fills the pause/continue screen. Start caches the camera's half extents and tints
 * the background translucent black. ShowContinue records the pause-menu state in PlayerPrefs and
 * copies the current score, the stored mode's highscore and label, and the next-goal text into
 * each TextMesh and its drop shadow.
 */
using UnityEngine;

public class MenuContinueScript : MonoBehaviour {

	public GameScript gameScript;
	public GoalManagerScript goalManagerScript;

	public GameObject background;

	public GameObject pauseButton;

	public TextMesh currentScore;
	public TextMesh currentScoreDropshadow;

	public TextMesh highscore;
	public TextMesh highscoreDropshadow;

	public TextMesh nextGoal;
	public TextMesh nextGoalDropshadow;

	public TextMesh gameMode;
	public TextMesh gameModeDropshadow;

	public GameObject pauseContent;

	private float screenHalfWidth;
	private float screenHalfHeight;

	private bool paused;

	// Use this for initialization
	void Start () {
		screenHalfHeight = Camera.main.orthographicSize;
		// Half width comes from half height times aspect, e.g. an orthographic size of 5 at aspect
		// 1.6 gives 8.
		screenHalfWidth = screenHalfHeight * Camera.main.aspect;

		background.renderer.material.color = new Color(0f, 0f, 0f, 0.85f);

		pauseContent.transform.localPosition = new Vector3(0f,0f,0f);

	}

	// Update is called once per frame
	void Update () {

	}

	public void ShowContinue() {
		PlayerPrefs.SetString("state", "pausemenu");

		// Update the current score.
		currentScore.text = gameScript.ScoreGet().ToString();
		currentScoreDropshadow.text = currentScore.text;

		// Update the highscore.
		switch (PlayerPrefs.GetInt("playmode")) {
		case 1:
			highscore.text = PlayerPrefs.GetInt("highscorepro").ToString();
			gameMode.text = "PRO MODE";
			break;
		case 2:
			highscore.text = PlayerPrefs.GetInt("highscoresixsigma").ToString();
			gameMode.text = "SIX SIGMA MODE";
			break;
		default:
			highscore.text = PlayerPrefs.GetInt("highscore").ToString();
			gameMode.text = "CLASSIC MODE";
			break;
		}
		gameModeDropshadow.text = gameMode.text;
		highscoreDropshadow.text = highscore.text;

		// Update the goals remaining in the whole game.
		nextGoal.text = goalManagerScript.NextGoalText(false, true);
		nextGoalDropshadow.text = nextGoal.text;

		// Only the depth moves, to -50; x and y stay where they were.
		pauseButton.transform.localPosition = new Vector3(pauseButton.transform.localPosition.x, pauseButton.transform.localPosition.y, -50f);

		paused = true;
	}

}
