/*
 * When one touch lands on this object's 2D collider while canClick is set, it shrinks itself away,
 * hides the boss and its tutorial bubble, and advances the tutorial.
 */
using UnityEngine;

public class BossButtonScript : MonoBehaviour {
	public GameScript gameScript;
	
	public BossScript bossScript;
	
	public bool canClick;

    void Start () {

	}

	void Update () {
		// Check touch input
		if (Input.touchCount == 1) {
			Vector3 wp = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);
			CheckTouch(wp);
		}
	}

	void CheckTouch(Vector3 wp) {
		if (canClick) {
			Vector2 touchPos = new Vector2(wp.x, wp.y);

			if (collider2D == Physics2D.OverlapPoint(touchPos)) {
				// Cleared first, so later frames of the same touch do not start the sequence
				// again.
				canClick = false;
				Go.to( transform, 0.3f, new GoTweenConfig().scale(new Vector3(0, 0, 0), false).setEaseType(GoEaseType.BackIn).onComplete(delegate( AbstractGoTween state ) {
	    		}));
				bossScript.HideBossBubbleTutorial(0);
				bossScript.HideBoss(0.3f);
    			StartCoroutine(gameScript.TutorialAdvance());
			}
		}
	}
}
