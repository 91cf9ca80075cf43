/*
 * Component for a stats-screen button whose Start and ButtonPressed bodies are empty.
 */
using UnityEngine.UI;
using UnityEngine;

public class StatsScreenButtonID : MonoBehaviour {
 	void Start ()
    {
	}

    public void ButtonPressed()
    {
        
    }
}
