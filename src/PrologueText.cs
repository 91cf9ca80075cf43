/*
 * Types dialogueLine into text one character at a time, waiting timePerLetter seconds after each
 * and adding to any text already shown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class PrologueText : MonoBehaviour
{
    public Text text;
    public string dialogueLine;
    public float timePerLetter;

    public void BeginText()
    {
        StartCoroutine(TypeDialogue());
    }

    IEnumerator TypeDialogue() 
    {
        foreach(char letter in dialogueLine)
        {
            text.text += letter;
            yield return new WaitForSeconds (timePerLetter);
        }
    }
}
