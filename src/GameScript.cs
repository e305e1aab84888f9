/*
 * Runs one round of a timing game and the state around it. Start reads unlock flags from
 * PlayerPrefs to build the active sprite, body, scene and colour lists, a stage order and a pool
 * of eight items. Each frame, Update accepts at most one click and counts down power-up timers.
 * CheckAction tests the arrow against the bar: a hit throws a pooled item, scores, and raises
 * difficulty, and every hitCountMax hits a delayed StageCheck moves to the next stage. A miss ends
 * the round through a chain of delayed coroutines, which can offer a continue, unless a mulligan
 * is held.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using XnaFan;

public class GameScript : MonoBehaviour {
	public ArrowScript arrowScript;
	public BackgroundScript backgroundScript;
	public BarScript barScript;
	public HUDScript hudScript;
	public PlayerScript playerScript;
	public PowerupScript powerupScript;
	public SoundScript soundScript;
	public BossScript bossScript;
	public WalkieScript walkieScript;
	
	public MenuPauseButtonScript pauseButtonScript;
	public MenuGameOverScript menuGameOverScript;
	
	public GoalManagerScript goalManagerScript;
	
	public ItemScript itemScript;
	public MenuContinueScript menuContinueScript;
	
	public Transform transformTarget;
	public GameObject prefabItem;
	
	public GameObject barGreen;
	public GameObject barRed;
	
	public GameObject actionButton;
	public ActionButtonScript actionButtonScript;
	
	public bool gameMenu;
	public bool gameTutorial;
	public bool gamePlay;
	
	public bool gameOver;
	/// <summary>
	/// Grows by scaled seconds while gameOver is set.
	/// </summary>
	public float gameOverTimer;
	
	/// <summary>
	/// Indices into the active scene lists, built in Start as 0 to unlockTotal-1; stageNum is a
	/// position in this list.
	/// </summary>
	private List<int> stageList = new List<int>();
	
	public bool playerCarrying;
	
	public int tutorialNum;
	
	/// <summary>
	/// Parallel to gameStageList, with one entry per scored hit: the points it gave and the
	/// stageNum it was scored on. Demoted pops the last five from both.
	/// </summary>
	private List<int> gameScoreList = new List<int>();
	private List<int> gameStageList = new List<int>();
	
	/// <summary>
	/// Counts consecutive hits where the arrow passed at most once. With zoneHitCountMax 5, the
	/// fourth such hit makes it 4, and 4+1 == 5 starts the zone.
	/// </summary>
	public int zoneHitCount;
	public int zoneHitCountMax = 5;
	
	public int demotedCount;
	
	public bool powerupZone;
	public bool powerupZoneMega;
	public bool powerupMulligan;
	private bool powerupCrystalBall;
	/// <summary>
	/// Counts down from the max while the crystal ball is on and is refilled each time it is
	/// activated; the other power-up timers below work the same way.
	/// </summary>
	private float powerupCrystalBallTimer = 7f;
	private float powerupCrystalBallTimerMax = 7f;
	public bool powerupHUDFlip;
	private float powerupHUDFlipTimer = 7f;
	private float powerupHUDFlipTimerMax = 7f;
	public bool powerupSlowTime;
	private float powerupSlowTimeTimer = 3.5f;
	private float powerupSlowTimeTimerMax = 3.5f;
	private bool powerupEarthquake;
	/// <summary>
	/// Set to 3 by PowerupEarthquake each time, so it has no separate max field.
	/// </summary>
	private float powerupEarthquakeTimer = 3f;

	
	private int stageNum;
	private int scoreCount;
	private int scorePowerupCount;
	public int scoreBonkCount;
	private int scoreZoneCount;
	private int scoreZoneHitCount;
	private int scoreMegaZoneCount;
	
	/// <summary>
	/// Hits within the current stage. StageCheck rolls it over at hitCountMax, and
	/// DifficultyIncrease reads it before that increment.
	/// </summary>
	private int hitCount;
	private int hitCountMax = 5;
	
	/// <summary>
	/// Stages completed this round; Demoted does not lower it. It gates the walkie and the size of
	/// speed steps.
	/// </summary>
	private int sceneCount;
	
	/// <summary>
	/// Passed to barScript calls and replaced on each hit by the value barScript.DifficultyIncrease
	/// returns.
	/// </summary>
	private int barMode = 1;
	
	
	/// <summary>
	/// Kept at 2.5 or more by ChangeSpeed and pushed to the arrow and player.
	/// </summary>
	private float moveSpeed = 3f;
	
	/// <summary>
	/// Throws since the last success; it picks the throw sound. itemList is the item pool:
	/// ItemThrow takes from its end and ItemReset puts items back.
	/// </summary>
	private int throwCount;
	private List<ItemScript> itemList = new List<ItemScript>();
	
	private int unlock;
	
	/// <summary>
	/// After a handled click, clicks are ignored for 0.25 seconds of scaled time; under slow time
	/// (timeScale 0.5) that is 0.5 real seconds.
	/// </summary>
	private bool canClick = true;
	private float clickTimer = 0.25f;
	private float clickTimerMax = 0.25f;
	
	public List<GoTweenChain> tweenChains = new List<GoTweenChain>();
	
	/// <summary>
	/// Allows one continue per round; ContinueGame clears it, so a second game over goes straight
	/// to the end screen.
	/// </summary>
	bool canContinue = true;
	
	Vector3 cameraPosition;
	
	void Awake () {
		// Saved once so every shake tween can put the camera back exactly.
		cameraPosition = Camera.main.transform.position;
	}
	
	void Start () {
		// The green bar stays hidden until the player carries an item.
		barGreen.SetActive(false);
		goalManagerScript.Build();
		
		unlock = PlayerPrefs.GetInt("unlock");
		
		// Clamped so the loop stays within backgroundScript.scenes. The same i also indexes
		// sprites, bodies and colors, so those lists must be at least as long.
		int unlockTotal = unlock;
		if(unlockTotal > backgroundScript.scenes.Count){
			unlockTotal = backgroundScript.scenes.Count;
		}
		
		// Fresh lists are built in the same order, so index i in every active list refers to the
		// same stage.
		itemScript.spritesActive = new List<Sprite>();
		playerScript.bodiesActive = new List<GameObject>();
		
		backgroundScript.scenesActive = new List<GameObject>();
		backgroundScript.colorsActive = new List<Color>();
		
		for(int i = 0; i < unlockTotal; i++){
			itemScript.spritesActive.Add(itemScript.sprites[i]);
			
			playerScript.bodiesActive.Add(playerScript.bodies[i]);
			
			backgroundScript.scenesActive.Add(backgroundScript.scenes[i]);
			backgroundScript.colorsActive.Add(backgroundScript.colors[i]);
		}
		
		// Extras are appended after the base stages, one per "unlockExtra"+i flag equal to 1. For
		// example, unlock 3 with extras 0 and 2 flagged gives five stages. spritesExtra,
		// scenesExtra and colorsExtra must be as long as bodiesExtra.
		for(int i = 0; i < playerScript.bodiesExtra.Count; i++){
			if(PlayerPrefs.GetInt("unlockExtra" + i) == 1){
				unlockTotal++;
				
				itemScript.spritesActive.Add(itemScript.spritesExtra[i]);
				
				playerScript.bodiesActive.Add(playerScript.bodiesExtra[i]);
				
				backgroundScript.scenesActive.Add(backgroundScript.scenesExtra[i]);
				backgroundScript.colorsActive.Add(backgroundScript.colorsExtra[i]);
				
			}
		}
		
		// GetStageNum indexes this list, so it needs at least one entry.
		for(int i = 0; i < unlockTotal; i++){
			stageList.Add(i);
		}
		
		// The first play keeps the stages in unlock order; after that they are shuffled.
		if(PlayerPrefs.GetInt("plays") > 0){
			stageList.Shuffle(5);
		}
		
		// Eight pooled items, each inactive until ItemThrow activates it.
		for(int i = 0; i < 8; i++){
			GameObject go = Instantiate(prefabItem, new Vector3(0f, 0f, 0f), Quaternion.identity) as GameObject;
			ItemScript item = go.GetComponent<ItemScript>();
			item.StartObject();
			item.gameScript = this;
			go.SetActive(false);
			itemList.Add(item);
		}
	}

	/// <summary>
	/// At most one click is consumed per frame. The pause button is checked first, then during play
	/// the walkie, the power-up and the action button, in that order; the first one that reports an
	/// action stops the chain.
	/// </summary>
	void  Update () {
		bool gameClick = false;
		
		// While the debounce timer runs, nothing is checked, not even the pause button.
		if(!canClick){
			clickTimer -= Time.deltaTime;
			if(clickTimer <= 0){
				canClick = true;
				clickTimer = clickTimerMax;
			}
		}else{
			gameClick = pauseButtonScript.CheckAction();
		}
		
		if(gamePlay){
			if(canClick){
				if(!gameClick){
					gameClick = walkieScript.CheckAction();
					if(gameClick){
						scoreBonkCount++;
						goalManagerScript.ExtraGoalIncrementCount(GoalManagerScript.ExtraGoals.BONK_1, GoalManagerScript.ExtraValues.SP_2, 1);
						
						if(powerupZone || powerupZoneMega){
							goalManagerScript.ExtraGoalIncrementCount(GoalManagerScript.ExtraGoals.MISS_3, GoalManagerScript.ExtraValues.SP_1, 1);
						}
						
						if(powerupMulligan){
							goalManagerScript.ExtraGoalIncrementCount(GoalManagerScript.ExtraGoals.MISS_3, GoalManagerScript.ExtraValues.SP_2, 1);
						}
						
						if(powerupSlowTime){
							goalManagerScript.ExtraGoalIncrementCount(GoalManagerScript.ExtraGoals.ZONE_8, GoalManagerScript.ExtraValues.SP_1, 1);
						}
						
						goalManagerScript.ExtraGoalIncrementCount(GoalManagerScript.ExtraGoals.DEMOTE_9, GoalManagerScript.ExtraValues.SP_1, 1);
						goalManagerScript.ExtraGoalIncrementCount(GoalManagerScript.ExtraGoals.MISS_10, GoalManagerScript.ExtraValues.SP_0, 1);
						goalManagerScript.ExtraGoalIncrementCount(GoalManagerScript.ExtraGoals.ZONE_12, GoalManagerScript.ExtraValues.SP_1, 1);
						
						goalManagerScript.ExtraGoalIncrementCount(GoalManagerScript.ExtraGoals.DEMOTE_13, GoalManagerScript.ExtraValues.SP_1, 1);
					}else{
						gameClick = powerupScript.CheckAction();
						if(gameClick){
							scorePowerupCount++;
						}else{
							gameClick = actionButtonScript.CheckAction();
						}
					}
				}
				
				// The debounce starts only during play, so a pause click outside play does not
				// start it.
				if(gameClick){
					canClick = false;
				}
			}
			// Power-up timers advance only during play, so they freeze during the countdown, the
			// continue menu and game over.
			PowerupCheck();
		}
		
		if(gameOver){
			gameOverTimer += Time.deltaTime;
		}
		// Escape pauses only while state is "gameplay". GameStart and ContinueGame set that state
		// after the countdown, and StartScene clears it.
		if(Input.GetKeyUp(KeyCode.Escape) && PlayerPrefs.GetString("state") == "gameplay"){
			pauseButtonScript.PauseGame();
		}
	}
	
	/// <summary>
	/// Resets extra goals and clears the pause state, then limits the arrow and player to the red
	/// bar: centred on its x, reaching half its width either side (a bar 4 units wide gives 2).
	/// </summary>
	public void StartScene(){
		goalManagerScript.ExtraGoalReset();
		PlayerPrefs.SetString("state", "");
		
		float barHalf = (barRed.transform.renderer.bounds.size.x)/2;
		
		playerScript.SetBody();
		arrowScript.SetMovementRange(barRed.transform.position.x, barHalf);
		playerScript.SetMovementRange(barRed.transform.position.x, barHalf);
		backgroundScript.ChangeScene(GetStageNum());
		pauseButtonScript.Hide(false);
		
		// The tutorial runs when it is requested or when no play has been counted yet. It starts
		// from the current tutorialNum, which is not reset here.
		if(PlayerPrefs.GetInt("tutorial") == 1 || PlayerPrefs.GetInt("plays") < 1){
			PlayerPrefs.SetInt("tutorial", 0);
			gameTutorial = true;
			TutorialShow();
		}else{
			StartGameplay();
		}
	}
	
	private void StartGameplay(){
		// Plays are counted only here, so the tutorial path does not count as a play.
		PlayerPrefs.SetInt("plays", PlayerPrefs.GetInt("plays")+1);
		
		gameTutorial = false;
		ShowTimer();
		// gamePlay and the escape pause stay off until GameStart finishes its 2.75-second wait.
		StartCoroutine(GameStart());
		soundScript.StopMusic();
	}
	
	/// <summary>
	/// Each call waits one second and shows the next boss page. Pages 0 to 8 are tutorial, and the
	/// step from 8 to 9 begins gameplay instead.
	/// </summary>
	public IEnumerator TutorialAdvance(){
		yield return new WaitForSeconds(1.0f);
		tutorialNum++;
		if(tutorialNum >= 9){
			StartGameplay();
		}else{
			TutorialShow();
		}
	}
	
	private void TutorialShow(){
		bossScript.ShowBoss(tutorialNum, 1f, "", true);
	}
	
	private void ShowTimer(){
		hudScript.ReadyTimer();
		hudScript.ShowTimer();
	}
	
	/// <summary>
	/// WaitForSeconds uses scaled time, so a changed timeScale would stretch this wait.
	/// </summary>
	private IEnumerator GameStart(){
		yield return new WaitForSeconds(2.75f);
		PlayerPrefs.SetString("state", "gameplay");
		
		pauseButtonScript.Show(true);
		
		soundScript.PlayMusicGame();
		
		actionButton.SetActive(true);
		
		gamePlay = true;
	}
	
	/// <summary>
	/// Stops play and force-ends power-ups first, so timeScale is 1 before the waits. The sequence
	/// is then 0.5 s, explosion, death scene and shake, 0.5 s in ShowOverload, then 2 s in GameEnd
	/// before the continue offer or the end screen.
	/// </summary>
	IEnumerator GameOver(){
		gamePlay = false;
		gameOver = true;
		
		pauseButtonScript.Hide(true);
		
		PowerupEnd(true);
		
		Time.timeScale = 1f;
		
		soundScript.PlaySoundMiss();
		barScript.PauseBars(barMode);
		yield return new WaitForSeconds(0.5f);
		soundScript.PlaySoundExplode();
		StageDeath();
		
		// The shake ends by restoring the camera position saved in Awake.
		Go.to(Camera.main.transform, 1f, new GoTweenConfig().shake(new Vector3(1.5f, 1.5f, 0f), GoShakeType.Position).onComplete(c => {
			Camera.main.transform.position = cameraPosition;
		}));
		StartCoroutine(ShowOverload());
	}
	
	IEnumerator ShowOverload(){
		yield return new WaitForSeconds(0.5f);
		StartCoroutine(GameEnd());
	}
	
	IEnumerator GameEnd(){
		soundScript.StopMusic();
		yield return new WaitForSeconds(2f);
		
		bool doContinue = true;
		
		// A value of 1 for "amazon" turns the continue offer off.
		if(PlayerPrefs.GetInt("amazon") == 1){
			doContinue = false;
		}
		
		
		// A continue needs a ready ad, the offer enabled, no continue used yet and a score of at
		// least 20; a score of 19 goes to the end screen.
		if((UnityEngine.Advertisements.Advertisement.isReady() && doContinue && canContinue && scoreCount >= 20)){
			gamePlay = false;
			menuContinueScript.gameObject.SetActive(true);
			menuContinueScript.ShowContinue();
		}else{
			ShowEndScreen();
		}
	}
	
	public void ContinueGameStart(){
		StartCoroutine(ContinueGame());
	}
	
	/// <summary>
	/// Keeps score, stage, speed and zone state, recentres the player and arrow on x, and repeats
	/// the 2.75-second countdown before play resumes.
	/// </summary>
	public IEnumerator ContinueGame(){
		canContinue = false;
		menuContinueScript.gameObject.SetActive(false);
		Time.timeScale = 1f;
		backgroundScript.ContinueScene(GetStageNum());
		
		playerScript.gameObject.transform.localPosition = new Vector3(0f, -0.3f, 0f);
		arrowScript.gameObject.transform.localPosition = new Vector3(0f, arrowScript.gameObject.transform.localPosition.y, arrowScript.gameObject.transform.localPosition.z);
		
		ShowTimer();
		
		yield return new WaitForSeconds(2.75f);
		PlayerPrefs.SetString("state", "gameplay");
		gamePlay = true;
		gameOver = false;
		
		pauseButtonScript.Show(true);
		pauseButtonScript.gameObject.transform.localPosition = new Vector3(pauseButtonScript.gameObject.transform.localPosition.x, pauseButtonScript.gameObject.transform.localPosition.y, -2f);
		
		soundScript.PlayMusicGame();
	}
	
	/// <summary>
	/// Reports the final score to the goals and the round statistics to the game-over menu.
	/// </summary>
	public void ShowEndScreen(){
		goalManagerScript.ExtraGoalIncrementCount(GoalManagerScript.ExtraGoals.SCORE_5, GoalManagerScript.ExtraValues.SP_2, scoreCount);
		goalManagerScript.ExtraGoalIncrementCount(GoalManagerScript.ExtraGoals.ZONE_8, GoalManagerScript.ExtraValues.SP_2, scoreCount);
		
		goalManagerScript.ExtraGoalIncrementCount(GoalManagerScript.ExtraGoals.ZONE_12, GoalManagerScript.ExtraValues.SP_2, scoreCount);
		goalManagerScript.ExtraGoalIncrementCount(GoalManagerScript.ExtraGoals.DEMOTE_13, GoalManagerScript.ExtraValues.SP_0, scoreCount);
		
		soundScript.PlayMusicGameOver();
		menuGameOverScript.gameObject.SetActive(true);
		menuGameOverScript.GameOverUnlock(scoreCount, scorePowerupCount, scoreBonkCount, scoreZoneCount, scoreZoneHitCount, scoreMegaZoneCount);
	}
	
	/// <summary>
	/// Turns the position in the shuffled order into a scene index for the active lists.
	/// </summary>
	public int GetStageNum(){
		return stageList[stageNum];
	}
	
	/// <summary>
	/// Acts only while carrying. The arrow's world position is tested against the bar, and in
	/// six-sigma mode every bar must be hit before a hit counts as a success. A miss uses up a held
	/// mulligan instead of ending the round.
	/// </summary>
	public void CheckAction(){
		
		if(playerCarrying){
			
			Vector3 target = arrowScript.gameObject.transform.position;
			
			bool hit;
			
			if(barScript.modeSixSigma){
				hit = barScript.CheckHitSixSigma(target);
			}else{
				hit = barScript.CheckHit(target);
			}
			
			if(hit){
				playerScript.Bounce();
				arrowScript.Bounce();
				
				ItemThrow();
				
				// ItemThrow has already raised throwCount, so the first throw after a reset plays
				// PlaySoundThrow2 and the next plays Throw3. Five or more throws fall to default.
				switch(throwCount){
				case 0:
					soundScript.PlaySoundThrow();
					break;
				case 1:
					soundScript.PlaySoundThrow2();
					break;
				case 2:
					soundScript.PlaySoundThrow3();
					break;
				case 3:
					soundScript.PlaySoundThrow4();
					break;
				case 4:
					soundScript.PlaySoundThrow5();
					break;
				default:
					soundScript.PlaySoundThrow();
					break;
				}
				
				if(barScript.modeSixSigma){
					// In six-sigma mode, throws keep adding to throwCount until every bar is hit;
					// the bars are then re-armed.
					if(barScript.CheckAllHit()){
						HitSuccess();
						barScript.SetAllActive();
					}
				}else{
					HitSuccess();
				}
				
			}else{
				if(powerupMulligan){
					powerupMulligan = false;
					barScript.MulliganEnd();
					Go.to(Camera.main.transform, 0.5f, new GoTweenConfig().shake(new Vector3(0.5f, 0.5f, 0f), GoShakeType.Position).onComplete(c => {
						Camera.main.transform.position = cameraPosition;
					}));
					
					soundScript.PlaySoundMiss();
				}else{
					StartCoroutine(GameOver());
				}
			}
		}
	}
	
	/// <summary>
	/// Marks the item as delivered and scores it. An arrow that passed at most once extends the
	/// zone streak, and more passes end the zone. Difficulty is raised before StageCheck's delayed
	/// hitCount++.
	/// </summary>
	private void HitSuccess(){
		SetPlayerCarrying(false);
		ScoreIncrement();
		playerScript.SetBodyCarrying();
		
		if(arrowScript.passCount <= 1){
			zoneHitCount++;
			
			if(zoneHitCount+1 == zoneHitCountMax){
				ZoneStart(false);
			}
			
			// Keeps the best streak of the round for the end-screen statistics.
			if(zoneHitCount > scoreZoneHitCount){
				scoreZoneHitCount = zoneHitCount;
			}
		}else{
			ZoneEnd();
		}
		
		throwCount = 0;
		arrowScript.PassReset();
		arrowScript.WarningReset();
		
		barMode = DifficultyIncrease();
		
		StartCoroutine(StageCheck());
	}
	
	/// <summary>
	/// Shows the scene's game-over view and moves the player up out of the play area.
	/// </summary>
	void StageDeath(){
		backgroundScript.GameOverScene(GetStageNum());
		playerScript.gameObject.transform.localPosition = new Vector3(0, 10f, 0);
	}
	
	/// <summary>
	/// Takes the last pooled item, so at least one item must be back in the pool. The item flies
	/// toward transformTarget in the arrow's direction, using the current stage.
	/// </summary>
	void  ItemThrow () {
		ItemScript itemScript = itemList[itemList.Count-1];
		itemList.RemoveAt(itemList.Count-1);
		
		itemScript.Activate(new Vector3(playerScript.gameObject.transform.position.x, playerScript.gameObject.transform.position.y, prefabItem.transform.position.z));
		itemScript.Throw(transformTarget, arrowScript.goLeft, GetStageNum());
		
		throwCount++;
	}
	
	public void ItemReset(ItemScript item){
		itemList.Add(item);
	}
	
	/// <summary>
	/// The zone adds 1 point and the mega zone 1 more; in a mega zone a base point of 1 scores 3.
	/// Each total is recorded with its stageNum so that Demoted can undo it.
	/// </summary>
	void ScoreIncrement(int score = 1){
		int scoreTotal = score;
		
		if(powerupZone && score > 0){
			scoreTotal++;
			if(powerupZoneMega){
				scoreTotal++;
			}
		}
		
		if(powerupSlowTime){
			goalManagerScript.ExtraGoalIncrementCount(GoalManagerScript.ExtraGoals.SCORE_0, GoalManagerScript.ExtraValues.SP_2, scoreTotal);
		}
		
		if(powerupZone){
			goalManagerScript.ExtraGoalIncrementCount(GoalManagerScript.ExtraGoals.ZONE_6, GoalManagerScript.ExtraValues.SP_1, scoreTotal);
		}
		
		gameScoreList.Add(scoreTotal);
		gameStageList.Add(stageNum);
		
		scoreCount += scoreTotal;
		hudScript.UpdateScore(scoreCount);
	}
	
	public int ScoreGet(){
		return scoreCount;
	}
	
	/// <summary>
	/// Speeds up only on the hit that will complete a stage. Pro and six-sigma modes add 0.5.
	/// Otherwise the step depends on progress: with unlock 6 and sceneCount 3, the second branch
	/// adds 0.75.
	/// </summary>
	int DifficultyIncrease(){
		bool speedUp = false;
		
		if(hitCount+1 == hitCountMax){
			if(barScript.modePro || barScript.modeSixSigma){
				ChangeSpeed(0.5f);
			}else{
				if(unlock >= 10 && sceneCount >= 7){
					ChangeSpeed(0.5f);
				}else if(unlock >= 5 &&  sceneCount >= 3){
					ChangeSpeed(0.75f);
				}else{
					ChangeSpeed(1f);
				}
			}
			speedUp = true;
		}
		
		return barScript.DifficultyIncrease(barMode, speedUp);
	}
	
	/// <summary>
	/// Runs 0.25 s after a success. Every hitCountMax hits it moves to the next stage, wrapping
	/// from the last to 0, and it shows the walkie when sceneCount first reaches 2.
	/// </summary>
	IEnumerator StageCheck(){
		yield return new WaitForSeconds(0.25f);
		
		hitCount++;
		if(hitCount == hitCountMax){
			hitCount = 0;
			
			sceneCount++;
			
			if(sceneCount == 2){
				walkieScript.gameObject.SetActive(true);
			}
			
			stageNum++;//increment level
			
			if(stageNum >= stageList.Count){
				stageNum = 0;
			}
			
			backgroundScript.ChangeScene(GetStageNum());
			playerScript.SetBody();
		}
	}
	
	/// <summary>
	/// With the crystal ball on, the bars are opaque while carrying and transparent otherwise. The
	/// green bar then stays active until PowerupEnd hides it.
	/// </summary>
	public void SetPlayerCarrying(bool carrying){
		playerCarrying = carrying;
		if(playerCarrying){
			if(powerupCrystalBall){
				barScript.SetTransparent(false);
			}
			barGreen.SetActive(true);
		}else if(powerupCrystalBall){
			barScript.SetTransparent(true);
		}else{
			barGreen.SetActive(false);
		}
	}
	
	/// <summary>
	/// Adds the step and floors the result at 2.5; a speed of 3 with -2 gives 1, which is raised to
	/// 2.5.
	/// </summary>
	void ChangeSpeed(float speed){
		moveSpeed += speed;
		if(moveSpeed < 2.5f){
			moveSpeed = 2.5f;
		}
		arrowScript.SpeedSync(moveSpeed);
		playerScript.SpeedSync(moveSpeed);
	}
	
	/// <summary>
	/// With no zone active, a normal zone starts whether or not the power-up triggered it. With a
	/// zone already active, only the power-up upgrades it to a mega zone, once. The first zone of a
	/// round shows a text message, and later ones show boss page 1.
	/// </summary>
	void ZoneStart(bool powerup){
		
		if(powerupZone){
			if(powerup && !powerupZoneMega){
				powerupZoneMega = true;
				barScript.ZoneMegaStart(barMode, playerCarrying);
				bossScript.ShowBoss(0, 1.0f, "MEGA\nZONE!");
				scoreMegaZoneCount++;
				goalManagerScript.ExtraGoalIncrementCount(GoalManagerScript.ExtraGoals.ZONE_6, GoalManagerScript.ExtraValues.SP_2, 1);
				if(barScript.modePro){
					goalManagerScript.ExtraGoalIncrementCount(GoalManagerScript.ExtraGoals.ZONE_11, GoalManagerScript.ExtraValues.SP_1, 1);
				}
				goalManagerScript.ExtraGoalIncrementCount(GoalManagerScript.ExtraGoals.ZONE_15, GoalManagerScript.ExtraValues.SP_1, 1);
			}
		}else{
			scoreZoneCount++;
			
			barScript.ZoneStart(barMode, playerCarrying);
			
			powerupZone = true;
			arrowScript.PassReset();
			
			if(scoreZoneCount == 1){
				bossScript.ShowBoss(0, 1.0f, "ZONE\nMODE!");
			}else{
				bossScript.ShowBoss(1);
			}
			
			if(barScript.modeSixSigma){
				goalManagerScript.ExtraGoalIncrementCount(GoalManagerScript.ExtraGoals.DEMOTE_2, GoalManagerScript.ExtraValues.SP_2, 1);
			}
			
			goalManagerScript.ExtraGoalIncrementCount(GoalManagerScript.ExtraGoals.ZONE_14, GoalManagerScript.ExtraValues.SP_0, 1);
		}
		
	}
	
	/// <summary>
	/// The streak is always reset, but the bar change and message happen only if a zone was active.
	/// </summary>
	public void ZoneEnd(){
		zoneHitCount = 0;
		if(powerupZone){
			barScript.ZoneEnd();
			powerupZone = false;
			powerupZoneMega = false;
			
			bossScript.ShowBoss(0, 1.0f, "ZONE\nLOST!");
		}
		
	}
	
	/// <summary>
	/// With fewer than five scored hits, the round ends. Otherwise the last five hits are undone
	/// and the round returns to the stage that the oldest of them was scored on; hitCount and
	/// sceneCount stay as they are.
	/// </summary>
	public void Demoted(){
		
		Go.to(Camera.main.transform, 0.5f, new GoTweenConfig().shake(new Vector3(0.5f, 0.5f, 0f), GoShakeType.Position).onComplete(c => {
			Camera.main.transform.position = cameraPosition;
		}));
		
		arrowScript.WarningReset();
		
		demotedCount++;
		
		if(gameScoreList.Count < 5){
			bossScript.ShowBoss(0, 1.0f, "YOU'RE\nFIRED!");
			StartCoroutine(GameOver());
		}else{
			for(int i = 1; i <= 5; i++){
				scoreCount -= gameScoreList[gameScoreList.Count-i];
				hudScript.UpdateScore(scoreCount);
			}
			
			// This goes back to the stage the oldest of the five removed hits was scored on (the
			// newest hit that remains may have completed its stage).
			stageNum = gameStageList[gameStageList.Count-5];
			
			gameScoreList.RemoveRange(gameScoreList.Count-5, 5);
			gameStageList.RemoveRange(gameStageList.Count-5, 5);
			
			backgroundScript.ChangeScene(GetStageNum());
			playerScript.SetBody();
			
			if(demotedCount == 1){
				bossScript.ShowBoss(0, 1.0f, "DEMOTED!");
			}else{
				bossScript.ShowBoss(3);
			}
		}
	}
	
	/// <summary>
	/// Timers use scaled time, so slow time's 3.5 s at timeScale 0.5 lasts 7 real seconds.
	/// </summary>
	void PowerupCheck(){
		if(powerupCrystalBall){
			powerupCrystalBallTimer -= Time.deltaTime;
			if(powerupCrystalBallTimer <= 0){
				PowerupEnd(false);
			}
		}
		
		if(powerupHUDFlip){
			powerupHUDFlipTimer -= Time.deltaTime;
			if(powerupHUDFlipTimer <= 0){
				PowerupEnd(false);
				goalManagerScript.ExtraGoalIncrementCount(GoalManagerScript.ExtraGoals.SCORE_0, GoalManagerScript.ExtraValues.SP_0, 1);
			}
		}
		
		if(powerupSlowTime){
			powerupSlowTimeTimer -= Time.deltaTime;
			if(powerupSlowTimeTimer <= 0){
				PowerupEnd(false);
			}
		}
		
		// The earthquake flag is cleared either here, which credits the goal, or by the shake
		// tween's completion. If the tween clears it first, this branch is skipped and no credit
		// is given.
		if(powerupEarthquake){
			powerupEarthquakeTimer -= Time.deltaTime;
			if(powerupEarthquakeTimer <= 0){
				goalManagerScript.ExtraGoalIncrementCount(GoalManagerScript.ExtraGoals.MULLIGAN_4, GoalManagerScript.ExtraValues.SP_0, 1);
				powerupEarthquake = false;
			}
		}
	}
	
	void PowerupEnd(bool overRide = false){
		// Each power-up ends when its own timer runs out. overRide (game over) also ends the
		// crystal ball and slow time at once, but never the HUD flip.
		if((powerupCrystalBall && powerupCrystalBallTimer <= 0) || overRide){
			powerupCrystalBall = false;
			barScript.SetTransparent(false);
			// A carried item keeps the green bar shown.
			if(!playerCarrying){
				barGreen.SetActive(false);
			}
		}
		
		if(powerupHUDFlip && powerupHUDFlipTimer <= 0 && !overRide){
			powerupHUDFlip = false;
			barScript.HUDFlip(false);
			hudScript.HUDFlip(false);
			arrowScript.HUDFlip(false);
		}
		
		if((powerupSlowTime && powerupSlowTimeTimer <= 0) || overRide){
			powerupSlowTime = false;
			
			// Restores normal speed for the whole game, not only for this script.
			Time.timeScale = 1f;
		}
	}
	
	/// <summary>
	/// Power-up handlers return a duration: 0 for instant effects and the timer length for timed
	/// ones. The -2 step is still subject to the 2.5 floor.
	/// </summary>
	public float PowerupSpeedDown(){
		ChangeSpeed(-2f);
		
		goalManagerScript.ExtraGoalIncrementCount(GoalManagerScript.ExtraGoals.SCORE_0, GoalManagerScript.ExtraValues.SP_1, 1);
		goalManagerScript.ExtraGoalIncrementCount(GoalManagerScript.ExtraGoals.DEMOTE_2, GoalManagerScript.ExtraValues.SP_0, 1);
		
		if(powerupZone){
			goalManagerScript.ExtraGoalIncrementCount(GoalManagerScript.ExtraGoals.MISS_10, GoalManagerScript.ExtraValues.SP_1, 1);
		}
		
		goalManagerScript.ExtraGoalIncrementCount(GoalManagerScript.ExtraGoals.ZONE_11, GoalManagerScript.ExtraValues.SP_0, 1);
		
		goalManagerScript.ExtraGoalIncrementCount(GoalManagerScript.ExtraGoals.ZONE_12, GoalManagerScript.ExtraValues.SP_0, 1);
	
		return 0f;
	}
	
	/// <summary>
	/// The bar grows according to the current barMode.
	/// </summary>
	public float PowerupBarSizeUp(){
		barScript.SizeUp(barMode);
		
		goalManagerScript.ExtraGoalIncrementCount(GoalManagerScript.ExtraGoals.BONK_1, GoalManagerScript.ExtraValues.SP_0, 1);
		goalManagerScript.ExtraGoalIncrementCount(GoalManagerScript.ExtraGoals.BONK_1, GoalManagerScript.ExtraValues.SP_1, 1);
		goalManagerScript.ExtraGoalIncrementCount(GoalManagerScript.ExtraGoals.DEMOTE_9, GoalManagerScript.ExtraValues.SP_0, 1);
		goalManagerScript.ExtraGoalIncrementCount(GoalManagerScript.ExtraGoals.ZONE_14, GoalManagerScript.ExtraValues.SP_1, 1);
		if(powerupZone){
			goalManagerScript.ExtraGoalIncrementCount(GoalManagerScript.ExtraGoals.MISS_10, GoalManagerScript.ExtraValues.SP_2, 1);
		}
		return 0f;
	}
	
	public float PowerupZone(){
		ZoneStart(true);
		
		goalManagerScript.ExtraGoalIncrementCount(GoalManagerScript.ExtraGoals.SCORE_5, GoalManagerScript.ExtraValues.SP_0, 1);
		goalManagerScript.ExtraGoalIncrementCount(GoalManagerScript.ExtraGoals.ZONE_11, GoalManagerScript.ExtraValues.SP_2, 1);
		goalManagerScript.ExtraGoalIncrementCount(GoalManagerScript.ExtraGoals.ZONE_15, GoalManagerScript.ExtraValues.SP_2, 1);
		return 0f;
	}
	
	/// <summary>
	/// Restarting the earthquake resets its timer to 3 and starts a new shake.
	/// </summary>
	public float PowerupEarthquake(){
		Go.to(Camera.main.transform, 3f, new GoTweenConfig().shake(new Vector3(0.5f, 0.5f, 0f), GoShakeType.Position).onComplete(c => {
			Camera.main.transform.position = cameraPosition;
			powerupEarthquake = false;
		}));
		
		powerupEarthquake = true;
		powerupEarthquakeTimer = 3f;
		
		return 3f;
	}
	
	/// <summary>
	/// Only one mulligan is held at a time; activating it again just sets the flag again.
	/// </summary>
	public float PowerupMulligan(){
		
		powerupMulligan = true;
		barScript.MulliganStart();
		
		if(barScript.modePro){
			goalManagerScript.ExtraGoalIncrementCount(GoalManagerScript.ExtraGoals.MULLIGAN_4, GoalManagerScript.ExtraValues.SP_2, 1);
		}
		
		goalManagerScript.ExtraGoalIncrementCount(GoalManagerScript.ExtraGoals.ZONE_14, GoalManagerScript.ExtraValues.SP_2, 1);
		return 0f;
	}
	
	/// <summary>
	/// Activating it again refills the full timer. The bars turn transparent now only if the player
	/// is not carrying, and SetPlayerCarrying toggles them after that.
	/// </summary>
	public float PowerupCrystalBall(){
		powerupCrystalBallTimer = powerupCrystalBallTimerMax;
		powerupCrystalBall = true;
		if(!playerCarrying){
			barScript.SetTransparent(true);
		}
		
		goalManagerScript.ExtraGoalIncrementCount(GoalManagerScript.ExtraGoals.MISS_3, GoalManagerScript.ExtraValues.SP_0, 1);
		if(powerupZone){
			goalManagerScript.ExtraGoalIncrementCount(GoalManagerScript.ExtraGoals.ZONE_6, GoalManagerScript.ExtraValues.SP_0, 1);
		}
		goalManagerScript.ExtraGoalIncrementCount(GoalManagerScript.ExtraGoals.ZONE_8, GoalManagerScript.ExtraValues.SP_0, 1);
		goalManagerScript.ExtraGoalIncrementCount(GoalManagerScript.ExtraGoals.ZONE_15, GoalManagerScript.ExtraValues.SP_0, 1);
		
		return powerupCrystalBallTimerMax;
	}
	
	/// <summary>
	/// While the flip is active, activating it again returns the full duration but does not extend
	/// the timer.
	/// </summary>
	public float PowerupHUDFlip(){
		if(!powerupHUDFlip){
			powerupHUDFlipTimer = powerupHUDFlipTimerMax;
			
			powerupHUDFlip = true;
			barScript.HUDFlip(true);
			hudScript.HUDFlip(true);
			arrowScript.HUDFlip(true);
		}
		return powerupHUDFlipTimerMax;
	}
	
	/// <summary>
	/// Activating it again during slow time neither restarts the timer nor credits the goal again.
	/// </summary>
	public float PowerupSlowTime(){
		if(!powerupSlowTime){
			powerupSlowTimeTimer = powerupSlowTimeTimerMax;
			
			powerupSlowTime = true;
			Time.timeScale = 0.5f;
			
			goalManagerScript.ExtraGoalIncrementCount(GoalManagerScript.ExtraGoals.SCORE_5, GoalManagerScript.ExtraValues.SP_1, 1);
		}
		return powerupSlowTimeTimerMax;
	}
}
