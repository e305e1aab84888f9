using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// During play, after a random wait, a power-up crosses the screen from 2 units past the left edge
/// to 2 units past the right edge, as the tutorial shows it. A tap on it applies its effect; one
/// left to leave the screen counts toward "IGNORE 20 POWERUPS TOTAL".
/// </summary>
public class PowerupScript : MonoBehaviour {

	public GameScript gameScript;

	/// <summary>
	/// One sprite per effect, in effect order: speed down, bar size up, zone, earthquake,
	/// mulligan, crystal ball, HUD flip, slow time.
	/// </summary>
	public List<Sprite> sprites = new List<Sprite>();

	private const int EFFECT_SPEED_DOWN = 0;
	private const int EFFECT_BAR_SIZE_UP = 1;
	private const int EFFECT_ZONE = 2;
	private const int EFFECT_EARTHQUAKE = 3;
	private const int EFFECT_MULLIGAN = 4;
	private const int EFFECT_CRYSTAL_BALL = 5;
	private const int EFFECT_HUD_FLIP = 6;
	private const int EFFECT_SLOW_TIME = 7;
	private const int EFFECT_COUNT = 8;

	private bool isActive;
	private int effect;

	private float spawnTime;
	private float spawnTimeMin = 6f;
	private float spawnTimeMax = 12f;

	// A crossing takes 6 s, as in the tutorial.
	private float crossTime = 6f;
	private float moveSpeed;

	private float startPosX;

	private SpriteRenderer spriteRenderer;

	void Start () {
		float screenHalfHeight = Camera.main.orthographicSize;
		float screenHalfWidth = screenHalfHeight * Camera.main.aspect;

		startPosX = screenHalfWidth + 2f;
		moveSpeed = (startPosX * 2) / crossTime;

		spriteRenderer = GetComponent<SpriteRenderer>();

		// Hidden at scale 0 until the first one comes.
		transform.localScale = new Vector3(0, 0, 0);
		spawnTime = Random.Range(spawnTimeMin, spawnTimeMax);
	}

	void Update () {
		// Moving and waiting only count during play, so a pause holds both.
		if (gameScript.gamePlay) {
			if (isActive) {
				transform.position = new Vector3(transform.position.x + moveSpeed * Time.deltaTime, transform.position.y, transform.position.z);

				if (transform.position.x > startPosX) {
					gameScript.goalManagerScript.ExtraGoalIncrementCount(GoalManagerScript.ExtraGoals.MULLIGAN_4, GoalManagerScript.ExtraValues.SP_1, 1);
					transform.localScale = new Vector3(0, 0, 0);
					Disable(0f);
				}
			} else {
				spawnTime -= Time.deltaTime;

				if (spawnTime <= 0) {
					Enable();
				}
			}
		}
	}

	public bool CheckAction() {
		if (isActive) {
			// Only single-finger touches are checked.
			if (Input.touchCount == 1) {
				Vector3 wp = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);

				if (collider2D == Physics2D.OverlapPoint(new Vector2(wp.x, wp.y))) {
					float duration = ApplyEffect();

					// Earthquake and flip make life harder, so they get the power-down sound.
					if (effect == EFFECT_EARTHQUAKE || effect == EFFECT_HUD_FLIP) {
						gameScript.soundScript.PlaySoundPowerdown();
					} else {
						gameScript.soundScript.PlaySoundPowerup();
					}

					Go.to(transform, 0.2f, new GoTweenConfig().scale(0).setEaseType(GoEaseType.BackIn));

					// The next one waits until this one's effect has run out as well.
					Disable(duration);

					return true;
				}
			}
		}

		return false;
	}

	private float ApplyEffect() {
		switch (effect) {
		case EFFECT_SPEED_DOWN:
			return gameScript.PowerupSpeedDown();
		case EFFECT_BAR_SIZE_UP:
			return gameScript.PowerupBarSizeUp();
		case EFFECT_ZONE:
			return gameScript.PowerupZone();
		case EFFECT_EARTHQUAKE:
			return gameScript.PowerupEarthquake();
		case EFFECT_MULLIGAN:
			return gameScript.PowerupMulligan();
		case EFFECT_CRYSTAL_BALL:
			return gameScript.PowerupCrystalBall();
		case EFFECT_HUD_FLIP:
			return gameScript.PowerupHUDFlip();
		case EFFECT_SLOW_TIME:
			return gameScript.PowerupSlowTime();
		}

		return 0f;
	}

	private void Enable() {
		effect = Random.Range(0, EFFECT_COUNT);
		spriteRenderer.sprite = sprites[effect];

		transform.position = new Vector3(-startPosX, transform.position.y, transform.position.z);
		transform.localScale = new Vector3(1f, 1f, 1f);

		isActive = true;
	}

	private void Disable(float duration) {
		isActive = false;
		spawnTime = Random.Range(spawnTimeMin, spawnTimeMax) + duration;
	}
}
