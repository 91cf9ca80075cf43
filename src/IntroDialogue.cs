/*
 * Types a single speaker's lines from a text asset into a speech panel that follows anchor 0 on
 * screen. StartDialogue returns at once if this trigger's dialogue is already active; otherwise it
 * hides other running triggers, marks this one active and starts TypeText. Each right click after
 * a line finishes, unless the pause menu is up, clears the text and types the next line. Once the
 * index passes the last line, TypeText calls EndDialogue, which closes the panel.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
/// <summary>
/// Intro dialogue script - triggered when dialogue trigger activated.
/// </summary>
public class IntroDialogue : MonoBehaviour {
	public GameObject speechPanel;
	public GameObject tipText;

	public Transform[] animalSpeechPoints;

	public TextAsset dialogue;

	bool speechBubbleFollowing;

	public Text textBox;

	string[] dialogueLines;

	public float timePerLetter;

	[HideInInspector]
	public bool isDialogueRunning;

	bool canContinueDialogue;

	int currentLine;

	public void StartDialogue(){

		// Keeps a second call from re-splitting the text and restarting the coroutine in the
		// middle of the conversation.
		if(gameObject.GetComponent<DialogueCheck>().isDialogueActive) return;

		speechPanel.SetActive (true);
		speechBubbleFollowing = true;

		//Make sure the test box is empty at the start of the dialogue
		textBox.text = string.Empty;

		dialogueLines = dialogue.text.Split ('\n');

		GameObject[] objectsToDisable = GameObject.FindGameObjectsWithTag ("DialogueTrigger");

		foreach (GameObject g in objectsToDisable) {
			DialogueCheck script = g.GetComponent<DialogueCheck> ();
			if (script.isDialogueActive) {
				g.SetActive (false);
			}
		}

		DialogueCheck checkScript = gameObject.GetComponent<DialogueCheck> ();
		checkScript.isDialogueActive = true;

		StartCoroutine ("TypeText");
	}

	IEnumerator TypeText() {

		// Reached on the click after the last line, e.g. with 4 lines currentLine becomes 4 > 3;
		// the end is detected here rather than in Update.
		if (currentLine > dialogueLines.Length - 1) {
			EndDialogue ();
			StopAllCoroutines ();
		} else {

			animalSpeechPoints [0].GetComponentInParent<AnimalAudio> ().Speaking (true);

			string curLine = dialogueLines [currentLine];

			for (int i = 0; i < curLine.Length; i++) {
				char letter = curLine [i];
				textBox.text += letter;
				yield return new WaitForSeconds (timePerLetter);
			}
			animalSpeechPoints [0].GetComponentInParent<AnimalAudio> ().Speaking (false);

			canContinueDialogue = true;
			tipText.SetActive (true);
		}

	}

	void Update(){
			if (speechBubbleFollowing) {
				// Repositioned every frame so the panel stays over the speaker as the camera
				// moves.
				Vector3 worldToScreenPoint = Camera.main.WorldToScreenPoint (animalSpeechPoints [0].position);
				speechPanel.transform.position = worldToScreenPoint;

				// Clicks are ignored while the pause menu is up, so the dialogue cannot move on
				// behind it.
				if (Input.GetMouseButtonDown (1) && canContinueDialogue && !PauseMenu.instance.pauseMenuUp) {
					StopAllCoroutines ();
					tipText.SetActive (false);
					textBox.text = string.Empty;
					currentLine++;
					canContinueDialogue = false;
					StartCoroutine ("TypeText");
				}

			}
	}

	void EndDialogue(){
		animalSpeechPoints [0].GetComponentInParent<AnimalAudio> ().Speaking (false);
		DialogueCheck checkScript = gameObject.GetComponent<DialogueCheck> ();
		checkScript.isDialogueActive = false;

		speechPanel.SetActive (false);
		speechBubbleFollowing = false;
			
	}
}
