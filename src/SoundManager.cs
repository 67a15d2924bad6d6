/*
 * Keeps one persistent audio player for sound effects and music, with each on/off choice stored in
 * PlayerPrefs, where 0 means on. Awake makes sure only one instance exists across scenes and reads
 * both stored choices. The effect methods play a clip only while the effects flag is set. The two
 * toggle methods flip the stored value, the mute state and the flag together, then return the new
 * state.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{

		[SerializeField] private AudioSource _audio;
	[SerializeField] private AudioSource _audioSound;
	public AudioClip playSound;
	public AudioClip paddleSound;
	public AudioClip breakSound;
	public AudioClip bonusSound;

	public static SoundManager Instance {get;set;}
	private bool _soundEfxOnOff;

	void Awake () {

		// A second copy, made when a scene holding this object loads again, destroys itself at
		// once so Instance keeps pointing to the first.
		if (Instance != null) {
			DestroyImmediate (gameObject);
			return;

		}
		Instance = this;
		DontDestroyOnLoad (gameObject);

		// An unset key reads as 0, so on first launch both effects and music start on.
		if (PlayerPrefs.GetInt ("SoundOn") == 0) {
			_soundEfxOnOff = true;
		} else {
			_soundEfxOnOff = false;
		}
		if (PlayerPrefs.GetInt ("MusicOn") == 0) {

			_audio.mute = false;
		} else {
			_audio.mute = true;
		}
	}

	public void PlaySound(){
		if (_soundEfxOnOff == true) {
			_audioSound.PlayOneShot (playSound,1);
		}
	}

	public void PaddleSound(){
		if (_soundEfxOnOff == true) {
			_audioSound.PlayOneShot (paddleSound,0.7f);
		}
	}

	public void BrickSound(){
		if (_soundEfxOnOff == true) {
			_audioSound.PlayOneShot (breakSound,0.5f);
		}
	}

	public void BonusSound(){
		if (_soundEfxOnOff == true) {
			_audioSound.PlayOneShot (bonusSound);
		}
	}

	/// <summary>
	/// Returns true when effects end up on; it decides from the stored key, not from the flag.
	/// </summary>
	public bool SoundOnOff(){
		if (PlayerPrefs.GetInt ("SoundOn") == 0) {
			_soundEfxOnOff = false;

			_audioSound.mute = true;
			PlayerPrefs.SetInt("SoundOn",1);

			return false;
		} else {
			PlayerPrefs.SetInt ("SoundOn", 0); 
			_soundEfxOnOff = true;
			_audioSound.mute = false;

			return true;
		}
	}

	public bool MusicOnOff(){
		if (PlayerPrefs.GetInt ("MusicOn") == 0) {
			_audio.mute = true;

			PlayerPrefs.SetInt ("MusicOn", 1);

			return false;

		} else {
			_audio.mute = false;


			PlayerPrefs.SetInt ("MusicOn", 0); 
			return true;

		}
	}
}
