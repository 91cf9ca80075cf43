/*
 * Shows a message on this object's Text and fades it out over 4.5 seconds, then hides it. A single
 * static instance lets other code call SendNotification from anywhere.
 */
using UnityEngine;
using System.Collections;

public class ActionNotification : MonoBehaviour {

	private UnityEngine.UI.Text notification;
	private float currentTime;
	public static ActionNotification instance;
	private bool fading;
	private float duration = 4.5f;

	void Awake(){
		notification = GetComponent<UnityEngine.UI.Text>();
		notification.enabled = false;

		// The first copy to wake claims the static slot. Any later copy removes only this
		// component, and its Text stays disabled.
		if (!instance)
		{
			instance = this;
		}
		else
		{
			Destroy(this);	
		}

	}

	public void SendNotification(string notificationText){
		notification.text = notificationText;
		notification.enabled = true;


		// A new message stops the fade still running, so the newest message gets its full fade.
		StopAllCoroutines();
		StartCoroutine(FadeText());

	}

	private IEnumerator  FadeText() {
		currentTime = 0;
		notification.color = new Color(notification.color.r, notification.color.g, notification.color.b, 1);
		while (currentTime < duration) {
			// Alpha falls linearly with elapsed time; for example, at 2.25 of 4.5 seconds it is
			// 0.5.
			float alpha = Mathf.Lerp(1.0f, 0f, currentTime/duration);
			notification.color = new Color(notification.color.r, notification.color.g, notification.color.b, alpha);
			currentTime += Time.deltaTime;
			yield return null;
		}
		notification.enabled = false;
		
		
	}
}
