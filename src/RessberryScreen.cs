/*
 * Holds the revive screen's portraits, health rings, health bars and name texts.
 */
using UnityEngine;

public class RessberryScreen : MonoBehaviour {

	public UnityEngine.UI.Image[] portraitTemplates;
	public UnityEngine.UI.Image[] healthRings;
	public GameObject[] healthbars;
	public UnityEngine.UI.Text[] nameHealthText;

}
