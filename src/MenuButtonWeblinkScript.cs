/*
 * Opens a configured URL when its sprite is tapped, after a short scale bounce, and records the
 * tap as an analytics event. A cooldown timer in Update decides when taps count. On the game-over
 * screen, input is ignored while the referenced game-over script reports an ad as active.
 */
using UnityEngine;
using UnityEngine.Cloud.Analytics;
using System.Collections.Generic;

public class MenuButtonWeblinkScript : MonoBehaviour {

	public MenuGameOverScript menuGameOverScript;
	public string URL;
	public bool isGameOver;
	private bool canClick;
	/// <summary>
	/// Starts at 1, so taps are ignored for the first second. After each reset the timer restarts
	/// from clickTimerMax, 0.25 seconds.
	/// </summary>
	private float clickTimer = 1;
	private float clickTimerMax = 0.25f;

	private float scaleUp = 1.25f;
	private float scaleDown = 1f;
	
	void Start () {
		if(transform.localScale.x > 0) {
			scaleDown = transform.localScale.x;
			scaleUp = scaleDown * 1.25f;
		}
	}
	
	void Update () {

		// While a game-over ad is up, the cooldown is frozen as well as the input.
		if(!isGameOver || (isGameOver && !menuGameOverScript.adActive)) {
			
			if(!canClick) {
				clickTimer -= Time.deltaTime;
				if(clickTimer <= 0) {
					canClick = true;
					clickTimer = clickTimerMax;
				}
			}
			
			if(Input.touchCount == 1) {
				CheckTouch(Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position));
			}
		}

	}

	void CheckTouch(Vector3 wp) {
		
		if(canClick) {
			Vector2 touchPos = new Vector2(wp.x, wp.y);
			
			// A tap counts only if this object's 2D collider is the one found at the touch point.
			if(collider2D == Physics2D.OverlapPoint(touchPos)) {
				// Cleared at once so that a held touch does not fire again before the cooldown
				// runs out.
				canClick = false;

				GoTween tweenScaleUp = new GoTween(transform, 0.05f,
				                                   new GoTweenConfig()
				                                   .scale(scaleUp, false)
				                                   );
				GoTween tweenScaleDown = new GoTween(transform, 0.05f,
				                                     new GoTweenConfig()
				                                     .scale(scaleDown, false)
				                                     );
				GoTweenChain tweenChain = new GoTweenChain();
				tweenChain
					.append(tweenScaleUp)
					.append(tweenScaleDown);
				// Runs after the 0.1-second bounce: 0.05 seconds scaling up and 0.05 seconds
				// scaling down.
				tweenChain.setOnCompleteHandler(c => {
					// analytics
					string eventName = "weblinkClick";
					Dictionary<string, object> eventData = new Dictionary<string, object>();
					eventData.Add("playNum", PlayerPrefs.GetInt("plays"));
					eventData.Add("url", URL);
					UnityAnalytics.CustomEvent(eventName, eventData);
					
					Application.OpenURL(URL);
					tweenChain.destroy();
				});
				tweenChain.play();
			}

		}
	}
}
