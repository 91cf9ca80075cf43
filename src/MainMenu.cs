/*
 * Runs the title menu. While no panel is up, it raycasts from the mouse and puts a pointer beside
 * any hit tagged CombatMenuItem. A click then uses that object's index to open the new-game, load
 * or settings panel, or to quit. Three flags record which panel is up.
 */
using UnityEngine;
using System.Collections;

public class MainMenu : MonoBehaviour {

	public GameObject pointer;
	public GameObject settingsPanel;
	public GameObject loadPanel;
	public GameObject newGamePanel;
	public GameObject menuButtons;
	public bool newGamePanelUp;
	public bool settingsPanelUp;
	public bool loadPanelUp;


	public static MainMenu instance;

	// Use this for initialization
	void Start () {
		// The first menu to start becomes the shared instance. A later one destroys its whole game
		// object.
		if (!instance)
		{
			instance = this;
		}
		else
		{
			Destroy(gameObject);	
		}

	}
	
	// Update is called once per frame
	void Update () {

		if (Input.GetKeyDown(KeyCode.Escape)){
			CloseAMenu();		
		}

		if (!settingsPanelUp && !loadPanelUp && !newGamePanelUp){

			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
			if (Physics.Raycast(ray, out hit) && hit.transform.tag == "CombatMenuItem"){
					
				pointer.SetActive(true);
				int index = hit.transform.GetComponent<MainMenuItems>().mainMenuIndex;
				pointer.transform.position = new Vector3(hit.transform.position.x + 2, hit.transform.position.y, hit.transform.position.z);
				
				if (index == 0 && Input.GetMouseButtonDown(0)){
					StartCoroutine("OpenNewGamePanel");

				}
				
				if (index == 1 && Input.GetMouseButtonDown(0)){
					StartCoroutine("OpenLoadPanel");
				}
				if (index ==2 && Input.GetMouseButtonDown(0)){
					settingsPanelUp = true;
					settingsPanel.SetActive(true);
				}
				if (index == 3 && Input.GetMouseButtonDown(0)){
					Application.Quit();
				}
				  
			}
			else {
				pointer.SetActive(false);
			}
		}

	}

	public void CloseAMenu(){
		if (settingsPanelUp){
			// Settings are checked before the panel hides. The early return leaves any other open
			// panel up until the next close.
			ApplyChanges.instance.CheckSettings();
			settingsPanel.SetActive(false);
			settingsPanelUp = false;
			return;
		}
		else if (loadPanelUp){
			loadPanel.SetActive(false);
			loadPanelUp = false;
		}
		if (newGamePanelUp){
			newGamePanel.SetActive(false);
			newGamePanelUp=false;
		}

	}

	private IEnumerator OpenNewGamePanel(){

		// The save previews load and the panel opens after 0.1 seconds. The flag is set only then,
		// so the menu stays clickable during that wait.
		yield return new WaitForSeconds(.1f);
		newGamePanel.GetComponent<PreviewSaveFiles>().PreloadSaveFiles();
		newGamePanel.SetActive (true);
		newGamePanelUp=true;
	}

	private IEnumerator OpenLoadPanel(){
		
		yield return new WaitForSeconds(.1f);
		loadPanel.GetComponent<PreviewSaveFiles>().PreloadSaveFiles();
		loadPanel.SetActive (true);
		loadPanelUp=true;
	}


}
