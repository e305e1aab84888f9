using UnityEngine;

/// <summary>
/// Caches the renderer that CheckHit reads for bar width.
/// </summary>
public class BarSpriteScript : MonoBehaviour {
	public Renderer rendererObject;

	// Use this for initialization
	void Start () {
		rendererObject = (Renderer)GetComponent(typeof(Renderer));
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
