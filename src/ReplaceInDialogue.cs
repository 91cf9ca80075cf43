/*
 * Points dialogue references at a new speech point in place of this character's current
 * SpeechPoint. On "Level One" only, ReplaceWith searches every DialogueTrigger-tagged object for a
 * Badger, Owl or Snake cutscene whose animalSpeechPoints holds this object's child SpeechPoint
 * transform, and overwrites that entry. In every scene it then updates the PlayDialogue speaker
 * lists. The three cutscene methods share cutsceneOb, idRefernce and foundReference as match
 * state, and each method clears the flag after using it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


public class ReplaceInDialogue : MonoBehaviour {

    /// <summary>
    /// This match state is written by a cutscene search loop and used right after it; idRefernce is
    /// the index within animalSpeechPoints.
    /// </summary>
    GameObject cutsceneOb;
    bool foundReference;
    int idRefernce;

    public void ReplaceWith (Transform newSpeechPoint)
    {
        //BADGER, OWL, & SNAKE ONLY
        if (SceneManager.GetActiveScene().name == "Level One")
        {
            // Each method clears foundReference once it replaces an entry, so a match found in one
            // cutscene type is not applied by the next method.
            BadgerCutscene(newSpeechPoint);
            OwlCutscene(newSpeechPoint);
            SnakeCutscene(newSpeechPoint);
        }
        // This call is outside the scene check, so PlayDialogue lists are updated in every scene.
        RepeatableDialogue(newSpeechPoint);
    }

    void BadgerCutscene(Transform _newSpeechPoint)
    {
        GameObject[] dialogueTriggers = GameObject.FindGameObjectsWithTag("DialogueTrigger");
        foreach (GameObject go in dialogueTriggers)
        {
            if (go.GetComponent<BadgerCutscene>())
            {
                for (int i = 0; i < go.GetComponent<BadgerCutscene>().animalSpeechPoints.Length; i++)
                {
                    // The loop keeps overwriting cutsceneOb and idRefernce, so when several
                    // entries or triggers match, only the last match is replaced.
                    if (gameObject.GetComponentInChildren<SpeechPoint>().transform == go.GetComponent<BadgerCutscene>().animalSpeechPoints[i])
                    {
                        cutsceneOb = go;
                        idRefernce = i;
                        foundReference = true;
                    }
                }
            }
        }
        if (foundReference)
        {
            // Only one array entry is written per call, the one recorded last.
            cutsceneOb.GetComponent<BadgerCutscene>().animalSpeechPoints[idRefernce] = _newSpeechPoint;
            foundReference = false;
            print("Replaced " + gameObject.name + "'s speechpoint in BadgerCutscene with new speechpoint");
        }
    }

    void OwlCutscene(Transform _newSpeechPoint)
    {
        GameObject[] dialogueTriggers = GameObject.FindGameObjectsWithTag("DialogueTrigger");
        foreach (GameObject go in dialogueTriggers)
        {
            if (go.GetComponent<OwlCutscene>())
            {
                for (int i = 0; i < go.GetComponent<OwlCutscene>().animalSpeechPoints.Length; i++)
                {
                    // This follows the same last-match-wins search as BadgerCutscene, but for
                    // OwlCutscene arrays.
                    if (gameObject.GetComponentInChildren<SpeechPoint>().transform == go.GetComponent<OwlCutscene>().animalSpeechPoints[i])
                    {
                        cutsceneOb = go;
                        idRefernce = i;
                        foundReference = true;
                    }
                }
            }
        }
        if (foundReference)
        {
            cutsceneOb.GetComponent<OwlCutscene>().animalSpeechPoints[idRefernce] = _newSpeechPoint;
            foundReference = false;
            print("Replaced " + gameObject.name + "'s speechpoint in OwlCutscene with new speechpoint");
        }
    }

    void SnakeCutscene(Transform _newSpeechPoint)
    {
        GameObject[] dialogueTriggers = GameObject.FindGameObjectsWithTag("DialogueTrigger");
        foreach (GameObject go in dialogueTriggers)
        {
            if (go.GetComponent<SnakeCutscene>())
            {
                for (int i = 0; i < go.GetComponent<SnakeCutscene>().animalSpeechPoints.Length; i++)
                {
                    // This follows the same last-match-wins search again, for SnakeCutscene
                    // arrays.
                    if (gameObject.GetComponentInChildren<SpeechPoint>().transform == go.GetComponent<SnakeCutscene>().animalSpeechPoints[i])
                    {
                        cutsceneOb = go;
                        idRefernce = i;
                        foundReference = true;
                    }
                }
            }
        }
        if (foundReference)
        {
            cutsceneOb.GetComponent<SnakeCutscene>().animalSpeechPoints[idRefernce] = _newSpeechPoint;
            foundReference = false;
            print("Replaced " + gameObject.name + "'s speechpoint in SnakeCutscene with new speechpoint");
        }
    }

    void RepeatableDialogue(Transform _newSpeechPoint)
    {
        print("Replace in Dialogue called for " + name);
        GameObject[] dialogueTriggers = GameObject.FindGameObjectsWithTag("DialogueTrigger");
        foreach (GameObject go in dialogueTriggers)
        {
            if (go.GetComponent<PlayDialogue>())
            {
                for (int i = 0; i < go.GetComponent<PlayDialogue>().animalsSpeaking.Count; i++)
                {
                    // Unlike the cutscene methods, this replaces every matching entry across all
                    // triggers, and it compares against each speaker's child SpeechPoint instead
                    // of a stored transform.
                    if (gameObject.GetComponentInChildren<SpeechPoint>().transform == go.GetComponent<PlayDialogue>().animalsSpeaking[i].GetComponentInChildren<SpeechPoint>().transform)
                    {
                        print("Replaced " + gameObject.name + "'s speechpoint in " + go.name + " with new speechpoint");
                        // animalsSpeaking holds speaker GameObjects, so it stores the
                        // OverworldPartyMovement object that is a parent of the new speech point.
                        go.GetComponent<PlayDialogue>().animalsSpeaking[i] = _newSpeechPoint.gameObject.GetComponentInParent<OverworldPartyMovement>().gameObject;
                    }
                }
            }
        }
    }
}
