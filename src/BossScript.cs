/*
 * Pops a boss character onto the HUD with a speech bubble, either as a short random remark that
 * hides itself or as a numbered tutorial step that stays up with a button. Start measures the
 * screen, parks the boss in the upper-right corner, shrinks every part to zero scale and
 * deactivates the object, so ShowBoss must reactivate and grow it. ShowBoss picks or builds the
 * text, positions the boss, and starts scale-up tweens whose completion handlers chain into
 * HideBoss and HideBossBubble. The showing flag blocks any new message until HideBoss's tween
 * finishes.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Prime31;

public class BossScript : MonoBehaviour
{
	/// <summary>
	/// Read only for powerupHUDFlip, which moves and mirrors the boss vertically.
	/// </summary>
	public GameScript gameScript;
	
	public GameObject bossBackground;
	public GameObject bossHead;
	public GameObject bossArm;
	
	public GameObject bossBubble;
	public GameObject bossBubbleTutorial;
	
	public GameObject bossTutorialButton;
	
	public TextMesh bossText;
	public TextMesh bossTextTutorial;
	
	public GameObject objectPlayer;
	
	public GameObject objectBar;
	public GameObject objectBarSetGreen;
	public GameObject objectBarGreen;
	public GameObject objectBarBlue;
	public SpriteRenderer objectBarRed;

	public GameObject objectPowerup;
	
	public GameObject objectWalkie;
	
	private List<string> messagesPositive = new List<string>();
	private List<string> messagesNegative = new List<string>();
	private List<string> messagesDemoted = new List<string>();

	/// <summary>
	/// Set when a message goes up and cleared only in HideBoss's completion handler; while it is
	/// true, ShowBoss does nothing.
	/// </summary>
	private bool showing;
	
	/// <summary>
	/// Original X scale of the tutorial text, so SetPosition can restore it or negate it when the
	/// boss faces left.
	/// </summary>
	private float bossTextScale;
	
	/// <summary>
	/// Looping arm swing; null means none exists. ShowBossArm creates it once and HideBossArm
	/// destroys and nulls it.
	/// </summary>
	private GoTweenChain tweenBossArmChain;
	
	/// <summary>
	/// Corner anchor 1.2 units inside the top-right edge; the other positions mirror or offset it.
	/// </summary>
	private float startPosX;
	private float startPosY;
	
	private float screenHalfWidth;
	private float screenHalfHeight;
	
	void Start ()
	{
		// orthographicSize is half the view height; for example, size 5 at aspect 1.333 gives a
		// half width of about 6.67 and a start of (5.47, 3.8).
		screenHalfHeight = Camera.main.orthographicSize;
		screenHalfWidth = screenHalfHeight * Camera.main.aspect;

		startPosX = screenHalfWidth - 1.2f;
		startPosY = screenHalfHeight - 1.2f;
	
		transform.position = new Vector3(startPosX, startPosY, transform.position.z);
		
		bossText.text = string.Empty;
		bossTextTutorial.text = string.Empty;
		
		bossBubble.transform.localScale = new Vector3 (0f, 0f, 0f);
		bossBubbleTutorial.transform.localScale = new Vector3 (0f, 0f, 0f);
		
		transform.localScale = new Vector3 (0f, 0f, 0f);
		
		gameObject.SetActive (false);
		
		bossArm.transform.localScale = new Vector3 (0f, 0f, 0f);
		bossArm.SetActive (false);
		
		bossTutorialButton.transform.localScale = new Vector3 (0f, 0f, 0f);
		bossTutorialButton.SetActive (false);
		
		// Must be read here, before any SetPosition call overwrites this scale.
		bossTextScale = bossTextTutorial.gameObject.transform.localScale.x;

		messagesPositive.Add ("GOOD\nWORK!");
		messagesPositive.Add ("NICE\nJOB!");
		messagesPositive.Add ("GOOD\nGOING!");
		messagesPositive.Add ("KEEP\nIT UP!");
		messagesPositive.Add ("GREAT\nJOB!");
		
		messagesNegative.Add ("WATCH\nIT!");
		messagesNegative.Add ("BE\nCAREFUL!");
		messagesNegative.Add ("LOOK\nOUT!");
		messagesNegative.Add ("SLOPPY\nWORK!");
		messagesNegative.Add ("DON'T PUSH\nYOUR LUCK!");
		
		messagesDemoted.Add ("DEMOTED!");
		messagesDemoted.Add ("THAT'S A\nDEMERIT!");
		messagesDemoted.Add ("LAZYBONES!");
	}

	void Update ()
	{

	}
	
	/// <summary>
	/// In a tutorial, message is the step (0 to 8); otherwise it picks a pool (1 positive, 2
	/// negative, 3 demoted). With empty text, percentage is the chance to speak, so 0.5 shows about
	/// half the time and 1 always shows. Non-empty text skips both choices. An unhandled message
	/// leaves text empty, so nothing appears.
	/// </summary>
	public void ShowBoss (int message, float percentage = 0.5f, string text = "", bool tutorial = false)
	{
		if (!showing) 
		{
			// Default facing; step 3 negates X on both so the boss and its button face the other
			// way.
			Vector3 tempScale = new Vector3(1f, 1f, 1f);
			Vector3 tempScaleButton = new Vector3(1f, 1f, 1f);
			
			// Reset on every call because SetPosition or the HUD flip may have moved the boss.
			transform.position = new Vector3(startPosX, startPosY, transform.position.z);
			
			if (text == string.Empty && UnityEngine.Random.value <= percentage) 
			{
				if (tutorial) 
				{
					// Captured by each step's completion lambda, which counts finished loops; each
					// case resets it.
					int count = 0;
					switch (message)
					{
					case 0:
						SetPosition("upper right");
						text = "WELCOME TO BUNGLE! I'M YOUR\nBOSS AND I'M HERE TO HELP!";
						break;
					case 1:
						SetPosition("lower right");					
						text = "YOU WILL RUN BACK AND FORTH\nGRABBING OBJECTS FOR YOUR JOB.";		
						
						count = 0;
						
						GoTween tweenScale1Up = new GoTween(objectPlayer.transform, 0.25f, new GoTweenConfig().scale(new Vector3(1.25f, 1.25f, 1f)));
						GoTween tweenScale1Down = new GoTween(objectPlayer.transform, 0.25f, new GoTweenConfig().scale(new Vector3(1f, 1f, 1f)));
						
						GoTweenChain tween1Chain = new GoTweenChain();
						tween1Chain.append(tweenScale1Up).append(tweenScale1Down);
							
						// Restarts until count reaches 4: four pulses of 0.5 s each. It then
						// destroys its own tweens.
						tween1Chain.setOnCompleteHandler(c => 
						{
							count++;
							if (count < 4)
							{
								tween1Chain.restart();
							}
							else
							{
								tweenScale1Up.destroy();
								tweenScale1Down.destroy();
								tween1Chain.destroy();
							}
						});
						
						tween1Chain.play();
						break;
					case 2:
						SetPosition("lower right");
						text = "ONCE YOU HAVE AN OBJECT, TAP ANYWHERE\nON THE SCREEN WHEN THE CURSOR IS\nABOVE A GREEN, BLUE, OR PURPLE BAR!";						
						
						count = 0;
						
						// The green highlight is shown only while the bar pulses and is hidden
						// again in the handler.
						objectBarSetGreen.SetActive (true);
						
						GoTween tweenScale2Up = new GoTween(objectBar.transform, 0.25f, new GoTweenConfig().scale(new Vector3(1.25f, 1.25f, 1f)));
						GoTween tweenScale2Down = new GoTween(objectBar.transform, 0.25f, new GoTweenConfig().scale(new Vector3(1f, 1f, 1f)));
						
						GoTweenChain tween2Chain = new GoTweenChain();
						tween2Chain.append(tweenScale2Up).append(tweenScale2Down);
							
						tween2Chain.setOnCompleteHandler(c => 
						{
							count++;
							if (count < 4)
							{
								tween2Chain.restart();
							}
							else
							{
								objectBarSetGreen.SetActive (false);
								tweenScale2Up.destroy();
								tweenScale2Down.destroy();
								tween2Chain.destroy();
							}
						});
						
						tween2Chain.play();
						break;
					case 3:
						SetPosition("lower left");
						tempScale = new Vector3(-1f, 1f, 1f);
						tempScaleButton = new Vector3(-1f, 1f, 1f);
						
						text = "BE CAREFUL! ONE MISS AND IT'S\nGAME OVER! THESE ARE DANGEROUS\nJOBS YOU'RE WORKING!";						
						break;
					case 4:
						SetPosition("lower right");
						
						text = "SCORE FIVE TIMES IN A ROW ON YOUR\nFIRST PASS TO ENTER AND STAY IN\nZONE MODE! THIS DOUBLES YOUR SCORE!";
						
						count = 0;
						
						objectBarSetGreen.SetActive (true);
						
						// The blue bar is swapped in while pulsing and swapped back when the loop
						// ends.
						objectBarGreen.SetActive (false);
						objectBarBlue.SetActive (true);
						
						GoTween tweenScale6Up = new GoTween(objectBar.transform, 0.25f, new GoTweenConfig().scale(new Vector3(1.25f, 1.25f, 1f)));
						GoTween tweenScale6Down = new GoTween(objectBar.transform, 0.25f, new GoTweenConfig().scale(new Vector3(1f, 1f, 1f)));
						
						GoTweenChain tween6Chain = new GoTweenChain();
						tween6Chain.append(tweenScale6Up).append(tweenScale6Down);
							
						tween6Chain.setOnCompleteHandler(c => 
						{
							count++;
							if (count < 4)
							{
								tween6Chain.restart();
							}
							else
							{
								objectBarSetGreen.SetActive (false);
								
								objectBarGreen.SetActive (true);
								objectBarBlue.SetActive (false);
								
								tweenScale6Up.destroy();
								tweenScale6Down.destroy();
								tween6Chain.destroy();
							}
						});
						
						tween6Chain.play();
						break;
					case 5:
						SetPosition("lower right");
						text = "AND DON'T DAWDLE! TAKE TOO LONG\nTO DO YOUR JOB AND YOU'LL BE\nDEMOTED WITH YOUR SCORE PENALIZED!";						
					
						count = 0;
						
						// Two 0.01 s colour tweens with 0.1 s gaps make one blink of 0.22 s. Eight
						// repeats blink the red bar for about 1.76 s.
						GoTween tweenScale3Up = new GoTween(objectBarRed, 0.01f, new GoTweenConfig().colorProp("color", new UnityEngine.Color(1, 1, 1, 0)));
						GoTween tweenScale3Down = new GoTween(objectBarRed, 0.01f, new GoTweenConfig().colorProp("color", new UnityEngine.Color(1, 1, 1, 1)));
						
						GoTweenChain tween3Chain = new GoTweenChain();
						tween3Chain.append(tweenScale3Up).appendDelay(0.1f).append(tweenScale3Down).appendDelay (0.1f);
							
						tween3Chain.setOnCompleteHandler(c => 
						{
							count++;
							if (count < 8)
							{
								tween3Chain.restart();
							}
							else
							{
								tweenScale3Up.destroy();
								tweenScale3Down.destroy();
								tween3Chain.destroy();
							}
						});
						
						tween3Chain.play();
						break;
					case 6:	
						SetPosition("mid right");					
						
						text = "LOOK HERE FOR POWERUPS! MOST\nWILL HELP YOU BUT WATCH OUT FOR\nSOME THAT MAKE YOUR LIFE HARDER!";						
						
						count = 0;
						
						objectPowerup.transform.localScale = new Vector3 (1f, 1f, 1f);
						// Starts 2 units past the left edge and crosses to 2 units past the right
						// edge over 6 s.
						objectPowerup.transform.position = new Vector3(-screenHalfWidth - 2f, objectPowerup.transform.position.y, objectPowerup.transform.position.z);
						
						GoTween tweenScale4Up = new GoTween(objectPowerup.transform, 6f, new GoTweenConfig().position(new Vector3(screenHalfWidth + 2f, objectPowerup.transform.position.y, objectPowerup.transform.position.z)));
						
						GoTweenChain tween4Chain = new GoTweenChain();
						tween4Chain.append(tweenScale4Up);
							
						tween4Chain.setOnCompleteHandler(c => 
						{
							tweenScale4Up.destroy();
							tween4Chain.destroy();
						});
						
						tween4Chain.play();
						break;
					case 7:
						SetPosition("lower right");
						
						text = "AND IF ANYONE TRIES TO GET\nIN YOUR WAY JUST GIVE THEM A SMACK!\nTHEY'LL CLEAR RIGHT OUT!";						
						
						count = 0;
						
						// Starts 3 units below the screen and rises to 0.3 below the edge. It
						// flips its X three times, then drops back out after about 4.5 s, and the
						// handler deactivates it.
						objectWalkie.transform.position = new Vector3(0f, -screenHalfHeight - 3f, objectWalkie.transform.position.z);
						objectWalkie.SetActive (true);
						
						GoTween tweenScale5Up = new GoTween(objectWalkie.transform, 1f, new GoTweenConfig().position(new Vector3(0f, -screenHalfHeight - 0.3f, objectWalkie.transform.position.z)));
						
						GoTween tweenScale51 = new GoTween(objectWalkie.transform, 0.001f, new GoTweenConfig().scale(new Vector3(-1f, 1f, 1f)));
						GoTween tweenScale52 = new GoTween(objectWalkie.transform, 0.001f, new GoTweenConfig().scale(new Vector3(1f, 1f, 1f)));
						GoTween tweenScale53 = new GoTween(objectWalkie.transform, 0.001f, new GoTweenConfig().scale(new Vector3(-1f, 1f, 1f)));
						
						GoTween tweenScale5Down = new GoTween(objectWalkie.transform, 1f, new GoTweenConfig().position(new Vector3(0f, -screenHalfHeight - 3f, objectWalkie.transform.position.z)));
						
						GoTweenChain tween5Chain = new GoTweenChain();
						tween5Chain.append(tweenScale5Up)
							.appendDelay(0.75f)
							.append(tweenScale51)
							.appendDelay(0.5f)
							.append(tweenScale52)
							.appendDelay(0.5f)
							.append(tweenScale53)
							.appendDelay(0.75f)
							.append(tweenScale5Down);
							
						tween5Chain.setOnCompleteHandler(c => 
						{
							objectWalkie.SetActive (false);
							tweenScale5Up.destroy();
							tweenScale51.destroy();
							tweenScale52.destroy();
							tweenScale53.destroy();
							tweenScale5Down.destroy();
							tween5Chain.destroy();
						});
						
						tween5Chain.play();
						break;
					case 8:
						SetPosition ("upper right");								
						text = "THAT ABOUT DOES IT! ENJOY\nBUNGLE AND BE THE\nBEST EMPLOYEE POSSIBLE!";
						break;
					}
				} 
				else 
				{
					switch (message)
					{
					case 1:
						// The integer Random.Range excludes its upper bound, so any entry can be
						// picked and the index stays in range.
						text = messagesPositive[UnityEngine.Random.Range (0, messagesPositive.Count)];
						break;
					case 2:
						text = messagesNegative[UnityEngine.Random.Range (0, messagesNegative.Count)];
						break;
					case 3:
						text = messagesDemoted[UnityEngine.Random.Range (0, messagesDemoted.Count)];
						break;
					}
				}
			}
			
			// Empty text means nothing is shown and showing stays false.
			if (text != string.Empty) 
			{
				showing = true;
				
				if (tutorial) 
				{
					bossTextTutorial.text = text;
				}
				else
				{
					bossText.text = text;
				}
				
				// Collapse first so every grow tween starts from zero.
				bossBubble.transform.localScale = new Vector3 (0f, 0f, 0f);
				bossBubbleTutorial.transform.localScale = new Vector3 (0f, 0f, 0f);
			
				transform.localScale = new Vector3 (0f, 0f, 0f);
			
				gameObject.SetActive (true);
			
				// This overrides the tutorial position and tempScale, including step 3's mirrored
				// X, and places the boss at the bottom right upside down.
				if (gameScript.powerupHUDFlip) 
				{
					tempScale = new Vector3(1f, -1f, 1f);
					transform.position = new Vector3(startPosX, -startPosY, transform.position.z);
				}

				// Timeline for a remark: the boss grows from 0 to 0.3 s, the bubble from 0.3 to
				// 0.6 s, the bubble shrinks from 1.1 to 1.4 s, and the boss shrinks from 1.4 to
				// 1.7 s. A tutorial boss stays up.
				Go.to (transform, 0.3f, new GoTweenConfig().scale (tempScale).setEaseType (GoEaseType.BackOut).onComplete (c => 
				{
					if (!tutorial) 
					{
						HideBoss (1.1f);
					}
				}));

				if (tutorial) 
				{					
					Go.to (bossBubbleTutorial.transform, 0.3f, new GoTweenConfig().setDelay (0.3f).scale (new Vector3(1f, 1f, 1f)).setEaseType (GoEaseType.BackOut).onComplete (c => {

					}));
				} 
				else 
				{					
					// The bubble shrinks 0.5 s after it finishes growing, which is before HideBoss
					// starts shrinking the boss.
					Go.to (bossBubble.transform, 0.3f, new GoTweenConfig().setDelay (0.3f).scale (new Vector3(1f, 1f, 1f)).setEaseType (GoEaseType.BackOut).onComplete (c => {
						HideBossBubble (0.5f);
					}));
				}
				
				if (tutorial) 
				{
					ShowBossArm();
					
					bossTutorialButton.transform.localScale = new Vector3 (0f, 0f, 0f);
					bossTutorialButton.SetActive (true);
					
					// The button grows last, after 0.6 s, and can be clicked only once its tween
					// completes.
					Go.to (bossTutorialButton.transform, 0.3f, new GoTweenConfig().setDelay (0.6f).scale (tempScaleButton).setEaseType (GoEaseType.BackOut).onComplete (c => {
						bossTutorialButton.GetComponent<BossButtonScript>().canClick = true;
					}));					
				}
			}
		}
	}
	
	/// <summary>
	/// Sets the boss scale, the tutorial text scale and the position together. The left cases
	/// negate X on both the boss and the text. An unknown string changes nothing.
	/// </summary>
	private void SetPosition (string position)
	{
		switch (position) 
		{
		case "upper right":			
			transform.localScale = new Vector3 (1f, 1f, 1f);
			bossTextTutorial.gameObject.transform.localScale = new Vector3 (bossTextScale, bossTextScale, bossTextScale);
			transform.position = new Vector3(startPosX, startPosY, transform.position.z);
			break;
		case "mid right":
			transform.localScale = new Vector3 (1f, 1f, 1f);
			bossTextTutorial.gameObject.transform.localScale = new Vector3 (bossTextScale, bossTextScale, bossTextScale);
			transform.position = new Vector3(startPosX, startPosY-1.25f, transform.position.z);
			break;
		case "lower right":
			transform.localScale = new Vector3 (1f, 1f, 1f);
			bossTextTutorial.gameObject.transform.localScale = new Vector3 (bossTextScale, bossTextScale, bossTextScale);
			// The lower positions sit 0.7 units above the mirrored start Y.
			transform.position = new Vector3(startPosX, -startPosY+0.7f, transform.position.z);
			break;
		case "lower left":
			transform.localScale = new Vector3 (-1f, 1f, 1f);
			bossTextTutorial.gameObject.transform.localScale = new Vector3 (-bossTextScale, bossTextScale, bossTextScale);
			transform.position = new Vector3(-startPosX, -startPosY+0.7f, transform.position.z);
			break;
		case "upper left":
			transform.localScale = new Vector3 (-1f, 1f, 1f);
			bossTextTutorial.gameObject.transform.localScale = new Vector3 (-bossTextScale, bossTextScale, bossTextScale);
			transform.position = new Vector3(-startPosX, startPosY, transform.position.z);
			break;
		}
	}

	/// <summary>
	/// The arm widens from zero over 0.5 s. The first call builds a -7° to 7° rotation whose
	/// handler reverses and replays it, so the arm swings until HideBossArm destroys it. Later
	/// calls replay the existing chain.
	/// </summary>
	private void ShowBossArm ()
	{
		bossArm.SetActive (true);
		
		bossArm.transform.localScale = new Vector3 (0f, 1f, 1f);
		
		Go.to (bossArm.transform, 0.5f, new GoTweenConfig().scale (new Vector3(1f, 1f, 1f)).onComplete (c => {
		}));

		if (tweenBossArmChain == null) 
		{
			bossArm.transform.localEulerAngles = new Vector3 (0f, 0f, -7f);
			
			GoTween tweenEntrance = new GoTween (bossArm.transform, 0.5f, new GoTweenConfig ().rotation (new Vector3 (0f, 0f, 7f)));
			
			tweenBossArmChain = new GoTweenChain ();
			tweenBossArmChain.append (tweenEntrance);
			
			tweenBossArmChain.setOnCompleteHandler (c => {
				tweenBossArmChain.reverse ();
				tweenBossArmChain.play ();
			});
			
			tweenBossArmChain.play ();
		} 
		else 
		{
			tweenBossArmChain.play ();
		}
	}
	
	/// <summary>
	/// Does nothing when no chain exists. Otherwise it stops the swing, drops the reference so the
	/// next ShowBossArm builds a fresh chain, and hides the arm.
	/// </summary>
	private void HideBossArm ()
	{
		if (tweenBossArmChain != null) 
		{
			tweenBossArmChain.pause ();
			tweenBossArmChain.destroy ();
			tweenBossArmChain = null;
			bossArm.SetActive (false);			
		}
	}
	
	/// <summary>
	/// Clearing showing in the completion handler is what lets the next ShowBoss through.
	/// </summary>
	public void HideBoss (float delay)
	{		
		Go.to (transform, 0.3f, new GoTweenConfig().setDelay (delay).scale (new Vector3(0f, 0f, 0f)).setEaseType (GoEaseType.BackIn).onComplete (c => {
			HideBossArm ();
			gameObject.SetActive (true);
			showing = false;
		}));
	}
	
	public void HideBossBubble (float delay)
	{		
		Go.to (bossBubble.transform, 0.3f, new GoTweenConfig().setDelay (delay).scale (new Vector3(0f, 0f, 0f)).setEaseType (GoEaseType.BackIn).onComplete (c => {
			// The text is cleared only after the shrink, so it stays readable while the bubble
			// collapses.
			bossText.text = string.Empty;
		}));
	}
	
	public void HideBossBubbleTutorial (float delay)
	{		
		Go.to (bossBubbleTutorial.transform, 0.3f, new GoTweenConfig().setDelay (delay).scale (new Vector3(0f, 0f, 0f)).setEaseType (GoEaseType.BackIn).onComplete (c => {
			// Tutorial counterpart: the text clears only once the bubble reaches zero.
			bossTextTutorial.text = string.Empty;
		}));
	}
}
