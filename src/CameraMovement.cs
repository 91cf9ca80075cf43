/*
 * Moves a camera rig toward a followed object every frame and orbits it from mouse or keyboard
 * input, while a child Camera zooms along its own forward axis. Start reads the inversion settings
 * and finds the tracking point; Update eases the rig toward its target, then hands input to the
 * horizontal, vertical and scroll handlers. Yaw and pitch live in two floats that are rebuilt into
 * one rotation whenever either changes, so anything else that rotates the rig must be followed by
 * SetRotation. TargetSwap and ReturnToFox only change which object is followed.
 */
using UnityEngine;

public class CameraMovement : MonoBehaviour
{
    [HideInInspector]
    public bool hoverOver;

    public float mouseSensitivity = 5.0f;
    public float cameraDistOffset = 10.0f;
    public float maxLookUpDownAngle = 60.0f;
    public float minZoom = 6.0f;
    public float maxZoom = 18.0f;
    public float scrollSpeed;

    public bool inverseHorizontal;
    public bool inverseVertical;

    private Camera mainCamera;
    private GameObject cameraHolder;
    private GameObject foxTarget;
    public GameObject target;

    private float horizontalRotation;
    private float verticalRotation;

    private Vector3 newRotation;

    private TurnManager turnManager;

    // Start is called before the first frame update
    void Start()
    {
        // PlayerPrefs.GetInt returns 0 for a key never saved, so both axes start uninverted by
        // default.
        if (PlayerPrefs.GetInt("hInverted") == 1)
            inverseHorizontal = true;
        else
            inverseHorizontal = false;

        if (PlayerPrefs.GetInt("vInverted") == 1)
            inverseVertical = true;
        else
            inverseVertical = false;

        turnManager = FindObjectOfType<TurnManager>();
        mainCamera = GetComponentInChildren<Camera>();
        cameraHolder = this.gameObject;
        // This object must exist in the scene when Start runs, because Update reads the target's
        // position every frame.
        foxTarget = GameObject.Find("CameraTrackingPoint");
        target = foxTarget;
        // Seeding yaw from the rig's scene rotation lets the first input continue from the current
        // view instead of jumping.
        horizontalRotation = cameraHolder.transform.eulerAngles.y;
        // eulerAngles gives 0 to 360; the pitch is clamped about 0, so an upward look is read as negative.
        verticalRotation = Mathf.DeltaAngle(0f, cameraHolder.transform.eulerAngles.x);
    }

    /// <summary>
    /// Re-syncs the stored angles from the transform; without it, the next input would reapply the
    /// old yaw and pitch and snap the view back.
    /// </summary>
    public void SetRotation()
    {
        horizontalRotation = cameraHolder.transform.eulerAngles.y;
        verticalRotation = Mathf.DeltaAngle(0f, cameraHolder.transform.eulerAngles.x);
    }

    // Update is called once per frame
    void Update()
    {
        // While hoverOver is set, the target is reassigned every frame, overriding any TargetSwap
        // or ReturnToFox until the flag clears.
        if (hoverOver)
        {
            target = TurnManager.instance.combatManager.staticPoint;
        }


        // Lerp with t = deltaTime * 3 covers a fraction of the remaining gap each frame: at 60 fps
        // t is about 0.05, so the rig closes 5% of the distance per frame and eases in.
        cameraHolder.transform.position = Vector3.Lerp(cameraHolder.transform.position, target.transform.position, Time.deltaTime * 3);

        //left-right movement
        if (Input.GetAxis("Horizontal") != 0 || Input.GetAxis("Mouse X") != 0)
        {
            HorizontalMovement();
        }
        //up-down movement
        if (Input.GetAxis("Vertical") != 0 || Input.GetAxis("Mouse Y") != 0)
        {
            VerticalMovement();
        }

        if (Input.GetAxis("Mouse ScrollWheel") != 0)
        {
            Scrolling();
        }

    }

    /// <summary>
    /// Chooses the combat camera point during combat, otherwise the tracking point found in Start.
    /// </summary>
    public void TargetSwap()
    {
        if (turnManager.currentlyInCombat)
        {
            target = TurnManager.instance.combatManager.cameraPoint;
        }
        else if (!turnManager.currentlyInCombat)
        {
            target = foxTarget;
        }
    }

    public void ReturnToFox()
    {
        target = foxTarget;
    }


  

