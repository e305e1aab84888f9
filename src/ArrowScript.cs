using UnityEngine;

/// <summary>
/// The cursor over the bars. It runs over the red bar's range in step with the player (same
/// start, speed and turns); a tap throws where it points. Each end it reaches while the player
/// carries counts a pass; too many passes without a throw bring a warning, then a demotion.
/// </summary>
public class ArrowScript : MonoBehaviour {

	public GameScript gameScript;
	public BarScript barScript;
	public BossScript bossScript;

	/// <summary>
	/// Shown by BarScript while a zone is on.
	/// </summary>
	public GameObject arrowGlow;

	/// <summary>
	/// Ends reached since the last hit. The end where the player picks up counts, so a hit on the
	/// first crossing has 1, which keeps a zone streak going.
	/// </summary>
	public int passCount;

	public bool goLeft;

	private float minX;
	private float maxX;

	private float moveSpeed = 3f;

	/// <summary>
	/// Passes while carrying: the third flashes the red bar and the boss scolds, the fifth
	/// demotes (GameScript.Demoted then clears the count), or the first pass after the scold is
	/// over: BossScript.ShowBoss drops the demotion's line while the boss is still up, which
	/// takes 1.7 s (0.3 s in, 1.1 s shown, 0.3 s out).
	/// </summary>
	private int warningCount;
	private int warningCountWarn = 3;
	private int warningCountDemote = 5;
	private float scoldTime = 1.7f;
	private float warnTime;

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

			// The player reaches this end in the same frame and picks up here if its hands are
			// empty, so it carries from every end on: each end is a pass, whichever of the two
			// updates first.
			if (end) {
				Pass();
			}
		}
	}

	private void Pass() {
		passCount++;
		warningCount++;

		if (warningCount == warningCountWarn) {
			barScript.BarRedFlash(true);
			bossScript.ShowBoss(2, 1f);
			warnTime = Time.time;
		} else if (warningCount >= warningCountDemote && Time.time > warnTime + scoldTime) {
			gameScript.Demoted();
		}
	}

	/// <summary>
	/// centreX and halfWidth are the red bar's, in world units. The arrow starts from the centre
	/// heading right, as the player does.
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

	public void WarningReset() {
		warningCount = 0;
		barScript.BarRedFlash(false);
	}

	public void PassReset() {
		passCount = 0;
	}

	/// <summary>
	/// Mirrors the arrow vertically about the screen centre, as HUDScript.HUDFlip does; the flip
	/// argument is not read, so each call toggles.
	/// </summary>
	public void HUDFlip(bool flip) {
		transform.position = new Vector3(transform.position.x, -transform.position.y, transform.position.z);
		transform.localScale = new Vector3(transform.localScale.x, -transform.localScale.y, transform.localScale.z);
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
