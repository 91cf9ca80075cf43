using UnityEngine;

/// <summary>
/// Moves the credits a fixed step each frame, so speed depends on frame rate.
/// </summary>
public class CreditsScrolling : MonoBehaviour {

	public float speed;
	public GameObject credits;

	// Update is called once per frame
	void Update () {

		credits.transform.Translate(Vector3.up*speed);
	
	}
}
