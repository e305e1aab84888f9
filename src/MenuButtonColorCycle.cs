/*
 * Makes a sprite's material colour swing back and forth between two inspector-set colours. Start
 * builds a chain that waits, fades to color2, waits, fades back to color1 and waits, 2.5 seconds
 * in all.
 */
using UnityEngine;

public class MenuButtonColorCycle : MonoBehaviour {

	public Color color1;
	public Color color2;
	private GoTweenChain tweenColorChain;

	void Start () {
		GoTween tweenColor2 = new GoTween(gameObject.GetComponent<SpriteRenderer>().material, 0.5f, 
		                                  new GoTweenConfig()
		                                  .colorProp("color", color2, false)
		                                  );
		GoTween tweenColor1 = new GoTween(gameObject.GetComponent<SpriteRenderer>().material, 0.5f, 
		                                  new GoTweenConfig()
		                                  .colorProp("color", color1, false)
		                                  );
		tweenColorChain = new GoTweenChain();
		tweenColorChain.appendDelay(0.5f)
			.append(tweenColor2)
			.appendDelay(0.5f)
			.append(tweenColor1)
			.appendDelay(0.5f);
		// Each time the chain finishes, it is reversed and played again, so the cycle never stops.
		tweenColorChain.setOnCompleteHandler(c => {
			tweenColorChain.reverse();
			tweenColorChain.play();
		});
		tweenColorChain.play();
	}

	void Update () {
	}
}
