/*
 * Switches between the combat entry UI and a camera view of the battlefield. One press points the
 * camera at the current combat manager's camera point and hides the UI. The next press calls
 * ReturnToFox and shows the UI again, and the button label changes to match each view.
 */
using UnityEngine;
using UnityEngine.UI;

public class ViewBattlefieldButton : MonoBehaviour
{

    public GameObject enterCombatUi;
    Text buttonText;
    /// <summary>
    /// This starts false, so the first press moves the camera to the battlefield.
    /// </summary>
    bool battlefieldView;

    /// <summary>
    /// Use this for initialization.
    /// </summary>
    void Start ()
    {
        buttonText = GetComponentInChildren<Text>();
	}
	
    /// <summary>
    /// Switches between the battlefield view and combat ui view.
    /// </summary>
    public void SwitchView()
    {

        if (!battlefieldView)
        {
            GameObject.FindGameObjectWithTag("MainCamera").GetComponentInParent<CameraMovement>().target = enterCombatUi.GetComponentInChildren<EnterCombatMenu>().currentCombatManager.cameraPoint;
            enterCombatUi.SetActive(false);
            buttonText.text = "View Combat Screen";
            battlefieldView = true;
            PauseMenu.instance.combatMenuUp = false;
        }
        else
        {
            GameObject.FindGameObjectWithTag("MainCamera").GetComponentInParent<CameraMovement>().ReturnToFox();
            enterCombatUi.SetActive(true);
            buttonText.text = "View Battlefield";
            battlefieldView = false;
            PauseMenu.instance.combatMenuUp = false;
        }
    }
}
