/*
 * Tags a main-menu object with the index MainMenu uses to pick its action.
 */
using UnityEngine;

public class MainMenuItems : MonoBehaviour {

	public int mainMenuIndex;

}
