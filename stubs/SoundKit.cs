// Stand-in for the SoundKit audio plug-in: a plain stand-in written for this project from the game's
// callers (SoundScript), not the vendor's code. Nothing is heard; each sound is printed instead.
using UnityEngine;

public class SoundKit
{
	/// <summary>The music now playing: null until music first plays.</summary>
	public class Sound
	{
		public AudioSource audioSource;
	}

	static SoundKit shared;

	public static SoundKit instance
	{
		get
		{
			if (shared == null) shared = new SoundKit();
			return shared;
		}
	}

	public Sound backgroundSound;

	public void playOneShot(AudioClip clip, float volume)
	{
		Debug.Log("SoundKit: plays " + ClipName(clip) + " at volume " + volume);
	}

	public void playBackgroundMusic(AudioClip clip, bool loop)
	{
		if (backgroundSound == null) backgroundSound = new Sound { audioSource = new AudioSource() };
		AudioSource source = backgroundSound.audioSource;
		source.Stop();
		source.clip = clip;
		source.isPlaying = true;
		Debug.Log("SoundKit: music " + ClipName(clip) + (loop ? ", looping" : ", once"));
	}

	static string ClipName(AudioClip clip)
	{
		return clip == null ? "(no clip)" : clip.name;
	}
}
