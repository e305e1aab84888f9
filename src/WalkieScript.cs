/*
 * Drives a walker that crosses the bottom of the screen from a random side while bobbing up and
 * down, and that the player can tap to bonk. While the game is in play, Update moves an active
 * walker, or counts down to the next spawn when it is inactive, and retires it once it passes
 * either side. A tap found by CheckAction plays a squash-and-stretch tween chain, after which the
 * walker runs off toward the nearer edge at higher speed. A walker that leaves without being
 * bonked adds to extra goals in the goal manager.
 */
using UnityEngine;
using System.Collections.Generic;

public class WalkieScript : MonoBehaviour {
	
	public GameScript gameScript;
	public SpriteRenderer walkieSprite;
	public List<Sprite> walkieSprites;
	public List<Sprite> walkieSpritesBonk;
	public bool isActive = false;

	private bool isBonked = false;

	private float startPosX;
	private float startPosY;

	/// <summary>
	/// Cleared by the first bonk and set again only when a new crossing starts, so each crossing
	/// can be bonked once.
	/// </summary>
	private bool canBonk = true;

	private bool goLeft = true;
	private bool goUp = true;

	private float spawnTime = 10;
	private float spawnTimeMax = 10;
	private float moveSpeed = 2;
	private float moveSpeedMax = 2;
	
	private int currentWalkie;
	
	private GoTweenChain tweenChain;

	private float screenHalfWidth;
	private float screenHalfHeight;

	// Use this for initialization
	void Start() {
		screenHalfHeight = Camera.main.orthographicSize;
		screenHalfWidth = screenHalfHeight * Camera.main.aspect;

		// The start X sits 3 units past the right edge of the view, and the walk line sits 1.9
		// units above the bottom.
		startPosX = screenHalfWidth+3;
		startPosY = -screenHalfHeight+1.9f;

		// The first wait is 5 to 10 seconds; Disable sets 10 to 15 seconds before each later
		// spawn.
		spawnTime = Random.Range(5f,10f);

		tweenChain = new GoTweenChain();

		// Built once and replayed for each bonk: squash, swap to the matching bonk sprite,
		// stretch, then restore, 0.3 seconds in all.
		GoTween tween = new GoTween(walkieSprite.gameObject.transform, 0.1f, new GoTweenConfig().scale(new Vector3(1.5f,0.75f,1), false).onComplete( delegate (AbstractGoTween c) {
			walkieSprite.sprite = walkieSpritesBonk[currentWalkie];
		}));

		GoTween tween2 = new GoTween(walkieSprite.gameObject.transform, 0.1f, new GoTweenConfig().scale(new Vector3(0.75f,1.25f,1), false));
		GoTween tween3 = new GoTween(walkieSprite.gameObject.transform, 0.1f, new GoTweenConfig().scale(new Vector3(1f,1f,1), false));

		tweenChain.append(tween).append(tween2).append(tween3);

		// Afterwards the walker flees toward the nearer side, with x <= 0 meaning left. The chain
		// is rewound so the next bonk can play it again.
		tweenChain.setOnCompleteHandler( delegate (AbstractGoTween c) {
			isBonked = true;
			moveSpeed = moveSpeedMax;

			if( transform.position.x <= 0 ) { goLeft = true; }
			else { goLeft = false; }

			if( goLeft ) { transform.localScale = new Vector3(1,1,1); }
			else { transform.localScale = new Vector3(-1,1,1); }

			tweenChain.rewind(true);
		});

		gameScript.tweenChains.Add(tweenChain);

		// Disable does nothing unless isActive was already true. Deactivating the object stops
		// Update until something reactivates it.
		Disable();
		gameObject.SetActive(false);
	}

	// Update is called once per frame
	void Update() {
		if( gameScript.gamePlay ) {
			if( isActive ) {
				float speed = moveSpeed;
				float speedUD = moveSpeed;
	
				if( isBonked ) {
					speed *= 5;
					speedUD *= 2;
				}
	
				// Downward steps are twice as large as upward ones. A bonked walker moves 5 times
				// faster across and 2 times faster vertically, so with moveSpeed 2 it crosses at
				// 10 units a second.
				transform.position = new Vector3(transform.position.x+(speed*(goLeft?-1:1))*Time.deltaTime, transform.position.y+(speedUD*(goUp?1:-2))*Time.deltaTime, transform.position.z);
	
				// The walker is removed one unit beyond the start position on either side.
				if( transform.position.x < -startPosX - 1 || transform.position.x > startPosX + 1 ) {
					Disable();
				}
	
				if( goUp ) {
					if( transform.position.y > startPosY + .2f ) {
						goUp = false;
					}
				}
				if( !goUp ) {
					if( transform.position.y < startPosY - .2f ) {
						goUp = true;
					}
				}
			}
			else {
				spawnTime -= Time.deltaTime;
			
				if( spawnTime <= 0 ) {
					Enable();
				}
			}
		}
	}

	public bool CheckAction() {
		bool clickedOn = false;
	
		if( isActive ) {
			if( Input.touchCount == 1 ) {
				clickedOn = CheckTouch(Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position));
			}
		}
	
		return clickedOn;
	}
	public bool CheckTouch(Vector3 wp) {
		Vector2 touchPos = new Vector2(wp.x, wp.y);
	
		// OverlapPoint returns a single collider, so the tap counts only when that collider is the
		// walker's, and only while it can still be bonked.
		if( canBonk && walkieSprite.gameObject.collider2D == Physics2D.OverlapPoint(touchPos) ) {
			Bonk();

			return true;
		}

		return false;
	}

	private void Bonk() {
		if( canBonk ) {
			canBonk = false;
			moveSpeed = 0;
			
			gameScript.soundScript.PlaySoundBonk();
		
			tweenChain.play();
		}
	}

	private void Enable() {
		if( !isActive ) {
			int dir = 1;
			goLeft = true;
			if( Random.value >= 0.5f ) { dir = -1; goLeft = false; }

			currentWalkie = Random.Range(0, walkieSprites.Count);

			// The maximum speed grows at every spawn and is never reset here. With scoreBonkCount
			// 2 it goes 2, 3, 4 over three spawns.
			moveSpeedMax += (0.5f*gameScript.scoreBonkCount);
			moveSpeed = moveSpeedMax;

			walkieSprite.sprite = walkieSprites[currentWalkie];

			if( goLeft ) { transform.localScale = new Vector3(1,1,1); }
			else { transform.localScale = new Vector3(-1,1,1); }

			transform.position = new Vector3(startPosX*dir, startPosY, transform.position.z);

			canBonk = true;
			isBonked = false;
			isActive = true;
		}
	}
	private void Disable() {
		if( isActive ) {
			spawnTime = spawnTimeMax + Random.Range(0f,5f);

			transform.position = new Vector3(startPosX, startPosY, transform.position.z);

			isActive = false;

			// Only an escape counts toward these goals, not an exit after a bonk.
			if( !isBonked ) {
				gameScript.goalManagerScript.ExtraGoalIncrementCount(2,1,1);	
				gameScript.goalManagerScript.ExtraGoalIncrementCount(9,2,1);	
				gameScript.goalManagerScript.ExtraGoalIncrementCount(13,2,1);	
			}
		}
	}
}
