/*
 * Drives a spinning thrown item. Throw launches it along a computed arc, and Update counts down
 * its life, then freezes it, shrinks it away and hands it back through gameScript.ItemReset. While
 * the game's slow-time powerup is on, the item spawns copies of itself that MakeClone turns into
 * fading, physics-free trail ghosts. StartObject must run before Throw, which uses the cached
 * renderer.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemScript : MonoBehaviour {

	public GameScript gameScript;
	public List<Sprite> sprites;
	public List<Sprite> spritesExtra;
	public List<Sprite> spritesActive;

	private bool alive;

	public bool left = true;
	
	/// <summary>
	/// Seconds the item lives after Throw; it is only counted down while alive, which Activate
	/// sets.
	/// </summary>
	private float lifeTime = 0.65f;
	private float lifeTimeMax = 0.65f;

	private float trailEffectTimer = 0.03f;
	private float trailEffectTimerMax = 0.03f;

	private SpriteRenderer spriteRenderer;

	public bool isClone;

	void Start () {

	}

	void Update () {

		// Trail copies run this same script, so the flag keeps them from spinning, expiring or
		// spawning copies of their own.
		if (!isClone) {
			if (left) {
				transform.Rotate(0, 0, 500 * Time.deltaTime);
			} else {
				transform.Rotate(0, 0, -500 * Time.deltaTime);
			}

			if (alive) {
				lifeTime -= Time.deltaTime;
				if (lifeTime <= 0) {
					alive = false;
					Pause();
					Go.to(gameObject.transform, 0.5f, new GoTweenConfig()
					      .scale(0)
					      .setEaseType(GoEaseType.BackInOut)
					      .onComplete(c => {
						// Restores the scale before deactivating, so the next Activate starts at
						// scale 1 rather than the 0 the tween left.
						gameObject.transform.localScale = new Vector3(1, 1, 1);
						gameObject.SetActive(false);
						gameScript.ItemReset(this);
					}));
				}
			}

			if (gameScript.powerupSlowTime) {
				
				trailEffectTimer -= Time.deltaTime;
				
				if (trailEffectTimer <= 0) {
					// Spawns a copy every 0.03 s; the copy takes this item's current sprite and
					// rotation, and its position and scale are set to match below.
					GameObject trailSprite = (GameObject)Instantiate(gameObject);
					trailSprite.transform.parent = gameObject.transform.parent;
					trailSprite.transform.position = gameObject.transform.position;
					trailSprite.transform.localScale = gameObject.transform.localScale;
					
					trailSprite.GetComponent<ItemScript>().MakeClone();
					
					trailEffectTimer = trailEffectTimerMax;
				}
				
			} 
		}
	}

	public void StartObject() {
		spriteRenderer = GetComponent<SpriteRenderer>();
	}


	public void Activate(Vector3 position) {
		gameObject.SetActive(true);
		transform.position = position;
		alive = true;
	}
	
	public void Throw(Transform target, bool goLeft, int stage)
	{
		spriteRenderer.sprite = spritesActive[stage];
		left = goLeft;

		lifeTime = lifeTimeMax;

		rigidbody2D.WakeUp();
		rigidbody2D.isKinematic = false;
		rigidbody2D.velocity = BallisticVel(target);
	}
	
	void Pause()
	{
		rigidbody2D.velocity = Vector2.zero;
		rigidbody2D.angularVelocity = 0f;
		rigidbody2D.isKinematic = true;
		rigidbody2D.Sleep();
	}
	
	Vector2 BallisticVel(Transform target)
	{
		// Launches at 45 degrees toward the target: the vertical part is set equal to the
		// horizontal distance d, and the speed is sqrt((d + h) × g × 1.25). Example with g = 9.81
		// and a target 4 right and 1 up: d = 4, speed = sqrt(5 × 9.81 × 1.25) ≈ 7.83, velocity ≈
		// (5.54, 5.54). If h < −d, the square root gets a negative value and returns NaN.
		Vector3 dir = target.position - transform.position;
		float h = dir.y;
		dir.y = 0;
		float dist = dir.magnitude ;
		dir.y = dist;
		dist += h;

		float vel = Mathf.Sqrt(dist * Physics.gravity.magnitude * 1.25f);
		return vel * dir.normalized;
	}

	/// <summary>
	/// Removing the Rigidbody2D keeps the copy where it was spawned; it then fades to transparent
	/// over 0.25 s and destroys itself.
	/// </summary>
	public void MakeClone() {
		isClone = true;
		Destroy(GetComponent<Rigidbody2D>());
		gameObject.SetActive(true);

		Go.to( gameObject.GetComponent<SpriteRenderer>(), 0.25f, new GoTweenConfig()
		      .colorProp("color", new Color(1f, 1f, 1f, 0f) )
		      .onComplete(c => {
			Destroy(gameObject);
		}));
	}
}