    //left right movement
    void HorizontalMovement()
    {
        //mouse right-click movement
        if (Input.GetKey(KeyCode.Mouse1))
        {
            // Holding the right mouse button takes priority over A/D; mouse yaw gets an extra 2.5x
            // factor, e.g. Mouse X 1 at sensitivity 5 and deltaTime 0.02 turns 0.25 degrees.
            Vector3 newRotation = new Vector3(0f, horizontalRotation, 0f);

            if (!inverseHorizontal)
                horizontalRotation += Input.GetAxis("Mouse X") * mouseSensitivity * 2.5f * Time.deltaTime;

            else if (inverseHorizontal)
                horizontalRotation -= Input.GetAxis("Mouse X") * mouseSensitivity * 2.5f * Time.deltaTime;

            // The stored pitch is included so a yaw change keeps the current up/down angle.
            newRotation = new Vector3(verticalRotation, horizontalRotation, 0f);
            cameraHolder.transform.localRotation = Quaternion.Euler(newRotation);
        }

        else if (Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.D))
        {
            // Keyboard yaw uses the Horizontal axis without the extra mouse factor.
            newRotation = new Vector3(0f, horizontalRotation, 0f);

            if (!inverseHorizontal)
                horizontalRotation += Input.GetAxis("Horizontal") * mouseSensitivity * Time.deltaTime;

            else if (inverseHorizontal)
                horizontalRotation -= Input.GetAxis("Horizontal") * mouseSensitivity * Time.deltaTime;

            newRotation = new Vector3(verticalRotation, horizontalRotation, 0f);
            cameraHolder.transform.localRotation = Quaternion.Euler(newRotation);
        }
    }

    //up down movement
    void VerticalMovement()
    {
        //mouse right-click vertical movement
        if (Input.GetKey(KeyCode.Mouse1))
        {
            // Mouse pitch uses a 2x factor on the Mouse Y axis.
            newRotation = new Vector3(verticalRotation, 0f, 0f);

            if (!inverseVertical)
                verticalRotation += Input.GetAxis("Mouse Y") * mouseSensitivity * 2f * Time.deltaTime;
            else if (inverseVertical)
                verticalRotation -= Input.GetAxis("Mouse Y") * mouseSensitivity * 2f * Time.deltaTime;

            // Pitch is held within plus or minus maxLookUpDownAngle, so with the default 60 a
            // value of 65 becomes 60; this relies on Start storing pitch as a signed angle.
            verticalRotation = Mathf.Clamp(verticalRotation, -maxLookUpDownAngle, maxLookUpDownAngle);
            newRotation = new Vector3(verticalRotation, horizontalRotation, 0f);
            cameraHolder.transform.localRotation = Quaternion.Euler(newRotation);
        }

        else if (Input.GetKey(KeyCode.W) || Input.GetKey(KeyCode.S))
        {
            // Keyboard pitch follows the Vertical axis and is clamped the same way.
            newRotation = new Vector3(0f, horizontalRotation, 0f);

            if (!inverseVertical)
                verticalRotation += Input.GetAxis("Vertical") * mouseSensitivity * Time.deltaTime;
            else if (inverseVertical)
                verticalRotation -= Input.GetAxis("Vertical") * mouseSensitivity * Time.deltaTime;

            verticalRotation = Mathf.Clamp(verticalRotation, -maxLookUpDownAngle, maxLookUpDownAngle);
            newRotation = new Vector3(verticalRotation, horizontalRotation, 0f);
            cameraHolder.transform.localRotation = Quaternion.Euler(newRotation);
        }
    }

    //forward backwards movement
    void Scrolling()
    {
        // Zooming moves the child camera toward the rig only while it is farther than minZoom; the
        // step depends on scrollSpeed and deltaTime, not on how far the wheel turned.
        if (Input.GetAxis("Mouse ScrollWheel") > 0 && Vector3.Distance(cameraHolder.transform.position, mainCamera.transform.position) > minZoom)
        {
            mainCamera.transform.position += mainCamera.transform.forward * Time.deltaTime * scrollSpeed;
        }

        // Zooming out backs the camera away only while it is nearer than maxZoom.
        if (Input.GetAxis("Mouse ScrollWheel") < 0 && Vector3.Distance(cameraHolder.transform.position, mainCamera.transform.position) < maxZoom)
        {
            mainCamera.transform.position -= mainCamera.transform.forward * Time.deltaTime * scrollSpeed;
        }
    }
}
