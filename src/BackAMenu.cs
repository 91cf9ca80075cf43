/*
 * A back button that closes whichever main-menu panel is open.
 */
using UnityEngine;

public class BackAMenu : MonoBehaviour {


	public void ButtonPressed(){

		MainMenu.instance.CloseAMenu();

	}


}
