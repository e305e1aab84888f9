using UnityEngine;
using System.Collections;

/// <summary>
/// The "new job" popup. MenuGameOverScript makes one per unlock and gives each 4.5 s: after its
/// delay it pops in (0.3 s), stays (3.5 s), pops out (0.3 s) and destroys itself.
/// </summary>
public class MenuUnlockScript : MonoBehaviour {

	public TextMesh jobName;
	public TextMesh jobNameDropshadow;

	private float popTime = 0.3f;
	private float holdTime = 3.5f;

	public void SetText(string name) {
		jobName.text = name;
		jobNameDropshadow.text = jobName.text;
	}

	public void SetPlayer(GameObject body) {
		// Parented to the popup so it scales in and out, and is destroyed, with it.
		body.transform.parent = transform;
		body.transform.localPosition = new Vector3(0f, 0.4f, -1f);
		body.transform.localScale = new Vector3(1f, 1f, 1f);
		body.SetActive(true);
	}

	public void Init(float delay) {
		// The prefab's scale is what it pops in to; it waits at scale 0.
		Vector3 scale = transform.localScale;
		transform.localScale = new Vector3(0, 0, 0);

		gameObject.SetActive(true);
		StartCoroutine(Popup(delay, scale));
	}

	private IEnumerator Popup(float delay, Vector3 scale) {
		yield return new WaitForSeconds(delay);

		Go.to(transform, popTime, new GoTweenConfig().scale(scale).setEaseType(GoEaseType.BackOut));

		yield return new WaitForSeconds(popTime + holdTime);

		Go.to(transform, popTime, new GoTweenConfig().scale(0).setEaseType(GoEaseType.BackIn).onComplete(c => {
			Destroy(gameObject);
		}));
	}
}
