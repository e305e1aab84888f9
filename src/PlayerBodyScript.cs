using UnityEngine;

/// <summary>
/// Sits on each player body. body2 is the jaw, which the menus hide on their still copies.
/// </summary>
public class PlayerBodyScript : MonoBehaviour {

	public GameObject body2;
}
