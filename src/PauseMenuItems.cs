/*
 * Lets one button script stand for any pause menu entry. Its index picks which method of the
 * PauseMenu on a parent object the click calls, and any index outside 0 to 3 makes the click do
 * nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class PauseMenuItems : MonoBehaviour
{
    public int pauseMenuIndex;          //0 = Continue Game, 1 = Settings, 2 = Main Menu, 3 = Quit Game    
    PauseMenu pointerVars;

    bool onButton;

    // Use this for initialization
    void Start()
    {
        pointerVars = GetComponentInParent<PauseMenu>();
    }

    public void OnClick()
    {
        if(pauseMenuIndex == 0)
        {
            pointerVars.Unpause();
        }
        if(pauseMenuIndex == 1)
        {
            pointerVars.OpenSettingsMenu();
        }
        if(pauseMenuIndex == 2)
        {
            pointerVars.ExitToMenu();
        }
        if(pauseMenuIndex == 3)
        {
            pointerVars.ExitToDesktop();
        }
    }
}
