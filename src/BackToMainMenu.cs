/*
 * Leaves the save-slot screen by switching off delete mode on the shared mode object and on each
 * listed slot, then closes the open menu.
 */
using UnityEngine;

public class BackToMainMenu : MonoBehaviour {

	public DeleteFileMode mode;
	public GameObject[] slots;

	public void ButtonPressed(){
		mode.baseDeleteMode = false;

		//turn off delete mode if in it
		foreach (GameObject g in slots){

			if (g.GetComponent<DeleteSave>().deleteMode){
				g.GetComponent<DeleteSave>().deleteMode=false;
			}
		}

		MainMenu.instance.CloseAMenu();

	}

}
