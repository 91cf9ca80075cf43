using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Has no behaviour; both callbacks are empty.
/// </summary>
public class MainMenuLoadOption : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
