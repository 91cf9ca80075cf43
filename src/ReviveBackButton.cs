/*
 * Closes the revive screen and clears the pause menu's flag for it.
 */
using UnityEngine;

public class ReviveBackButton : MonoBehaviour {

	public void BackButton(){
		PauseMenu.instance.ressberryScreen.SetActive(false);
		PauseMenu.instance.ressberryScreenUp = false;
	}



}
