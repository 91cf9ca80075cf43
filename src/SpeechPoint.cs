/*
 * Marks a speaker's bubble anchor and names its bubble sprite.
 */
using UnityEngine;

public class SpeechPoint : MonoBehaviour
{
    public int id;
    public string loadString;
}
