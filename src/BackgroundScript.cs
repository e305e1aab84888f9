using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Shows one stage scene at a time behind the play area. scenes and colors hold the standard
/// stages, scenesExtra and colorsExtra the extra jobs' stages; GameScript fills scenesActive and
/// colorsActive with the unlocked ones, indexed by stage.
/// </summary>
public class BackgroundScript : MonoBehaviour {

	public List<GameObject> scenes = new List<GameObject>();
	public List<GameObject> scenesExtra = new List<GameObject>();
	public List<GameObject> scenesActive = new List<GameObject>();

	public List<Color> colors = new List<Color>();
	public List<Color> colorsExtra = new List<Color>();
	public List<Color> colorsActive = new List<Color>();

	// The wreck left after a miss: every sprite of the scene goes dark grey.
	private Color colorWreck = new Color(0.3f, 0.3f, 0.3f, 1f);

	public void ChangeScene(int stage) {
		foreach (GameObject scene in scenes) {
			scene.SetActive(false);
		}
		foreach (GameObject scene in scenesExtra) {
			scene.SetActive(false);
		}

		scenesActive[stage].SetActive(true);
		Camera.main.backgroundColor = colorsActive[stage];
	}

	public void GameOverScene(int stage) {
		SetSceneColor(stage, colorWreck);
	}

	public void ContinueScene(int stage) {
		SetSceneColor(stage, new Color(1f, 1f, 1f, 1f));
		ChangeScene(stage);
	}

	private void SetSceneColor(int stage, Color color) {
		// The true argument reaches inactive children too, so nothing keeps the wreck tint.
		foreach (SpriteRenderer spr in scenesActive[stage].GetComponentsInChildren<SpriteRenderer>(true)) {
			spr.color = color;
		}
	}
}
