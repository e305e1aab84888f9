/*
 * Plays the game's music and sound effects through the SoundKit singleton, honouring two mute
 * settings that persist in PlayerPrefs. Each effect method checks the sound flag when it is
 * called. Each music method re-reads the stored flags, stops the current track, starts its own
 * track and sets the volume to zero or to that track's level. The music toggle also changes the
 * volume of whatever track is already playing.
 */
using UnityEngine;

public class SoundScript : MonoBehaviour {

	public AudioClip musicGameOver;
	public AudioClip musicGame;
	public AudioClip musicTitle;

	public AudioClip soundPickup;
	public AudioClip soundMiss;
	public AudioClip soundExplode;
	public AudioClip soundBonk;
	public AudioClip soundPowerup;
	public AudioClip soundPowerdown;
	public AudioClip soundThrow;
	public AudioClip soundThrow2;
	public AudioClip soundThrow3;
	public AudioClip soundThrow4;
	public AudioClip soundThrow5;
	public AudioClip soundCount1;
	public AudioClip soundCount2;

	/// <summary>
	/// Both flags start false. Only Init can set them from PlayerPrefs, and only the toggles below
	/// can flip them.
	/// </summary>
	private bool muteMusic = false;
	private bool muteSound = false;

	/// <summary>
	/// Volume for unmuted music. Each PlayMusic method sets it, so unmuting restores the level of
	/// the track started last, 0.8 or 0.45.
	/// </summary>
	private float musicVolume = 0.8f;


	// Use this for initialization
	void Start () {
		Init();
	}

	/// <summary>
	/// PlayerPrefs.GetInt returns 0 for a missing key, so a fresh install starts unmuted. Init can
	/// only set the flags to true, so a later call never unmutes anything.
	/// </summary>
	private void Init() {
		if( PlayerPrefs.GetInt("muteSound") == 1 ) { muteSound = true; }
		if( PlayerPrefs.GetInt("muteMusic") == 1 ) { muteMusic = true; }
	}

	public void ToggleMuteSound() {
		if( muteSound ) {
			muteSound = false;
			PlayerPrefs.SetInt("muteSound", 0);
		}
		else {
			muteSound = true;
			PlayerPrefs.SetInt("muteSound", 1);
		}
	}
	/// <summary>
	/// Saves the new state to PlayerPrefs and applies it at once to the music already playing.
	/// Otherwise the music volume is set only when a track starts.
	/// </summary>
	public void ToggleMuteMusic() {
		if( muteMusic ) {
			muteMusic = false;
			PlayerPrefs.SetInt("muteMusic", 0);
			SoundKit.instance.backgroundSound.audioSource.volume = musicVolume;
		}
		else {
			muteMusic = true;
			PlayerPrefs.SetInt("muteMusic", 1);
			SoundKit.instance.backgroundSound.audioSource.volume = 0;
		}
	}

	public bool GetMuteSound() { return muteSound; }
	public bool GetMuteMusic() { return muteMusic; }
	
	// Update is called once per frame
	void Update () {
		
	}

	public void PlaySoundPowerup() {
		if( !muteSound ) { SoundKit.instance.playOneShot(soundPowerup, 1f); }
	}
	public void PlaySoundPowerdown() {
		if( !muteSound ) { SoundKit.instance.playOneShot(soundPowerdown, 1f); }
	}
	public void PlaySoundBonk() {
		if( !muteSound ) { SoundKit.instance.playOneShot(soundBonk, 1f); }
	}
	public void PlaySoundExplode() {
		if( !muteSound ) { SoundKit.instance.playOneShot(soundExplode, 1f); }
	}
	public void PlaySoundMiss() {
		if( !muteSound ) { SoundKit.instance.playOneShot(soundMiss, 1f); }
	}
	public void PlaySoundPickup() {
		// Pickup plays at 0.35, while every other effect here plays at full volume 1.
		if( !muteSound ) { SoundKit.instance.playOneShot(soundPickup, .35f); }
	}
	public void PlaySoundThrow() {
		if( !muteSound ) { SoundKit.instance.playOneShot(soundThrow, 1f); }
	}
	public void PlaySoundThrow2() {
		if( !muteSound ) { SoundKit.instance.playOneShot(soundThrow2, 1f); }
	}
	public void PlaySoundThrow3() {
		if( !muteSound ) { SoundKit.instance.playOneShot(soundThrow3, 1f); }
	}
	public void PlaySoundThrow4() {
		if( !muteSound ) { SoundKit.instance.playOneShot(soundThrow4, 1f); }
	}
	public void PlaySoundThrow5() {
		if( !muteSound ) { SoundKit.instance.playOneShot(soundThrow5, 1f); }
	}
	public void PlaySoundCount1() {
		if( !muteSound ) { SoundKit.instance.playOneShot(soundCount1, 1f); }
	}
	public void PlaySoundCount2() {
		if( !muteSound ) { SoundKit.instance.playOneShot(soundCount2, 1f); }
	}

	public void PlayMusicTitle() {
		// Re-reading the stored flags before starting keeps the new track in step with a mute
		// setting saved earlier.
		Init();
		StopMusic();

		musicVolume = 0.8f;
		SoundKit.instance.playBackgroundMusic(musicTitle, true);
		
		if( muteMusic ) {
			SoundKit.instance.backgroundSound.audioSource.volume = 0;
		}
		else {
			SoundKit.instance.backgroundSound.audioSource.volume = musicVolume;
		}
	}
	public void PlayMusicGame() {
		Init();
		StopMusic();

		musicVolume = 0.8f;
		SoundKit.instance.playBackgroundMusic(musicGame, true);

		if( muteMusic ) {
			SoundKit.instance.backgroundSound.audioSource.volume = 0;
		}
		else {
			SoundKit.instance.backgroundSound.audioSource.volume = musicVolume;
		}
	}
	public void PlayMusicGameOver() {
		Init();
		StopMusic();

		// The game-over track uses a lower level, 0.45, than the title and game tracks at 0.8.
		musicVolume = 0.45f;
		SoundKit.instance.playBackgroundMusic(musicGameOver, true);
		
		if( muteMusic ) {
			SoundKit.instance.backgroundSound.audioSource.volume = 0;
		}
		else {
			SoundKit.instance.backgroundSound.audioSource.volume = musicVolume;
		}
	}
	public void StopMusic() {
		// Each PlayMusic method calls this before starting its track, so the null check covers the
		// case where SoundKit holds no background sound yet.
		if( SoundKit.instance.backgroundSound != null ) { 
			SoundKit.instance.backgroundSound.audioSource.Stop();
		}
	}
}
