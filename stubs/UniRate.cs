// Stand-in for the UniRate rating-prompt plug-in: a plain stand-in written for this project from the
// game's callers, not the vendor's code. The prompt is printed instead of shown, and asked for once.
using UnityEngine;

public class UniRate
{
	static UniRate instance;

	public static UniRate Instance
	{
		get
		{
			if (instance == null) instance = new UniRate();
			return instance;
		}
	}

	bool prompted;

	public bool ShouldPromptForRating()
	{
		return !prompted;
	}

	public void PromptIfNetworkAvailable()
	{
		prompted = true;
		Debug.Log("UniRate: asks the player to rate the game (Rate it / Remind me later / No, thanks)");
	}
}
