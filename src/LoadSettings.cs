/*
 * Applies saved display settings at startup. A missing width or height resets the resolution to
 * 1024 by 576 with resIndex 0. Fullscreen is used only when isFullscreen is 1. Each axis-invert
 * flag that is not 1 is stored as 0.
 */
using UnityEngine;

public class LoadSettings : MonoBehaviour {

	void Awake(){
		//first time load
		if (PlayerPrefs.GetInt("resx")==0 || (PlayerPrefs.GetInt("resy")==0)){
			PlayerPrefs.SetInt("resx", 1024);
			PlayerPrefs.SetInt("resy", 576);
			PlayerPrefs.SetInt("resIndex", 0);
		}
		if (PlayerPrefs.GetInt("isFullscreen")==1){
			Screen.SetResolution(PlayerPrefs.GetInt("resx"), PlayerPrefs.GetInt("resy"), true);
		}
		else {
			Screen.SetResolution(PlayerPrefs.GetInt("resx"), PlayerPrefs.GetInt("resy"), false);
		}

		if (PlayerPrefs.GetInt("hInverted") != 1) {
			PlayerPrefs.SetInt("hInverted", 0);
		}

		if (PlayerPrefs.GetInt("vInverted") != 1) {
			PlayerPrefs.SetInt("vInverted", 0);
		}

	}
}
