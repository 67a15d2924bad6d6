/*
 * On the first run, marked by an unset newPlayer key, grants 12 gold and schedules three
 * daily-bonus notifications 24, 48 and 72 hours ahead. Every run then starts loading the Map scene
 * in the background with activation held back. GoMap plays the click sound and releases
 * activation, so the switch happens as soon as loading finishes.
 */
using UnityEngine;
using System.Collections;
using System;
using Assets.SimpleAndroidNotifications;

public class StartMenu : MonoBehaviour {
	public AudioSource audioManager;
	public AudioClip playSound;
	AsyncOperation async;

	void Start () {


		if (PlayerPrefs.GetInt ("newPlayer") == 0) {
			PlayerPrefs.SetInt ("Gold",12);
			PlayerPrefs.SetInt ("newPlayer", 1);


			NotificationManager.SendWithAppIcon (TimeSpan.FromHours (24), Application.productName, "Your Daily bonus is waiting for you.", Color.white, NotificationIcon.Bell);
			NotificationManager.SendWithAppIcon (TimeSpan.FromHours (48), Application.productName, "Your Daily bonus is waiting for you.", Color.white, NotificationIcon.Bell);
			NotificationManager.SendWithAppIcon (TimeSpan.FromHours (72), Application.productName, "Your Daily bonus is waiting for you.", Color.white, NotificationIcon.Bell);
							}

		StartCoroutine (LoadScene ());
			
	}

	IEnumerator LoadScene(){
		async = Application.LoadLevelAsync ("Map");
		// While activation is held, the loaded scene is not shown and the operation does not
		// complete until SwitchScene sets this to true.
		async.allowSceneActivation = false;
		Debug.Log ("start loading");
		yield return async;

	}

	void SwitchScene(){
		// async is null only if GoMap runs before Start has begun the coroutine.
		if (async != null) {
			async.allowSceneActivation = true;
		}
	}
		


	
	public void GoMap(){
		SoundManager.Instance.PlaySound ();
		SwitchScene ();
	}
}
