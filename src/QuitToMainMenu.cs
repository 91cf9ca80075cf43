/*
 * A button handler that unpauses through PauseMenu and then loads the scene PauseMenu names as its
 * main menu.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;


public class QuitToMainMenu : MonoBehaviour
{
    public void QuitToMenu()
    {
        PauseMenu.instance.Unpause();
        SceneManager.LoadScene(PauseMenu.instance.MainMenuName);
    }
}
