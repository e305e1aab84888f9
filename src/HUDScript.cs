/*
 * Places the score counter, the countdown text and the pause button relative to the edges of an
 * orthographic camera view, and keeps the score text and its drop shadow in step. It also plays a
 * "3, 2, 1, GO!" countdown. Start calls ReadyTimer, which leaves the countdown hidden at zero
 * scale showing "3", and ShowTimer then runs the chained tweens. HUDFlip mirrors the layout
 * vertically.
 */
using UnityEngine;

public class HUDScript : MonoBehaviour {
	
	public SoundScript soundScript;
	
	public TextMesh scoreCounter;
	public TextMesh scoreCounterDropShadow;

	public TextMesh textMain;
	public TextMesh textMainDropshadow;
	/// <summary>
	/// The full-size scale of the countdown text, read in Start before ReadyTimer shrinks it to
	/// zero; the grow tweens animate back to this value.
	/// </summary>
	public float textMainScale;

	public GameObject pauseButton;
	
	private float screenHalfWidth;
	private float screenHalfHeight;
	
	void Start () {
		// orthographicSize is half the view height in world units, and multiplying by the aspect
		// ratio gives half the width, so the offsets below are measured from the top-left corner.
		screenHalfHeight = Camera.main.orthographicSize;
		screenHalfWidth = screenHalfHeight * Camera.main.aspect;

		scoreCounter.transform.position = new Vector3( -screenHalfWidth + 1.1f, screenHalfHeight - 0.9f , scoreCounter.transform.position.z);

		textMain.transform.position = new Vector3(textMain.transform.position.x, screenHalfHeight - 1.9f, textMain.transform.position.z);
		// This must run before ReadyTimer on the next line, which sets the scale to zero;
		// otherwise zero would be recorded as the full size.
		textMainScale = textMain.transform.localScale.x;

		pauseButton.transform.position = new Vector3(-screenHalfWidth + 0.57f, screenHalfHeight - 0.75f , pauseButton.transform.position.z);

		ReadyTimer();
	}

	void Update () {
		
	}
	
	public void UpdateScore(int scoreSount) {
		scoreCounter.text = scoreSount.ToString(); 
		scoreCounterDropShadow.text = scoreCounter.text;
	}


	/// <summary>
	/// Puts the countdown back to its starting state, which ShowTimer relies on because its first
	/// tween only grows the text and never sets "3".
	/// </summary>
	public void ReadyTimer() {
		textMain.gameObject.SetActive(false);
		textMain.transform.localScale = new Vector3 (0, 0, 0);
		textMain.text = "3";
		textMainDropshadow.text = textMain.text;
	}

	/// <summary>
	/// Each step grows the text over 0.15 s and plays a sound when it lands, holds for 0.5 s, then
	/// shrinks over 0.15 s. The next number is set when the shrink completes, while the text is
	/// invisible at scale 0. Four steps of 0.8 s make the whole countdown 3.2 s.
	/// </summary>
	public void ShowTimer(){ 
		textMain.gameObject.SetActive(true);
		GoTweenChain readyChain = new GoTweenChain();

		//3
		GoTween tween3a = new GoTween(textMain.transform, 0.15f, new GoTweenConfig()
		                              .scale(textMainScale)
		                              .setEaseType(GoEaseType.BackOut)
		                              .onComplete( c => {
			soundScript.PlaySoundCount1();
		}));
		
		GoTween tween3b = new GoTween(textMain.transform, 0.15f, new GoTweenConfig()
		                              .scale(0)
		                              .setEaseType(GoEaseType.BackIn)
		                              .onComplete( c => {
			textMain.text = "2";
			textMainDropshadow.text = textMain.text;
		}));

		//2
		GoTween tween2a = new GoTween(textMain.transform, 0.15f, new GoTweenConfig()
		                              .scale(textMainScale)
		                              .setEaseType(GoEaseType.BackOut)
		                              .onComplete( c => {
			soundScript.PlaySoundCount1();
		}));
		
		GoTween tween2b = new GoTween(textMain.transform, 0.15f, new GoTweenConfig()
		                              .scale(0)
		                              .setEaseType(GoEaseType.BackIn)
		                              .onComplete( c => {
			textMain.text = "1";
			textMainDropshadow.text = textMain.text;
		}));

		//1
		GoTween tween1a = new GoTween(textMain.transform, 0.15f, new GoTweenConfig()
		                              .scale(textMainScale)
		                              .setEaseType(GoEaseType.BackOut)
		                              .onComplete( c => {
			soundScript.PlaySoundCount1();
		}));
		
		GoTween tween1b = new GoTween(textMain.transform, 0.15f, new GoTweenConfig()
		                              .scale(0)
		                              .setEaseType(GoEaseType.BackIn)
		                              .onComplete( c => {
			textMain.text = "GO!";
			textMainDropshadow.text = textMain.text;
		}));
		
		//go!
		GoTween tweenGoa = new GoTween(textMain.transform, 0.15f, new GoTweenConfig()
		                               .scale(textMainScale)
		                               .setEaseType(GoEaseType.BackOut)
		                               .onComplete( c => {
			soundScript.PlaySoundCount2();
		}));
		
		GoTween tweenGob = new GoTween(textMain.transform, 0.15f, new GoTweenConfig()
		                               .scale(0)
		                               .setEaseType(GoEaseType.BackIn)
		                               .onComplete( c => {
		}));

		readyChain.append(tween3a).appendDelay(0.5f).append(tween3b).append(tween2a).appendDelay(0.5f).append(tween2b).append(tween1a).appendDelay(0.5f).append(tween1b).append(tweenGoa).appendDelay(0.5f).append(tweenGob);
		
		// Hides the text and destroys the chain once the last shrink ends, so each ShowTimer call
		// builds a fresh chain.
		readyChain.setOnCompleteHandler(c => {
			textMain.gameObject.SetActive(false);
			readyChain.destroy();
		});
		
		readyChain.play();
	}

	/// <summary>
	/// Every call negates the y positions and the score's y scale, whatever flip holds, so two
	/// calls restore the original layout.
	/// </summary>
	public void HUDFlip(bool flip) {

		pauseButton.transform.position = new Vector3(pauseButton.transform.position.x, -pauseButton.transform.position.y, pauseButton.transform.position.z);

		scoreCounter.gameObject.transform.position = new Vector3(scoreCounter.gameObject.transform.position.x, -scoreCounter.gameObject.transform.position.y, scoreCounter.gameObject.transform.position.z);
		scoreCounter.gameObject.transform.localScale = new Vector3(scoreCounter.gameObject.transform.localScale.x, -scoreCounter.gameObject.transform.localScale.y, scoreCounter.gameObject.transform.localScale.z);
	}
}
