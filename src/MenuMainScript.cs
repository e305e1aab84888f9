/*
 * Drives the animated main menu. Start places the background, slides and buttons relative to the
 * camera's visible half-extents, then either snaps the elements to their resting spots or plays
 * staggered GoKit tweens that end with the play button growing in. GetStartPosition and
 * GetEndPosition are shared coordinate tables, keyed by element name, that most of the position
 * tweens and snaps read from. Update runs a click cooldown on canClick and rotates the speech
 * bubble through up to four kinds of message, and the Show/Hide pairs swap the main slide for the
 * credits, store, play or goals slide, turning canClick back on once the moving slide settles.
 * Start also builds the two goal grids by cloning the player's body prefabs, and SetExtraGoalsText
 * fills in the detail lines when an extra figure is picked; high scores, unlocks and one-shot
 * flags live in PlayerPrefs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Unity calls Awake, then Start, then Update every frame; Start relies on Awake having activated
/// the slides, and Update relies on the message list and bubble state that Start sets up.
/// </summary>
public class MenuMainScript : MonoBehaviour {

	/// <summary>
	/// Source of the bodies and bodiesExtra prefab lists that the two goal grids clone, and of
	/// their counts shown in the grid headers.
	/// </summary>
	public PlayerScript playerScript;
	/// <summary>
	/// Supplies the goal text for the bubble and the standard grid, the extra-goal count, and the
	/// per-goal text and limit tables used by SetExtraGoalsText.
	/// </summary>
	public GoalManagerScript goalManagerScript;

	public GameObject background;

	public GameObject buttonTwitter;
	public GameObject buttonFacebook;
	public GameObject buttonGoogle;
	public GameObject buttonTumblr;

	public GameObject buttonCredits;
	public GameObject buttonTutorial;
	public GameObject buttonStore;
	public GameObject buttonPlay;
	public GameObject buttonGoals;

	public TextMesh buttonGoalsStandard;
	public TextMesh buttonGoalsExtra;

	public GameObject leaderboardGameCenter;
	public GameObject leaderboardGooglePlay;
	public GameObject achievementsGooglePlay;
	public GameObject loginGooglePlay;
	public GameObject buttonMoreGames;

	public GameObject olly;
	public GameObject ollyBody;
	public GameObject logo;
	public GameObject ghostCrab;
	public GameObject speechBubble;
	/// <summary>
	/// Text inside speechBubble; ChangeBubble writes it either at once or after the shrink
	/// animation finishes.
	/// </summary>
	public TextMesh speechBubbleText;

	/// <summary>
	/// Slides are shown and hidden by moving them, not by deactivating them: slideMain rests at the
	/// origin, and the other four wait below the screen until a Show method brings them up to the
	/// origin.
	/// </summary>
	public GameObject slideMain;
	public GameObject slideCredits;
	public GameObject slideStore;
	public GameObject slidePlay;
	public GameObject slideGoals;

	public GameObject goalsExtra;
	public GameObject goalsStandard;

	public TextMesh goalsStandardTextJob;
	public TextMesh goalsStandardTextJobDropshadow;
	public TextMesh goalsStandardTextCount;
	public TextMesh goalsStandardTextCountDropshadow;

	/// <summary>
	/// Three text slots per list, addressed by index 0 to 2 in SetExtraGoalsText, so each list
	/// needs at least three entries and no extra goal may have more lines than that.
	/// </summary>
	public List<TextMesh> goalsExtraTextJob;
	public List<TextMesh> goalsExtraTextJobDropshadow;
	public TextMesh goalsExtraTextCount;
	public TextMesh goalsExtraTextCountDropshadow;

	/// <summary>
	/// Highlight that SetExtraGoalsText moves behind the selected extra figure and activates.
	/// </summary>
	public GameObject goalsExtraGlow;
	public GameObject goalsExtraLast;
	public float goalsExtraLastZ;

	/// <summary>
	/// Back buttons wait just past the left screen edge and slide in beside their slide.
	/// </summary>
	public GameObject backCredits;
	public GameObject backStore;
	public GameObject backPlay;
	public GameObject backGoals;

	public SoundScript soundScript;

	/// <summary>
	/// Gate on menu input; cleared while the bubble is swapping or during Start's skip path, and
	/// set again by tween callbacks or by the Update cooldown, whichever comes first.
	/// </summary>
	public bool canClick;
	/// <summary>
	/// Countdown in seconds while canClick is false; with its initializer of 5 the first animated
	/// load unlocks input after at most 5 seconds even if no callback does it first.
	/// </summary>
	public float clickTimer = 5.0f;
	public float clickTimerMax = 1.0f;

	/// <summary>
	/// Half the visible width and height in world units, filled in Start from the orthographic
	/// camera; every edge-relative position depends on them, so the position tables must not run
	/// before Start.
	/// </summary>
	public float screenHalfWidth;
	public float screenHalfHeight;

	/// <summary>
	/// Kept as a field so the completion handler can reverse and replay the same chain.
	/// </summary>
	public GoTweenChain tweenBackgroundColorChain;
	/// <summary>
	/// Read once, when the bop coroutine wakes after its 8 second wait; changing it later has no
	/// effect on a running bop.
	/// </summary>
	public bool doTweenBop = true;
	public GoTweenChain tweenChainOllyBop;
	/// <summary>
	/// Kind of the message currently shown: 1 is the jobs hint, 2 the next goal, 3 a random promo
	/// line, 4 a high score.
	/// </summary>
	private int bubbleMessage = 1;
	/// <summary>
	/// Seconds left before the bubble switches to the next message; reset to bubbleTimerMax after
	/// every switch.
	/// </summary>
	private float bubbleTimer = 4.0f;
	private float bubbleTimerMax = 4.0f;
	/// <summary>
	/// Stays true until the game pref triggers a start, after which Update stops both the
	/// auto-start check and the bubble rotation.
	/// </summary>
	private bool doUpdate = true;

	/// <summary>
	/// Store items hidden in Start when the classic high score is below their thresholds.
	/// </summary>
	public GameObject swag1;
	public GameObject swag2;
	public GameObject swag3;
	public GameObject storeDefault;
	public GameObject storeBought;

	public TextMesh highScoreClassic;
	public TextMesh highScoreClassicDropshadow;
	public TextMesh highScorePro;
	public TextMesh highScoreProDropshadow;
	public TextMesh highScoreSixSigma;
	public TextMesh highScoreSixSigmaDropshadow;

	/// <summary>
	/// When both flags are true, Start skips the Olly bop coroutine; skipMenuAnimation alone also
	/// selects the snap layout.
	/// </summary>
	private bool skipMenu;
	private bool skipMenuAnimation;
	/// <summary>
	/// Which score the next kind-4 message reports: 1 pro, 2 six sigma, anything else classic.
	/// </summary>
	private int bubbleScoreMessage;

	public TextMesh noAdsPrice;
	public TextMesh noAdsPriceDropshadow;

	/// <summary>
	/// Pool for message kind 3, filled once in Start with eight fixed lines plus one more when ads
	/// have not been bought.
	/// </summary>
	List<string> messageTextList = new List<string>();

	/// <summary>
	/// Every slide is switched on here so that all of them exist active before Start positions them
	/// off or on screen.
	/// </summary>
	void Awake () {

		slideMain.SetActive (true);
		slideCredits.SetActive (true);
		slideStore.SetActive (true);
		slidePlay.SetActive (true);
		slideGoals.SetActive (true);

	}

	/// <summary>
	/// Runs after Awake: lays out the screen, starts the background and music, builds the goal
	/// grids and messages, then picks the snap or animated intro.
	/// </summary>
	void Start () {

		// With an orthographic camera the size is half the visible height; multiplying by the
		// aspect gives half the width, e.g. size 5 at 16:9 gives 5 by about 8.89.
		screenHalfHeight = Camera.main.orthographicSize;
		screenHalfWidth = screenHalfHeight * Camera.main.aspect;

		// Aligns the background's top edge with the top of the screen: with half height 5 and a
		// background 20 units tall, its centre goes to y = 5 - 10 = -5, spanning -15 to 5.
		float backgroundHeight = background.renderer.bounds.size.y;
		background.SetActive (true);
		background.transform.position = new Vector3 (background.transform.position.x, (screenHalfHeight - (backgroundHeight / 2)), background.transform.position.z);

		// Matches the first colour of the chain so the first 5 second tween starts with no visible
		// jump.
		background.renderer.material.color = new Color(55/255f,169/255f,255/255f);

		// Three 5 second colour tweens on the same material play one after another, 15 seconds per
		// pass.
		GoTween tweenBackgroundColor1 = new GoTween(background.renderer.material, 5f, new GoTweenConfig().colorProp("color", new Color(55/255f,169/255f,255/255f)));
		GoTween tweenBackgroundColor2 = new GoTween(background.renderer.material, 5f, new GoTweenConfig().colorProp("color", new Color(27/255f,21/255f,212/255f)));
		GoTween tweenBackgroundColor3 = new GoTween(background.renderer.material, 5f, new GoTweenConfig().colorProp("color", new Color(138/255f,21/255f,212/255f)));

		tweenBackgroundColorChain = new GoTweenChain();
		tweenBackgroundColorChain.append(tweenBackgroundColor1).append(tweenBackgroundColor2).append(tweenBackgroundColor3);
		// On completion the chain is reversed and replayed, so the colour runs forward and back
		// indefinitely.
		tweenBackgroundColorChain.setOnCompleteHandler(c => {
			tweenBackgroundColorChain.reverse();
			tweenBackgroundColorChain.play();
		});
		tweenBackgroundColorChain.play();

		soundScript.PlayMusicTitle ();

		// Slide Credits
		slideCredits.transform.position = GetStartPosition("slidecredits", slideCredits.transform);
		// The four slides go below the screen at y = -screenHalfHeight - 5 and their back buttons
		// just past the left edge, ready for the Show methods to bring them in.
		backCredits.transform.position = GetStartPosition("back", backCredits.transform);
		
		// Slide Store
		slideStore.transform.position = GetStartPosition("slidestore", slideStore.transform);
		backStore.transform.position = GetStartPosition("back", backStore.transform);
		
		// Slide Play
		slidePlay.transform.position = GetStartPosition("slideplay", slidePlay.transform);
		backPlay.transform.position = GetStartPosition("back", backPlay.transform);

		// Slide Goals
		slideGoals.transform.position = GetStartPosition("slidegoals", slideGoals.transform);
		backGoals.transform.position = GetStartPosition("back", backGoals.transform);
		
		// Leaderboard Game Center
		leaderboardGameCenter.transform.position = GetEndPosition("leaderboard", leaderboardGameCenter.transform);

		// Google Login / Account Stuff
		leaderboardGooglePlay.transform.position = GetEndPosition("leaderboardandroid", leaderboardGooglePlay.transform);
		// These buttons keep their scene x and only have their y pinned near the top edge.
		achievementsGooglePlay.transform.position = GetEndPosition("leaderboardandroid", achievementsGooglePlay.transform);
		loginGooglePlay.transform.position = GetEndPosition("leaderboardandroid", loginGooglePlay.transform);

		// Social Buttons
		SetSocialButtons ();

		// Goals Standard
		BuildGoalsStandard ();
		
		// Goals Extra
		BuildGoalsExtra ();

		// Messages
		messageTextList.Add ("FOLLOW US ON\nTWITTER FOR NEWS\nAND UPDATES!");
		messageTextList.Add ("ENJOYING BUNGLE?\nBE SURE TO LIKE\nUS ON FACEBOOK!");
		messageTextList.Add ("ENJOYING BUNGLE?\nGIVE US A PLUS\nON GOOGLE+!");
		messageTextList.Add ("CHECK OUR OUR\nTUMBLR FOR NEW\nGAME ART!");
		messageTextList.Add ("HEAD OVER TO\nZENRONIA.EXAMPLE\nFOR MORE GAMES!");
		messageTextList.Add ("DRIVE TO HELL\nOUT NOW! DOWNLOAD\nNOW FOR FREE!");
		messageTextList.Add ("WANT MORE BUNGLE\nCONTENT? PLEASE\nRATE THIS APP!");
		messageTextList.Add ("BE SURE TO\nTELL YOUR FRIENDS\nABOUT BUNGLE!");

		// The ads reminder is added only while the ads product has no recorded purchase.
		if(Unibiller.GetPurchaseCount("com.zenronia.bungle.ads") == 0) {
			messageTextList.Add ("YOU CAN\nDISABLE ADS\nIN THE STORE!");
		}

		// High Score
		highScoreClassic.text = "BEST: " + PlayerPrefs.GetInt ("highscore");
		// Each score has a drop-shadow copy that must always carry the same string;
		// PlayerPrefs.GetInt returns 0 for a key never saved, so a new player sees BEST: 0.
		highScoreClassicDropshadow.text = highScoreClassic.text;
		highScorePro.text = "BEST: " + PlayerPrefs.GetInt ("highscorepro");
		highScoreProDropshadow.text = highScorePro.text;
		highScoreSixSigma.text = "BEST: " + PlayerPrefs.GetInt ("highscoresixsigma");
		highScoreSixSigmaDropshadow.text = highScoreSixSigma.text;

		// When returning from the menu or game, or when skipping the intro, everything is snapped
		// to its end position and input is blocked for 1 second by the Update cooldown instead of
		// waiting for tween callbacks.
		if (PlayerPrefs.GetInt ("menu") == 1 || PlayerPrefs.GetInt ("game") == 1 || skipMenuAnimation == true) {
			canClick = false;
			clickTimer = 1.0f;
			ghostCrab.transform.position = GetEndPosition("ghostcrab", ghostCrab.transform);
			buttonTumblr.transform.position = GetEndPosition("tumblr", buttonTumblr.transform);
			buttonGoogle.transform.position = GetEndPosition("google", buttonGoogle.transform);
			buttonFacebook.transform.position = GetEndPosition("facebook", buttonFacebook.transform);
			buttonTwitter.transform.position = GetEndPosition("twitter", buttonTwitter.transform);
			buttonMoreGames.transform.position = GetEndPosition("moregames", buttonMoreGames.transform);
			buttonCredits.transform.position = GetEndPosition("credits", buttonCredits.transform);
			buttonTutorial.transform.position = GetEndPosition("tutorial", buttonTutorial.transform);
			buttonStore.transform.position = GetEndPosition("store", buttonStore.transform);
			buttonGoals.transform.position = GetEndPosition("goals", buttonGoals.transform);
			olly.transform.position = GetEndPosition("olly", olly.transform);
			// Marks the rating prompt as already handled so the check in TweenPlay cannot fire for
			// this visit.
			PlayerPrefs.SetInt("showRatingPop", 1);
		}
		else {

			// Intro timeline: bottom buttons arrive between 0.25 and 1.35 seconds, Olly at 1.75
			// (then the bubble), the top-right buttons cascade from 2 seconds, and the ghost crab
			// lands at 3.25, which starts the play button and unlocks input at 3.75.
			TweenLogo();
			TweenCredits();
			TweenTutorial();
			TweenStore();
			TweenGoals();
			TweenOlly();
			TweenMoreGames();
			TweenTumblr();
			TweenGoogle();
			TweenFacebook();
			TweenTwitter();
			TweenGhostCrab();
			TweenDrabeDex();
			// Allows TweenPlay to offer the rating prompt once the play button is in.
			PlayerPrefs.SetInt("showRatingPop", 0);
		}

		// The menu flag is consumed here, so it forces the snap layout only for this one load.
		PlayerPrefs.SetInt ("menu", 0);

		// The bop coroutine is skipped only when both skip flags are set.
		if(skipMenuAnimation == true && skipMenu == true) {

		}
		else {
			StartCoroutine (TweenOllyBop ());
		}

		// Store //
		if (PlayerPrefs.GetInt ("highscore") < 110) {
			swag2.SetActive(false);
		}
		if (PlayerPrefs.GetInt ("highscore") < 130) {
			swag1.SetActive(false);
		}
		if (PlayerPrefs.GetInt ("highscore") < 150) {
			swag3.SetActive(false);
		}
		
		// The price label keeps its scene text unless the billing library reports a non-empty
		// localized price.
		if(!string.IsNullOrEmpty(Unibiller.GetPurchasableItemById("com.zenronia.bungle.ads").localizedPriceString)) {
			noAdsPrice.text = Unibiller.GetPurchasableItemById("com.zenronia.bungle.ads").localizedPriceString;
			noAdsPriceDropshadow.text = noAdsPrice.text;
		}

	}

	/// <summary>
	/// Runs every frame: the click cooldown, the auto-start check, the bubble rotation and the
	/// Escape quit.
	/// </summary>
	void Update () {

		// While input is blocked the timer counts down and unblocks it at zero; while input is
		// allowed the timer is held at its maximum, so every block starts with a full
		// clickTimerMax.
		if (canClick == false) {
			clickTimer -= Time.deltaTime;
			if(clickTimer <= 0) {
				canClick = true;
				clickTimer = clickTimerMax;
			}
		}
		else {
			clickTimer = clickTimerMax;
		}

		if (doUpdate == true) {

			// A saved game flag of 1 starts the game straight away through the play button's
			// MenuButtonScript, once only since doUpdate is cleared first.
			if (PlayerPrefs.GetInt ("game") == 1) {
				doUpdate = false;
				buttonPlay.GetComponent<MenuButtonScript> ().StartGame ();
			}

			if (canClick == true) {

				// The bubble only advances while it is visible and input is allowed, so a swap in
				// progress, which clears canClick, pauses the 4 second countdown.
				if (speechBubble.activeSelf == true) {
					bubbleTimer -= Time.deltaTime;
					if (bubbleTimer <= 0) {

						if (bubbleMessage == 1) {
							bubbleMessage = 2;
							ChangeBubble (2);
						} else if (bubbleMessage == 2) {
							bubbleMessage = 3;
							ChangeBubble (3);
						} else if (bubbleMessage == 3) {
							// The score message is only included once a classic score above 0
							// exists; otherwise the cycle goes 1, 2, 3, 1.
							if (PlayerPrefs.GetInt ("highscore") > 0) {
								bubbleMessage = 4;
								ChangeBubble (4);
							} else {
								bubbleMessage = 1;
								ChangeBubble (1);
							}
						} else if (bubbleMessage == 4) {
							bubbleMessage = 1;
							ChangeBubble (1);
						}

						bubbleTimer = bubbleTimerMax;

					}
				}

			}

		}

		// Escape quits only when the saved state string is exactly "mainmenu".
		if (Input.GetKeyUp (KeyCode.Escape) == true && PlayerPrefs.GetString ("state") == "mainmenu") {
			Application.Quit();
		}

	}

	/// <summary>
	/// Off-screen or resting coordinates an element starts from before it tweens in; each case
	/// keeps the transform's z, and a name with no case returns (0, 0, 0), z included.
	/// </summary>
	private Vector3 GetStartPosition(string element, Transform transform) {

		Vector3 position = new Vector3 (0, 0, 0);

		switch(element) {
			case "ghostcrab": 
			{
				position = new Vector3(-screenHalfWidth - 0.85f, screenHalfHeight - 0.8f, transform.position.z);
				break;
			}
			case "tumblr":
			case "google":
			case "facebook":
			case "twitter":
			case "moregames": 
			{
				// All five top-right buttons start at the same point just past the right edge;
				// their individual slots come only from GetEndPosition.
				position = new Vector3(screenHalfWidth + 0.7f, screenHalfHeight - 0.65f, transform.position.z);
				break;
			}
			case "credits":
			{
				// Bottom buttons use fixed x values and sit 1 unit below the bottom edge, so they
				// enter by moving straight up.
				position = new Vector3(-4.11f, -screenHalfHeight - 1.0f, transform.position.z);
				break;
			}
			case "tutorial":
			{
				position = new Vector3(-3.02f, -screenHalfHeight - 1.0f, transform.position.z);
				break;
			}
			case "store":
			{
				position = new Vector3(-1.95f, -screenHalfHeight - 1.0f, transform.position.z);
				break;
			}
			case "goals":
			{
				position = new Vector3(-1f, -screenHalfHeight - 1.0f, transform.position.z);
				break;
			}
			case "olly":
			{
				// Olly starts 2.5 units below the bottom edge.
				position = new Vector3(3.2f, -screenHalfHeight - 2.5f, transform.position.z);
				break;
			}
			case "slidemain":
			{
				// For the main slide the start is its on-screen resting place, the reverse of the
				// other slides.
				position = new Vector3(0, 0, transform.position.z);
				break;
			}
			case "slidecredits":
			case "slidestore":
			case "slideplay":
			case "slidegoals":
			{
				// The other slides wait 5 units below the bottom edge.
				position = new Vector3(0, -screenHalfHeight - 5, transform.position.z);
				break;
			}
			case "back":
			{
				// Back buttons start 0.75 left of the left edge and end 0.75 right of it, so they
				// slide in by 1.5 units.
				position = new Vector3(-screenHalfWidth - 0.75f, screenHalfHeight - 0.7f, transform.position.z);
				break;
			}
			case "drabedex":
			{
				position = new Vector3(-screenHalfWidth + 2.45f, screenHalfHeight + 1.0f, transform.position.z);
				break;
			}

		}

		return position;

	}

	/// <summary>
	/// On-screen or destination coordinates paired with GetStartPosition, with the same z handling
	/// and the same (0, 0, 0) for an unknown name.
	/// </summary>
	private Vector3 GetEndPosition(string element, Transform transform) {

		Vector3 position = new Vector3 (0, 0, 0);
		
		switch(element) {
			case "ghostcrab":
			{
				position = new Vector3(-screenHalfWidth + 0.85f, screenHalfHeight - 0.8f, transform.position.z);
				break;
			}
			case "moregames":
			{
				// The top-right slots step left by 0.85 from 0.7 in: with half width 8.89,
				// moregames is at x 8.19, tumblr 7.34, google 6.49, facebook 5.64 and twitter
				// 4.79.
				position = new Vector3(screenHalfWidth-0.7f, screenHalfHeight - 0.65f, transform.position.z);
				break;
			}
			case "tumblr":
			{
				position = new Vector3(screenHalfWidth-1.55f, screenHalfHeight - 0.65f, transform.position.z);
				break;
			}
			case "google":
			{
				position = new Vector3(screenHalfWidth-2.4f, screenHalfHeight - 0.65f, transform.position.z);
				break;
			}
			case "facebook":
			{
				position = new Vector3(screenHalfWidth-3.25f, screenHalfHeight - 0.65f, transform.position.z);
				break;
			}
			case "twitter":
			{
				position = new Vector3(screenHalfWidth-4.1f, screenHalfHeight - 0.65f, transform.position.z);
				break;
			}
			case "leaderboard":
			{
				// Leaderboard entries keep their current x and only take a y near the top edge.
				position = new Vector3(transform.position.x, screenHalfHeight - 0.65f, transform.position.z);
				break;
			}
			case "leaderboardandroid":
			{
				position = new Vector3(transform.position.x, screenHalfHeight - 0.55f, transform.position.z);
				break;
			}
			case "credits":
			{
				position = new Vector3(-4.1f, -2.2f, transform.position.z);
				break;
			}
			case "tutorial":
			{
				position = new Vector3(-3.02f, -2.2f, transform.position.z);
				break;
			}
			case "store":
			{
				position = new Vector3(-1.95f, -2.2f, transform.position.z);
				break;
			}
			case "goals":
			{
				position = new Vector3(-1f, -2.2f, transform.position.z);
				break;
			}
			case "olly":
			{
				position = new Vector3(3.2f, -1.25f, transform.position.z);
				break;
			}
			case "slidemain":
			{
				// The main slide's end position is below the screen, so tweening it here hides it;
				// tweening back to its start shows it again.
				position = new Vector3(0, -screenHalfHeight - 5, transform.position.z);
				break;
			}
			case "slidecredits":
			case "slidestore":
			case "slideplay":
			case "slidegoals":
			{
				position = new Vector3(0, 0, transform.position.z);
				break;
			}
			case "back":
			{
				position = new Vector3(-screenHalfWidth + 0.75f, screenHalfHeight - 0.7f, transform.position.z);
				break;
			}
			case "drabedex":
			{
				position = new Vector3(-screenHalfWidth + 2.45f, screenHalfHeight - 0.9f, transform.position.z);
				break;
			}
			
		}

		return position;

	}

	private void TweenLogo() {

	}

	/// <summary>
	/// The four bottom buttons share a 0.35 second move with delays of 0.25, 0.5, 0.75 and 1.0
	/// seconds, giving a left-to-right stagger.
	/// </summary>
	private void TweenCredits() {

		buttonCredits.transform.position = GetStartPosition ("credits", buttonCredits.transform);

		GoTween tween = Go.to (buttonCredits.transform, 0.35F, new GoTweenConfig()
		                             .setDelay(0.25f)
		                             .position(GetEndPosition ("credits", buttonCredits.transform))); 

	}

	private void TweenTutorial() {
	

		buttonTutorial.transform.position = GetStartPosition ("tutorial", buttonTutorial.transform);
		
		GoTween tween = Go.to (buttonTutorial.transform, 0.35F, new GoTweenConfig()
		                             .setDelay (0.5f)
		                             .position (GetEndPosition ("tutorial", buttonTutorial.transform))); 
	}

	private void TweenStore() {
		
		buttonStore.transform.position = GetStartPosition ("store", buttonStore.transform);
		
		GoTween tween = Go.to (buttonStore.transform, 0.35F, new GoTweenConfig()
		                             .setDelay (0.75f)
		                             .position (GetEndPosition ("store", buttonStore.transform))); 

	}

	private void TweenGoals() {

		buttonGoals.transform.position = GetStartPosition ("goals", buttonGoals.transform);
		
		GoTween tween = Go.to (buttonGoals.transform, 0.35F, new GoTweenConfig()
		                             .setDelay (1.0f)
		                             .position (GetEndPosition ("goals", buttonGoals.transform))); 
		
	}

	/// <summary>
	/// Play button and bubble are set to zero scale and deactivated first so they can grow in
	/// later; when Olly lands at 1.75 seconds the bubble is shown through TweenBubble.
	/// </summary>
	private void TweenOlly() {

		olly.transform.position = GetStartPosition ("olly", olly.transform);
		buttonPlay.transform.localScale = new Vector3(0.0f, 0.0f, 1.0f);
		buttonPlay.SetActive (false);
		speechBubble.transform.localScale = new Vector3(0.0f, 0.0f, 1.0f);
		speechBubble.SetActive (false);

		GoTween tween = Go.to (olly.transform, 0.50F, new GoTweenConfig()
		                             .setDelay (1.25f)
		                             .position (GetEndPosition ("olly", olly.transform))
		                             .onComplete(c => {
			{
				TweenBubble(); 	
			}
		})
		);

	}

	/// <summary>
	/// Starts 8 seconds after Start, when the intro has finished, and runs an endless small hop on
	/// Olly's body.
	/// </summary>
	private IEnumerator TweenOllyBop() {

		yield return new WaitForSeconds (8.0f);
	
		if (doTweenBop == true) {

			// The target positions are computed once from the body's local position at this
			// moment, so the hop always returns to that captured rest point.
			GoTween tweenOllyBop1 = new GoTween (ollyBody.transform, 0.05F, new GoTweenConfig()
			                                     .localPosition (new Vector3 (ollyBody.transform.localPosition.x, ollyBody.transform.localPosition.y-0.2f, ollyBody.transform.localPosition.z)));
			
			GoTween tweenOllyBop2 = new GoTween (ollyBody.transform, 0.05F, new GoTweenConfig()
			                                     .localPosition (new Vector3 (ollyBody.transform.localPosition.x, ollyBody.transform.localPosition.y, ollyBody.transform.localPosition.z)));
			
			tweenChainOllyBop = new GoTweenChain();
			// One cycle is a 0.05 second drop of 0.2 units, a 0.445 wait, a 0.05 rise and another
			// 0.445 wait, 0.99 seconds in all; restart on completion loops it.
			tweenChainOllyBop.append(tweenOllyBop1).appendDelay(0.445f).append(tweenOllyBop2).appendDelay(0.445f);
			tweenChainOllyBop.setOnCompleteHandler(c => {
				tweenChainOllyBop.restart();
			});
			tweenChainOllyBop.play();

		}

	}

	/// <summary>
	/// Called when the ghost crab lands: grows the play button with a BackOut overshoot, then
	/// allows input and refreshes the social buttons, since sign-in may have finished during the
	/// intro.
	/// </summary>
	private void TweenPlay() {

		buttonPlay.SetActive (true);

		GoTween tweenPlay = Go.to (buttonPlay.transform, 0.5f, new GoTweenConfig()
		                                 .scale (1.0f)
		                                 .setEaseType(GoEaseType.BackOut)
										 .onComplete(c => {
		{
			canClick = true;
			SetSocialButtons ();
			// Prompts at most once per visit, only when Start left the flag at 0 and UniRate
			// agrees.
			if(PlayerPrefs.GetInt ("showRatingPop") == 0 && UniRate.Instance.ShouldPromptForRating()) {
				PlayerPrefs.SetInt ("showRatingPop", 1);
				UniRate.Instance.PromptIfNetworkAvailable();
			}
		}
	}));

	}

	/// <summary>
	/// Shows the jobs hint with forceShow so the bubble grows in even though it is currently
	/// inactive.
	/// </summary>
	private void TweenBubble() {
		
		ChangeBubble (1, true);

	}

	/// <summary>
	/// After a 2 second wait the button slides in from the right edge; the chain destroys itself
	/// once it is done.
	/// </summary>
	private void TweenMoreGames() {

		buttonMoreGames.transform.position = GetStartPosition ("moregames", buttonMoreGames.transform);

		GoTween tweenMove = new GoTween (buttonMoreGames.transform, 0.20f, new GoTweenConfig()
		                             .position (GetEndPosition ("moregames", buttonMoreGames.transform)));  

		GoTweenChain tweenChain = new GoTweenChain();
		tweenChain.appendDelay(2.00f).append(tweenMove);
		tweenChain.setOnCompleteHandler(c => {
			tweenChain.destroy();
		});
		tweenChain.play();

	}

	/// <summary>
	/// Each later button follows the same path into the moregames slot and then hops one slot left
	/// at a time, so the buttons fan out like a cascade.
	/// </summary>
	private void TweenTumblr() {

		buttonTumblr.transform.position = GetStartPosition ("tumblr", buttonTumblr.transform);
		
		GoTween tweenMove1 = new GoTween (buttonTumblr.transform, 0.20f, new GoTweenConfig()
		                                 .position (GetEndPosition ("moregames", buttonTumblr.transform)));  

		GoTween tweenMove2 = new GoTween (buttonTumblr.transform, 0.20f, new GoTweenConfig()
		                                 .position (GetEndPosition ("tumblr", buttonTumblr.transform)));  

		GoTweenChain tweenChain = new GoTweenChain();
		tweenChain.appendDelay(2.00f).append(tweenMove1).appendDelay(0.10f).append(tweenMove2);
		tweenChain.setOnCompleteHandler(c => {
			tweenChain.destroy();
		});
		tweenChain.play();

	}

	private void TweenGoogle() {

		buttonGoogle.transform.position = GetStartPosition ("google", buttonGoogle.transform);
		
		GoTween tweenMove1 = new GoTween (buttonGoogle.transform, 0.20f, new GoTweenConfig()
		                                  .position (GetEndPosition ("moregames", buttonGoogle.transform)));  
		
		GoTween tweenMove2 = new GoTween (buttonGoogle.transform, 0.20f, new GoTweenConfig()
		                                  .position (GetEndPosition ("tumblr", buttonGoogle.transform)));  
		
		GoTween tweenMove3 = new GoTween (buttonGoogle.transform, 0.10f, new GoTweenConfig()
		                                  .position (GetEndPosition ("google", buttonGoogle.transform)));  

		GoTweenChain tweenChain = new GoTweenChain();
		tweenChain.appendDelay(2.00f).append(tweenMove1).appendDelay(0.10f).append(tweenMove2).appendDelay(0.10f).append(tweenMove3);
		tweenChain.setOnCompleteHandler(c => {
			tweenChain.destroy();
		});
		tweenChain.play();
	}

	private void TweenFacebook() {
		buttonFacebook.transform.position = GetStartPosition ("facebook", buttonFacebook.transform);
		
		GoTween tweenMove1 = new GoTween (buttonFacebook.transform, 0.20f, new GoTweenConfig()
		                                  .position (GetEndPosition ("moregames", buttonFacebook.transform)));  
		
		GoTween tweenMove2 = new GoTween (buttonFacebook.transform, 0.20f, new GoTweenConfig()
		                                  .position (GetEndPosition ("tumblr", buttonFacebook.transform)));  
		
		GoTween tweenMove3 = new GoTween (buttonFacebook.transform, 0.10f, new GoTweenConfig()
		                                  .position (GetEndPosition ("google", buttonFacebook.transform)));   

		GoTween tweenMove4 = new GoTween (buttonFacebook.transform, 0.10f, new GoTweenConfig()
		                                  .position (GetEndPosition ("facebook", buttonFacebook.transform)));   

		GoTweenChain tweenChain = new GoTweenChain();
		tweenChain.appendDelay(2.00f).append(tweenMove1).appendDelay(0.10f).append(tweenMove2).appendDelay(0.10f).append(tweenMove3).appendDelay(0.10f).append(tweenMove4);
		tweenChain.setOnCompleteHandler(c => {
			tweenChain.destroy();
		});
		tweenChain.play();
		
	}

	/// <summary>
	/// Longest of the cascade: 2.0 wait, 0.2 and 0.2 for the first two moves, three 0.1 hops and
	/// four 0.1 pauses, finishing at 3.1 seconds.
	/// </summary>
	private void TweenTwitter() {
		buttonTwitter.transform.position = GetStartPosition ("twitter", buttonTwitter.transform);
		
		GoTween tweenMove1 = new GoTween (buttonTwitter.transform, 0.20f, new GoTweenConfig()
		                                  .position (GetEndPosition ("moregames", buttonTwitter.transform)));  
		
		GoTween tweenMove2 = new GoTween (buttonTwitter.transform, 0.20f, new GoTweenConfig()
		                                  .position (GetEndPosition ("tumblr", buttonTwitter.transform)));  

		GoTween tweenMove3 = new GoTween (buttonTwitter.transform, 0.10f, new GoTweenConfig()
		                                  .position (GetEndPosition ("google", buttonTwitter.transform)));   
		
		GoTween tweenMove4 = new GoTween (buttonTwitter.transform, 0.10f, new GoTweenConfig()
		                                  .position (GetEndPosition ("facebook", buttonTwitter.transform)));   
		
		GoTween tweenMove5 = new GoTween (buttonTwitter.transform, 0.10f, new GoTweenConfig()
		                                  .position (GetEndPosition ("twitter", buttonTwitter.transform)));   

		GoTweenChain tweenChain = new GoTweenChain();
		tweenChain.appendDelay(2.00f).append(tweenMove1).appendDelay(0.10f).append(tweenMove2).appendDelay(0.10f).append(tweenMove3).appendDelay(0.10f).append(tweenMove4).appendDelay(0.10f).append(tweenMove5);
		tweenChain.setOnCompleteHandler(c => {
			tweenChain.destroy();
		});
		tweenChain.play();
		
	}

	/// <summary>
	/// The 2.75 second delay plus 0.5 second move makes this the last arrival, and its completion
	/// starts TweenPlay.
	/// </summary>
	private void TweenGhostCrab() {

		ghostCrab.transform.position = GetStartPosition ("ghostcrab", ghostCrab.transform);
		
		GoTween tween = Go.to (ghostCrab.transform, 0.50F, new GoTweenConfig()
		                             .setDelay (2.75f)
		                             .position (GetEndPosition ("ghostcrab", ghostCrab.transform))
		                             .onComplete(c => {
			{
				TweenPlay();
			}
		})
		);
		
	}

	private void TweenDrabeDex() {

	}

	/// <summary>
	/// Phase one shrinks or moves off the crab, bubble, main slide and play button over 0.5 seconds
	/// with BackIn; phase two, after a 0.5 delay, brings in the back button and the credits slide
	/// with BackOut, 1.0 second in total.
	/// </summary>
	public void ShowCredits() {

		GoTween tweenGhostCabIn = Go.to (ghostCrab.transform, 0.5f, new GoTweenConfig()
		                                   .position (GetStartPosition ("ghostcrab", ghostCrab.transform))
		                                   .setEaseType (GoEaseType.BackIn)
		                                   .onComplete (c => {
			{
			}
		})
		);

		GoTween tweenSpeechBubbleIn = Go.to (speechBubble.transform, 0.5f, new GoTweenConfig()
		                                       .scale (new Vector3 (0, 0, 0))
		                                       .setEaseType (GoEaseType.BackIn)
		                                       .onComplete (c => {
			{
				speechBubble.SetActive(false);
			}
		})
		);
		
		GoTween tweenSlideMainIn = Go.to (slideMain.transform, 0.5f, new GoTweenConfig()
		                                    .position (GetEndPosition ("slidemain", slideMain.transform))
		                                    .setEaseType (GoEaseType.BackIn)
		                                    .onComplete (c => {
			{
			
			}
		})
		);
		
		GoTween tweenPlayIn = Go.to (buttonPlay.transform, 0.5f, new GoTweenConfig()
		                               .scale (new Vector3 (0, 0, 0))
		                               .setEaseType (GoEaseType.BackIn)
		                               .onComplete (c => {
			{
				buttonPlay.SetActive(false);
			}
		})
		);
		
		// The delay lets the main slide get clear before the credits slide moves into its place.
		GoTween tweenBackCreditsOut = Go.to (backCredits.transform, 0.5f, new GoTweenConfig()
		                                        .setDelay (0.5f)
		                                        .position (GetEndPosition ("back", backCredits.transform))
		                                        .setEaseType(GoEaseType.BackOut)
		                                        .onComplete (c => {
			{
			
			}
		})
		);
		
		// Input comes back only once the credits slide has settled; this method sets canClick but
		// never clears it.
		GoTween tweenSlideCreditsOut = Go.to (slideCredits.transform, 0.5f, new GoTweenConfig()
		                                            .setDelay (0.5f)
		                                            .position (GetEndPosition ("slidecredits", slideCredits.transform))
		                                            .setEaseType(GoEaseType.BackOut)
		                                            .onComplete (c => {
			{
				canClick = true;
			}
		})
		);
		
	}

	/// <summary>
	/// Reverses ShowCredits: the back button and slide leave at once, and after 0.5 seconds the
	/// crab, bubble, main slide and play button return.
	/// </summary>
	public void HideCredits() {

		GoTween tweenGhostCabOut = Go.to (ghostCrab.transform, 0.5f, new GoTweenConfig()
		                                            .setDelay (0.5f)
		                                            .position (GetEndPosition ("ghostcrab", ghostCrab.transform))
		                                            .setEaseType (GoEaseType.BackOut)
		                                            .onComplete (c => {
			{
			
			}
		})
		);
		
		// The bubble and play button are reactivated before their grow tweens, since ShowCredits
		// deactivated them when they reached zero scale.
		speechBubble.SetActive (true);
		
		GoTween tweenSpeechBubbleOut = Go.to (speechBubble.transform, 0.5f, new GoTweenConfig()
		                                           .setDelay (0.5f)
		                                           .scale (new Vector3 (1.0f, 1.0f, 1.0f))
		                                           .setEaseType (GoEaseType.BackOut)
		                                           .onComplete (c => {
			{
			
			}
		})
		);
		
		GoTween tweenSlideMainOut = Go.to (slideMain.transform, 0.5f, new GoTweenConfig()
		                                         .setDelay (0.5f)
		                                         .position (GetStartPosition ("slidemain", slideMain.transform))
		                                         .setEaseType (GoEaseType.BackOut)
		                                         .onComplete (c => {
			{
			
			}
		})
		);
		
		buttonPlay.SetActive (true);
		
		GoTween tweenPlayOut = Go.to (buttonPlay.transform, 0.5f, new GoTweenConfig()
		                                    .setDelay (0.5f)
		                                    .scale (new Vector3 (1.0f, 1.0f, 1.0f))
		                                    .setEaseType (GoEaseType.BackOut)
		                                    .onComplete (c => {
			{
			
			}
		})
		);
		
		// Input returns when the credits slide finishes leaving at 0.5 seconds, while the main
		// slide is still arriving.
		GoTween tweenBackCreditsIn = Go.to (backCredits.transform, 0.5f, new GoTweenConfig()
		                                          .position (GetStartPosition ("back", backCredits.transform))
		                                          .setEaseType (GoEaseType.BackIn)
		                                          .onComplete (c => {
			{
				
			}
		})
		);
		
		GoTween tweenSlideoreditsIn = Go.to (slideCredits.transform, 0.5f, new GoTweenConfig()
		                                           .position (GetStartPosition ("slidecredits", slideCredits.transform))
		                                           .setEaseType (GoEaseType.BackIn)
		                                           .onComplete (c => {
			{
				canClick = true;
			}
		})
		);

	}

	/// <summary>
	/// Same two-phase swap as ShowCredits, using the store slide and its back button.
	/// </summary>
	public void ShowStore() {
		
		GoTween tweenGhostCabIn = Go.to (ghostCrab.transform, 0.5f, new GoTweenConfig()
		                                       .position (GetStartPosition ("ghostcrab", ghostCrab.transform))
		                                       .setEaseType (GoEaseType.BackIn)
		                                       .onComplete (c => {
			{
			}
		})
		);
		
		GoTween tweenSpeechBubbleIn = Go.to (speechBubble.transform, 0.5f, new GoTweenConfig()
		                                           .scale (new Vector3 (0, 0, 0))
		                                           .setEaseType (GoEaseType.BackIn)
		                                           .onComplete (c => {
			{
				speechBubble.SetActive(false);
			}
		})
		);
		
		GoTween tweenSlideMainIn = Go.to (slideMain.transform, 0.5f, new GoTweenConfig()
		                                        .position (GetEndPosition ("slidemain", slideMain.transform))
		                                        .setEaseType (GoEaseType.BackIn)
		                                        .onComplete (c => {
			{
				
			}
		})
		);
		
		GoTween tweenPlayIn = Go.to (buttonPlay.transform, 0.5f, new GoTweenConfig()
		                                   .scale (new Vector3 (0, 0, 0))
		                                   .setEaseType (GoEaseType.BackIn)
		                                   .onComplete (c => {
			{
				buttonPlay.SetActive(false);
			}
		})
		);
		
		GoTween tweenBackStoreOut = Go.to (backStore.transform, 0.5f, new GoTweenConfig()
		                                         .setDelay (0.5f)
		                                         .position (GetEndPosition ("back", backStore.transform))
		                                         .setEaseType(GoEaseType.BackOut)
		                                         .onComplete (c => {
			{
				
			}
		})
		);
		
		GoTween tweenSlideStoreOut = Go.to (slideStore.transform, 0.5f, new GoTweenConfig()
		                                          .setDelay (0.5f)
		                                          .position (GetEndPosition ("slidestore", slideStore.transform))
		                                          .setEaseType(GoEaseType.BackOut)
		                                          .onComplete (c => {
			{
				canClick = true;
			}
		})
		);
		
	}
	
	/// <summary>
	/// Same reversal as HideCredits for the store slide.
	/// </summary>
	public void HideStore() {
		
		GoTween tweenGhostCabOut = Go.to (ghostCrab.transform, 0.5f, new GoTweenConfig()
		                                        .setDelay (0.5f)
		                                        .position (GetEndPosition ("ghostcrab", ghostCrab.transform))
		                                        .setEaseType (GoEaseType.BackOut)
		                                        .onComplete (c => {
			{
				
			}
		})
		);
		
		speechBubble.SetActive (true);
		
		GoTween tweenSpeechBubbleOut = Go.to (speechBubble.transform, 0.5f, new GoTweenConfig()
		                                            .setDelay (0.5f)
		                                            .scale (new Vector3 (1.0f, 1.0f, 1.0f))
		                                            .setEaseType (GoEaseType.BackOut)
		                                            .onComplete (c => {
			{
				
			}
		})
		);
		
		GoTween tweenSlideMainOut = Go.to (slideMain.transform, 0.5f, new GoTweenConfig()
		                                         .setDelay (0.5f)
		                                         .position (GetStartPosition ("slidemain", slideMain.transform))
		                                         .setEaseType (GoEaseType.BackOut)
		                                         .onComplete (c => {
			{
				
			}
		})
		);
		
		buttonPlay.SetActive (true);
		
		GoTween tweenPlayOut = Go.to (buttonPlay.transform, 0.5f, new GoTweenConfig()
		                                    .setDelay (0.5f)
		                                    .scale (new Vector3 (1.0f, 1.0f, 1.0f))
		                                    .setEaseType (GoEaseType.BackOut)
		                                    .onComplete (c => {
			{
				
			}
		})
		);
		
		GoTween tweenBackStoreIn = Go.to (backStore.transform, 0.5f, new GoTweenConfig()
		                                        .position (GetStartPosition ("back", backStore.transform))
		                                        .setEaseType (GoEaseType.BackIn)
		                                        .onComplete (c => {
			{
				
			}
		})
		);
		
		GoTween tweenSlideStoresIn = Go.to (slideStore.transform, 0.5f, new GoTweenConfig()
		                                          .position (GetStartPosition ("slidestore", slideStore.transform))
		                                          .setEaseType (GoEaseType.BackIn)
		                                          .onComplete (c => {
			{
				canClick = true;
			}
		})
		);
		
	}

	/// <summary>
	/// Same swap for the play slide, except that the play button starts shrinking 0.1 seconds after
	/// the other elements.
	/// </summary>
	public void ShowPlay() {
		
		GoTween tweenGhostCabIn = Go.to (ghostCrab.transform, 0.5f, new GoTweenConfig()
		                                       .position (GetStartPosition ("ghostcrab", ghostCrab.transform))
		                                       .setEaseType (GoEaseType.BackIn)
		                                       .onComplete (c => {
			{
				
			}
		})
		);
		
		GoTween tweenSpeechBubbleIn = Go.to (speechBubble.transform, 0.5f, new GoTweenConfig()
		                                           .scale (new Vector3 (0, 0, 0))
		                                           .setEaseType (GoEaseType.BackIn)
		                                           .onComplete (c => {
			{
				speechBubble.SetActive(false);
			}
		})
		);
		
		GoTween tweenSlideMainIn = Go.to (slideMain.transform, 0.5f, new GoTweenConfig()
		                                        .position (GetEndPosition ("slidemain", slideMain.transform))
		                                        .setEaseType (GoEaseType.BackIn)
		                                        .onComplete (c => {
			{
				
			}
		})
		);
		
		GoTween tweenPlayIn = Go.to (buttonPlay.transform, 0.5f, new GoTweenConfig()
		                                   .setDelay (0.1f)
		                                   .scale (new Vector3 (0, 0, 0))
		                                   .setEaseType (GoEaseType.BackIn)
		                                   .onComplete (c => {
			{
				buttonPlay.SetActive(false);
			}
		})
		);
		
		GoTween tweenBackPlayOut = Go.to (backPlay.transform, 0.5f, new GoTweenConfig()
		                                        .setDelay (0.5f)
		                                        .position (GetEndPosition ("back", backPlay.transform))
		                                        .setEaseType(GoEaseType.BackOut)
		                                        .onComplete (c => {
			{
				
			}
		})
		);
		
		GoTween tweenSlidePlayOut = Go.to (slidePlay.transform, 0.5f, new GoTweenConfig()
		                                         .setDelay (0.5f)
		                                         .position (GetEndPosition ("slideplay", slidePlay.transform))
		                                         .setEaseType(GoEaseType.BackOut)
		                                         .onComplete (c => {
			{
				canClick = true;
			}
		})
		);
		
	}
	
	/// <summary>
	/// Same reversal as HideCredits for the play slide.
	/// </summary>
	public void HidePlay() {
		
		GoTween tweenGhostCabOut = Go.to (ghostCrab.transform, 0.5f, new GoTweenConfig()
		                                        .setDelay (0.5f)
		                                        .position (GetEndPosition ("ghostcrab", ghostCrab.transform))
		                                        .setEaseType (GoEaseType.BackOut)
		                                        .onComplete (c => {
			{
				
			}
		})
		);
		
		speechBubble.SetActive (true);
		
		GoTween tweenSpeechBubbleOut = Go.to (speechBubble.transform, 0.5f, new GoTweenConfig()
		                                            .setDelay (0.5f)
		                                            .scale (new Vector3 (1.0f, 1.0f, 1.0f))
		                                            .setEaseType (GoEaseType.BackOut)
		                                            .onComplete (c => {
			{
				
			}
		})
		);
		
		GoTween tweenSlideMainOut = Go.to (slideMain.transform, 0.5f, new GoTweenConfig()
		                                         .setDelay (0.5f)
		                                         .position (GetStartPosition ("slidemain", slideMain.transform))
		                                         .setEaseType (GoEaseType.BackOut)
		                                         .onComplete (c => {
			{
				
			}
		})
		);
		
		buttonPlay.SetActive (true);
		
		GoTween tweenPlayOut = Go.to (buttonPlay.transform, 0.5f, new GoTweenConfig()
		                                    .setDelay (0.5f)
		                                    .scale (new Vector3 (1.0f, 1.0f, 1.0f))
		                                    .setEaseType (GoEaseType.BackOut)
		                                    .onComplete (c => {
			{
				
			}
		})
		);
		
		GoTween tweenBackPlayIn = Go.to (backPlay.transform, 0.5f, new GoTweenConfig()
		                                       .position (GetStartPosition ("back", backPlay.transform))
		                                       .setEaseType (GoEaseType.BackIn)
		                                       .onComplete (c => {
			{
				
			}
		})
		);
		
		GoTween tweenSlidePlayIn = Go.to (slidePlay.transform, 0.5f, new GoTweenConfig()
		                                        .position (GetStartPosition ("slideplay", slidePlay.transform))
		                                        .setEaseType (GoEaseType.BackIn)
		                                        .onComplete (c => {
			{
				canClick = true;
			}
		})
		);
		
	}

	/// <summary>
	/// Like the other Show methods but Olly also leaves, starting at 0.5 seconds, so the goals
	/// slide and back button wait 1.0 second and input returns at 1.5.
	/// </summary>
	public void ShowGoals() {
		
		GoTween tweenGhostCabIn = Go.to (ghostCrab.transform, 0.5f, new GoTweenConfig()
		                                       .position (GetStartPosition ("ghostcrab", ghostCrab.transform))
		                                       .setEaseType (GoEaseType.BackIn)
		                                       .onComplete (c => {
			{
				
			}
		})
		);
		
		GoTween tweenSpeechBubbleIn = Go.to (speechBubble.transform, 0.5f, new GoTweenConfig()
		                                           .scale (new Vector3 (0, 0, 0))
		                                           .setEaseType (GoEaseType.BackIn)
		                                           .onComplete (c => {
			{
				speechBubble.SetActive(false);
			}
		})
		);
		
		GoTween tweenSlideMainIn = Go.to (slideMain.transform, 0.5f, new GoTweenConfig()
		                                        .position (GetEndPosition ("slidemain", slideMain.transform))
		                                        .setEaseType (GoEaseType.BackIn)
		                                        .onComplete (c => {
			{
				
			}
		})
		);
		
		GoTween tweenPlayIn = Go.to (buttonPlay.transform, 0.5f, new GoTweenConfig()
		                                   .setDelay (0.1f)
		                                   .scale (new Vector3 (0, 0, 0))
		                                   .setEaseType (GoEaseType.BackIn)
		                                   .onComplete (c => {
			{
				buttonPlay.SetActive(false);
			}
		})
		);
		
		// Olly goes back to his below-screen start with BackIn.
		GoTween tweenOlly = Go.to (olly.transform, 0.5f, new GoTweenConfig()
		                                 .setDelay (0.5f)
		                                 .position (GetStartPosition ("olly", olly.transform))
		                                 .setEaseType(GoEaseType.BackIn));

		GoTween tweenBackGoalsOut = Go.to (backGoals.transform, 0.5f, new GoTweenConfig()
		                                        .setDelay (1.0f)
		                                        .position (GetEndPosition ("back", backGoals.transform))
		                                        .setEaseType(GoEaseType.BackOut)
		                                        .onComplete (c => {
			{
				
			}
		})
		);
		
		GoTween tweenSlideGoalsOut = Go.to (slideGoals.transform, 0.5f, new GoTweenConfig()
		                                          .setDelay (1.0f)
		                                          .position (GetEndPosition ("slidegoals", slideGoals.transform))
		                                          .setEaseType(GoEaseType.BackOut)
		                                          .onComplete (c => {
			{
				canClick = true;
			}
		})
		);

	}
	
	/// <summary>
	/// Mirror of ShowGoals: Olly and the main elements return after 0.5 seconds, the play button
	/// after 1.0, and input returns when the goals slide has left at 0.5.
	/// </summary>
	public void HideGoals() {
		
		GoTween tweenGhostCabOut = Go.to (ghostCrab.transform, 0.5f, new GoTweenConfig()
		                                        .setDelay (0.5f)
		                                        .position (GetEndPosition ("ghostcrab", ghostCrab.transform))
		                                        .setEaseType (GoEaseType.BackOut)
		                                        .onComplete (c => {
			{
				
			}
		})
		);
		
		speechBubble.SetActive (true);
		
		GoTween tweenSpeechBubbleOut = Go.to (speechBubble.transform, 0.5f, new GoTweenConfig()
		                                            .setDelay (0.5f)
		                                            .scale (new Vector3 (1.0f, 1.0f, 1.0f))
		                                            .setEaseType (GoEaseType.BackOut)
		                                            .onComplete (c => {
			{
				
			}
		})
		);
		
		GoTween tweenSlideMainOut = Go.to (slideMain.transform, 0.5f, new GoTweenConfig()
		                                         .setDelay (0.5f)
		                                         .position (GetStartPosition ("slidemain", slideMain.transform))
		                                         .setEaseType (GoEaseType.BackOut)
		                                         .onComplete (c => {
			{
				
			}
		})
		);
		
		buttonPlay.SetActive (true);
		
		GoTween tweenPlayOut = Go.to (buttonPlay.transform, 0.5f, new GoTweenConfig()
		                                    .setDelay (1.0f)
		                                    .scale (new Vector3 (1.0f, 1.0f, 1.0f))
		                                    .setEaseType (GoEaseType.BackOut)
		                                    .onComplete (c => {
			{
				
			}
		})
		);
		
		// Olly returns to his resting spot at the same time as the main slide.
		GoTween tweenOlly = Go.to (olly.transform, 0.5f, new GoTweenConfig()
		                                 .setDelay (0.5f)
		                                 .position (GetEndPosition ("olly", olly.transform))
		                                 .setEaseType(GoEaseType.BackOut));
		
		GoTween tweenBackGoalsIn = Go.to (backGoals.transform, 0.5f, new GoTweenConfig()
		                                        .position (GetStartPosition ("back", backGoals.transform))
		                                        .setEaseType (GoEaseType.BackIn)
		                                        .onComplete (c => {
			{
				
			}
		})
		);
		
		GoTween tweenSlidePlayIn = Go.to (slideGoals.transform, 0.5f, new GoTweenConfig()
		                                        .position (GetStartPosition ("slidegoals", slideGoals.transform))
		                                        .setEaseType (GoEaseType.BackIn)
		                                        .onComplete (c => {
			{
				canClick = true;
			}
		})
		);
		
	}

	/// <summary>
	/// Deactivates and then destroys the menu's own GameObject, which ends this script and its
	/// coroutine.
	/// </summary>
	public void StartGame() {

		gameObject.SetActive (false);
		Destroy (this.gameObject);

	}

	/// <summary>
	/// Picks the text for a message kind and shows it: forceShow grows the bubble at once, an
	/// active bubble shrinks and regrows with the new text, and an inactive one only has its text
	/// replaced.
	/// </summary>
	public void ChangeBubble(int message = 0, bool forceShow = false) {

		// A message number with no case, such as the default 0, leaves the text empty.
		string messageText = string.Empty;

		switch (message) {
				
		case 1:
		{
			messageText = "CHECK THE JOBS MENU\nFOR HOW TO UNLOCK\nNEW CONTENT!";
			break;
		}
		case 2:
		{
			messageText = goalManagerScript.NextGoalText (true, true);
			break;
		}
		case 3:
		{
			// The integer Random.Range excludes its upper bound, so any index of the list can come
			// up.
			messageText = messageTextList[Random.Range(0,messageTextList.Count)];
			break;
		}
		case 4: 
		{
			// With bubbleScoreMessage at 0 the classic score is shown, then pro, then six sigma.
			switch(bubbleScoreMessage) {
				case 1: {
					messageText = "YOUR PRO\nHIGH SCORE\nIS " + PlayerPrefs.GetInt("highscorepro") + "!";
					break;
				}
				case 2: {
					messageText = "YOUR SIX SIGMA\nHIGH SCORE\nIS " + PlayerPrefs.GetInt("highscoresixsigma") + "!";
					break;
				}
				default: {
					messageText = "YOUR CLASSIC\nHIGH SCORE\nIS " + PlayerPrefs.GetInt("highscore") + "!";
					break;
				}
			}

			// The rotation only advances once the classic score reaches 50, so below that only the
			// classic score message appears.
			if(PlayerPrefs.GetInt("highscore") >= 50) {
				bubbleScoreMessage += 1;
				if(bubbleScoreMessage > 2) {
					bubbleScoreMessage = 0;
				}
			}
			break;
		}

		}

		// forceShow writes the text before growing, so the bubble never appears with stale text.
		if (forceShow == true) {

			speechBubbleText.text = messageText;
			speechBubble.SetActive (true);

			GoTween tweenBubbleShowUp = Go.to (speechBubble.transform, 0.5f, new GoTweenConfig ()
			                                         .scale (1.0f)
			                                         .setEaseType (GoEaseType.BackOut));

		} else {
			if(speechBubble.activeSelf == true) {

				canClick = false;
				
				// Input is blocked during the 0.5 second shrink; the callback restores it and sets
				// the captured text before the 0.5 second regrow.
				GoTween tweenBubbleGoDown = Go.to (speechBubble.transform, 0.5f, new GoTweenConfig ()
			                                         .scale (new Vector3 (0, 0, 0))
					                                 .setEaseType (GoEaseType.BackIn)
					                                 .onComplete(c => {
					
					canClick = true;
					
					speechBubbleText.text = messageText;
					speechBubble.SetActive (true);
					GoTween tweenBubbleShowUp = Go.to (speechBubble.transform, 0.5f, new GoTweenConfig ()
					                                         .scale (1.0f)
					                                         .setEaseType (GoEaseType.BackOut));
				}) );

			}
			else {
				// An inactive bubble only gets its text, which is shown the next time it is
				// activated.
				speechBubbleText.text = messageText;
			}
		}

	}

	/// <summary>
	/// The Game Center leaderboard is always hidden; the signed-in state chooses between showing
	/// the leaderboard and achievements buttons or the login button.
	/// </summary>
	private void SetSocialButtons() {
		
		leaderboardGameCenter.SetActive (false);
		
		if (Social.Active.localUser.authenticated) {
			leaderboardGooglePlay.SetActive (true);
			achievementsGooglePlay.SetActive (true);
			loginGooglePlay.SetActive (false);
		}
		else 
		{
			leaderboardGooglePlay.SetActive (false);
			achievementsGooglePlay.SetActive (false);
			loginGooglePlay.SetActive (true);
		}
		
	}

	/// <summary>
	/// Clones every standard body into a grid under goalsStandard, shows the first "unlock" of them
	/// in colour and the rest black, then hides the grid until the goals screen shows it.
	/// </summary>
	private void BuildGoalsStandard() {
		
		int unlocked = PlayerPrefs.GetInt ("unlock");
		int bodyColumn = 1;
		int bodyRow = 1;
		float bubbleX = 1.25f;
		// Centres the grid: with 14 bodies the start x is -(16 / 4 * 1.25) = -5, so column 1 is at
		// -3.75 and column 7 at 3.75.
		float bubbleXStartX = -((playerScript.bodies.Count + 2f) / 4f * bubbleX);
		
		goalsStandardTextCount.text = "STANDARD JOBS (" + unlocked + "/" + playerScript.bodies.Count + ")";
		goalsStandardTextCountDropshadow.text = goalsStandardTextCount.text;
		
		goalsStandardTextJob.text = goalManagerScript.NextGoalText(false, false);
		goalsStandardTextJobDropshadow.text = goalsStandardTextJob.text;
		
		for(int i = 0; i < playerScript.bodies.Count; i++) {
			
			// The clone only needs to look like the body, so the second part is switched off and
			// the animators are destroyed to keep the figure still.
			GameObject body = (GameObject)Instantiate(playerScript.bodies[i]);
			
			body.GetComponent<PlayerBodyScript>().body2.SetActive(false);
			
			foreach(var thisBody in body.GetComponentsInChildren<Animator>(true)) {
				Destroy(thisBody);
			}
			
			// Bodies are unlocked in list order: with unlock = 3, indices 0 to 2 keep their
			// colours and every later one turns black.
			if(i < unlocked) {
				
			}
			else {
				foreach(var thisBody in body.GetComponentsInChildren<SpriteRenderer>(true)) {
					thisBody.color = new Color(0,0,0);
				}
			}
			
			// Rows step down by 2 units from y -0.25 and step z by -5 each, so row 2 sits at y
			// -2.25 and z -10.
			body.transform.parent = goalsStandard.transform;
			body.transform.localPosition = new Vector3(bubbleXStartX + (bodyColumn*bubbleX), (1.75f - (bodyRow*2)), (bodyRow*-5));
			body.transform.localScale = new Vector3(0.5f, 0.5f, 1.0f);
			body.gameObject.SetActive(true);
			
			// Columns count 1 to 7 and then wrap, giving seven figures per row.
			if(bodyColumn % 7 == 0 && bodyColumn != 1) {
				bodyColumn = 1;
				bodyRow += 1;
			}
			else {
				bodyColumn += 1;
			}
			
		}
		
		// The whole grid is built while active and then hidden in one step.
		goalsStandard.SetActive (false);
		
	}
	
	/// <summary>
	/// Like BuildGoalsStandard but for the extra bodies, and each figure also gets a collider and a
	/// MenuGoalButtonScript so it can be tapped to show its goal details.
	/// </summary>
	private void BuildGoalsExtra() {
		
		int bodyColumn = 1;
		int bodyRow = 1;
		float bubbleX = 1.25f;
		// The start x is taken from the standard body count: with 12 bodies it is -(12 / 3 * 1.25)
		// = -5.
		float bubbleXStartX = -(playerScript.bodies.Count / 3f * bubbleX);
		GameObject playerExtra;
		MenuGoalButtonScript playerExtraButtonScript;
		BoxCollider2D boxCollider;
		
		goalsExtraTextCount.text = "EXTRA JOBS (" + goalManagerScript.ExtraGoalCount() + "/" + playerScript.bodiesExtra.Count + ")";
		goalsExtraTextCountDropshadow.text = goalsExtraTextCount.text;
		
		for(int i = 0; i < playerScript.bodiesExtra.Count; i++) {
			
			playerExtra = (GameObject)Instantiate(playerScript.bodiesExtra[i]);
			
			playerExtra.GetComponent<PlayerBodyScript>().body2.SetActive(false);
			
			foreach(var thisBody in playerExtra.GetComponentsInChildren<Animator>(true)) {
				Destroy(thisBody);
			}
			
			// Each extra figure keeps its colours only when its own "unlockExtra" plus index pref
			// equals 1.
			if(PlayerPrefs.GetInt ("unlockExtra" + i) != 1) {
				foreach(var thisBody in playerExtra.GetComponentsInChildren<SpriteRenderer>(true)) {
					thisBody.color = new Color(0,0,0);
				}
			}
			
			playerExtra.transform.parent = goalsExtra.transform;
			playerExtra.transform.localPosition = new Vector3(bubbleXStartX + (bodyColumn*bubbleX), (1.25f - (bodyRow*1.75f)), (bodyRow*-5));
			playerExtra.transform.localScale = new Vector3(0.5f, 0.5f, 1.0f);
			
			// A 3 by 3 local collider gives each figure a tap area; at the 0.5 scale set above
			// that is 1.5 by 1.5 relative to the parent.
			boxCollider = (BoxCollider2D)playerExtra.AddComponent(typeof(BoxCollider2D));
			boxCollider.size = new Vector2(3.0f, 3.0f);
			
			// The button script gets a back reference to this menu and the body's index; scaleUp
			// is 0.6 * 1.25 = 0.75.
			playerExtraButtonScript = (MenuGoalButtonScript)playerExtra.AddComponent(typeof(MenuGoalButtonScript));
			playerExtraButtonScript.menuMainScript = this;
			playerExtraButtonScript.extraID = i;
			playerExtraButtonScript.scaleDown = 0.6f;
			playerExtraButtonScript.scaleUp = playerExtraButtonScript.scaleDown * 1.25f;
			
			playerExtra.gameObject.SetActive(true);

			// Eight figures per row here, with rows 1.75 units apart starting at y -0.5.
			if(bodyColumn % 8 == 0 && bodyColumn != 1) {
				bodyColumn = 1;
				bodyRow += 1;
			}
			else {
				bodyColumn += 1;
			}
		}
		
	}

	/// <summary>
	/// Fills the three job text slots for extra goal index and moves the glow behind the chosen
	/// figure; the tapped figure passes its own GameObject.
	/// </summary>
	public void SetExtraGoalsText(int index, GameObject playerExtra) {

		// All slots are emptied and the colour reset first, since a goal with fewer lines than the
		// last one shown would otherwise leave old text behind.
		goalsExtraTextJob[0].text = string.Empty;
		goalsExtraTextJob[1].text = string.Empty;
		goalsExtraTextJob[2].text = string.Empty;

		goalsExtraTextJobDropshadow[0].text = string.Empty;
		goalsExtraTextJobDropshadow[1].text = string.Empty;
		goalsExtraTextJobDropshadow[2].text = string.Empty;

		goalsExtraTextJob [0].color = new Color (204/255f,255/255f,0/255f);
		goalsExtraTextJob [1].color = new Color (204/255f,255/255f,0/255f);
		goalsExtraTextJob [2].color = new Color (204/255f,255/255f,0/255f);

		// Each line i of the goal goes into slot i, and the += only appends to the empty string
		// set above.
		for(int i = 0 ; i < goalManagerScript.goalExtraText[index].Count ; i++ ) {
			int thisI = i;
			// A single-line goal goes into the middle slot 1 so it sits centred.
			if( goalManagerScript.goalExtraText[index].Count == 1 ) {
				thisI = 1;
			}
			goalsExtraTextJob[thisI].text += goalManagerScript.goalExtraText[index][i];

			// A line is complete when its saved counter, keyed as unlockExtraCount, index, dash,
			// i, reaches its limit; it is then prefixed and turned white.
			if(PlayerPrefs.GetInt ("unlockExtraCount" + index + "-" + i) >= goalManagerScript.goalExtraLimit[index][i]) {
				goalsExtraTextJob[thisI].text = "COMPLETE! - " + goalsExtraTextJob[thisI].text;
				goalsExtraTextJob[thisI].color = Color.white;
			}
			else {
				// Unfinished lines with a limit above 1 get a progress suffix, for example "
				// (3/10)" with a count of 3 and a limit of 10, except for the index and line pairs
				// listed here, which get none.
				if(goalManagerScript.goalExtraLimit[index][i] > 1) {
					if(index == 0 && i == 0) {

					}
					else if(index == 0 && i == 1) {

					}
					else if(index == 1 && i == 1) {

					}
					else if(index == 4 && i == 0) {

					}
					else if(index == 5 && i == 1) {

					}
					else if((index == 8 && i == 0) || (index == 9 && i == 1) || (index == 13 && i == 0) || (index == 13 && i == 1)) {

					}
					else {
						goalsExtraTextJob[thisI].text += " (" + PlayerPrefs.GetInt ("unlockExtraCount" + index + "-" + i) + "/" + goalManagerScript.goalExtraLimit[index][i] + ")";
					}
				}
			}

			goalsExtraTextJobDropshadow[thisI].text = goalsExtraTextJob[thisI].text;
		}

		// The middle slot uses the smaller size 25 when it shares space with other lines and 30
		// when it holds a single line.
		if (goalManagerScript.goalExtraText [index].Count > 1) {
			goalsExtraTextJob [1].fontSize = 25;
			goalsExtraTextJobDropshadow [1].fontSize = 25;
		} else {
			goalsExtraTextJob [1].fontSize = 30;
			goalsExtraTextJobDropshadow [1].fontSize = 30;
		}

		// The glow copies the figure's local position with z 5 units larger.
		goalsExtraGlow.transform.localPosition = new Vector3 (playerExtra.transform.localPosition.x, playerExtra.transform.localPosition.y, playerExtra.transform.localPosition.z + 5);
		goalsExtraGlow.SetActive (true);

	}

}
