using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The player runs back and forth over the red bar's range during play, in step with the arrow,
/// and picks up the stage's item at either end when its hands are empty.
/// </summary>
public class PlayerScript : MonoBehaviour {

	public GameScript gameScript;
	public SoundScript soundScript;

	/// <summary>
	/// Bodies are children of the player, one per stage, matched by index with the item sprites,
	/// scenes and colours. GameScript fills bodiesActive with the unlocked ones.
	/// </summary>
	public List<GameObject> bodies = new List<GameObject>();
	public List<GameObject> bodiesExtra = new List<GameObject>();
	public List<GameObject> bodiesActive = new List<GameObject>();

	/// <summary>
	/// The carried item, shown over the body; its SpriteRenderer takes the stage's item sprite.
	/// </summary>
	public GameObject carryObject;

	private float minX;
	private float maxX;

	// The same start, speed and turns as the arrow, so the two stay in step.
	private bool goLeft;
	private float moveSpeed = 3f;

	void Start () {
		carryObject.SetActive(false);
	}

	void Update () {
		if (gameScript.gamePlay) {
			float x = transform.position.x + (goLeft ? -moveSpeed : moveSpeed) * Time.deltaTime;
			bool end = false;

			if (x <= minX) {
				x = minX;
				goLeft = false;
				end = true;
			} else if (x >= maxX) {
				x = maxX;
				goLeft = true;
				end = true;
			}

			transform.position = new Vector3(x, transform.position.y, transform.position.z);

			if (end && !gameScript.playerCarrying) {
				gameScript.SetPlayerCarrying(true);
				soundScript.PlaySoundPickup();
				SetBodyCarrying();
			}
		}
	}

	/// <summary>
	/// centreX and halfWidth are the red bar's, in world units. The player starts from the centre
	/// heading right, as the arrow does.
	/// </summary>
	public void SetMovementRange(float centreX, float halfWidth) {
		minX = centreX - halfWidth;
		maxX = centreX + halfWidth;

		goLeft = false;
		transform.position = new Vector3(centreX, transform.position.y, transform.position.z);
	}

	public void SpeedSync(float speed) {
		moveSpeed = speed;
	}

	public void SetBody() {
		GameObject bodyActive = bodiesActive[gameScript.GetStageNum()];

		foreach (GameObject body in bodies) {
			body.SetActive(body == bodyActive);
		}
		foreach (GameObject body in bodiesExtra) {
			body.SetActive(body == bodyActive);
		}

		// A carried item changes with the stage too.
		SetBodyCarrying();
	}

	public void SetBodyCarrying() {
		if (gameScript.playerCarrying) {
			carryObject.GetComponent<SpriteRenderer>().sprite = gameScript.itemScript.spritesActive[gameScript.GetStageNum()];
		}
		carryObject.SetActive(gameScript.playerCarrying);
	}

	/// <summary>
	/// A short scale pop on a hit.
	/// </summary>
	public void Bounce() {
		Vector3 scale = transform.localScale;

		GoTween bounceUp = new GoTween(transform, 0.1f, new GoTweenConfig().scale(new Vector3(scale.x * 1.2f, scale.y * 1.2f, scale.z)));
		GoTween bounceDown = new GoTween(transform, 0.1f, new GoTweenConfig().scale(scale));

		GoTweenChain bounceChain = new GoTweenChain();
		bounceChain.append(bounceUp).append(bounceDown);
		bounceChain.play();
	}
}
