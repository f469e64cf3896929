using UnityEngine;

/// <summary>
/// Free-look and fly camera. The key toggles above the disabled check keep working, so the camera
/// can be switched back on; movement and looking only run while it is enabled.
/// </summary>
public class MouseLook : MonoBehaviour {
	//SCRIPT DIRECTIONS:
	//	1. Attach script to your main camera.
	
	public Camera playerCam;
	public Camera uiCam;

	private Vector2 _mouseAbsolute;
	private Vector2 _smoothMouse;

	public Vector2 targetDirection;
	public Vector2 targetCharacterDirection;

	private TakeScreenshot screenshot;


	public float flySpeed = .5f;

	public GameObject characterBody;

	//Allow rotation
	private bool canLookAround = true;

	/// <summary>
	/// A value of 360 or more turns clamping off for that axis. Below that the range is plus or
	/// minus half, so 180 gives -90 to 90.
	/// </summary>
	public Vector2 clampInDegrees = new Vector2(360, 180);
	
	public Vector2 sensitivity = new Vector2(2, 2);
	/// <summary>
	/// Smoothing also multiplies the input, and the Lerp factor is its reciprocal: 3 moves a third
	/// of the way each frame, and 1 applies no smoothing.
	/// </summary>
	public Vector2 smoothing = new Vector2(3, 3);

	private Camera cam;



	// Use this for initialization
	void Start(){
        // Must sit on the same GameObject, because a middle mouse release calls InstaScreenshot on
        // it.
        screenshot = GetComponent<TakeScreenshot>();
       

		cam = transform.GetComponent<Camera>();

		// Set target direction to the camera's initial orientation.
		targetDirection = transform.localRotation.eulerAngles;

		// Set target direction for the character body to its inital state.
		if(characterBody) 
			targetCharacterDirection = characterBody.transform.localRotation.eulerAngles;
	}
	
	private void UiToggle()
    {
		uiCam.enabled = !uiCam.enabled;
    }

    /// <summary>
    /// Locks the cursor only when switching the camera on. Switching it off leaves the lock state
    /// unchanged.
    /// </summary>
    private void CamToggle()
    {
		cam.enabled = !cam.enabled;
		if(cam.enabled)
        {
            Cursor.lockState = CursorLockMode.Locked;
        }
	}

    private void CamSync()
    {
		cam.transform.position = playerCam.transform.position;
		cam.transform.rotation = playerCam.transform.rotation;
	}

    private void Update() {
		//Toggle looking around with the mouse
		if (Input.GetKeyUp(KeyCode.Space)) {
			canLookAround = !canLookAround;
		}
		
		if (Input.GetKeyUp(KeyCode.Keypad0)) {
			UiToggle();
		}

        if (Input.GetKeyUp(KeyCode.KeypadEnter)) {
            Cursor.lockState = CursorLockMode.Locked;
            CamToggle();
		}

        //Stop updating the script entirely if the camera is disabled
        if (!cam.enabled)
        {
            // The cursor is free while the fly camera is off and stays locked while it flies.
            Cursor.lockState = CursorLockMode.None;
            return;
        }

        if (Input.GetKeyUp(KeyCode.RightAlt))
        {
			CamSync();
		}

        if (Input.GetMouseButtonUp(2))
        {
            screenshot.InstaScreenshot();
        }

        //FlyCam
        if (Input.GetKey(KeyCode.U))
        {
            // The step is per frame and not scaled by Time.deltaTime, so flight speed follows the
            // frame rate.
            transform.position += transform.forward * flySpeed;
        }
        if (Input.GetKey(KeyCode.J))
        {

            transform.position -= transform.forward * flySpeed;
        }

        if (Input.GetKey(KeyCode.H))
        {
            transform.position -= transform.right * flySpeed;
        }
        if (Input.GetKey(KeyCode.K))
        {
            transform.position += transform.right * flySpeed;
        }

        //Stop updating the "Looking" part if you can't look around...
        if (!canLookAround)
            return;

		//Cache Quaternion Calculations
		Quaternion xQuaternion = Quaternion.Euler(targetDirection);
		// The character's starting rotation, applied again after the yaw each frame.
		Quaternion yQuaternion = Quaternion.Euler(targetCharacterDirection);

		// Get raw mouse input for a cleaner reading on more sensitive mice.
		Vector2 mouseDelta = new Vector2( Input.GetAxisRaw("Mouse X"), Input.GetAxisRaw("Mouse Y"));

		//Scale input against the sensitivity setting and multiply that against the smoothing value.
		mouseDelta = Vector2.Scale(mouseDelta, new Vector2(sensitivity.x*smoothing.x, sensitivity.y*smoothing.y));

		//Interpolate mouse movement (Lerp) over time to apply smoothing delta.
		_smoothMouse.x = Mathf.Lerp (_smoothMouse.x, mouseDelta.x, 1f/smoothing.x);
		// _mouseAbsolute is never reset, so it holds the total turn away from the starting
		// orientation.
		_smoothMouse.y = Mathf.Lerp (_smoothMouse.y, mouseDelta.y, 1f/smoothing.y);

		//Find the absolute mouse movement value from point zero.
		_mouseAbsolute += _smoothMouse;

		//Clamp and apply the local x value first, so as not to be affected by world transforms.
		if (clampInDegrees.x < 360)
			_mouseAbsolute.x = Mathf.Clamp(_mouseAbsolute.x, -clampInDegrees.x * 0.5f, clampInDegrees.x * 0.5f);

		//Get rotation quaternion around the target's right axis by Mouse Y
		Quaternion xRotation = Quaternion.AngleAxis(-_mouseAbsolute.y, xQuaternion * Vector3.right);
		
		//Rotate the object
		transform.localRotation = xRotation;
		
		//Rotate it vector wise to the direction you're looking at.
		transform.localRotation *= xQuaternion;	
		
		//Clamp the y value
		if (clampInDegrees.y < 360) _mouseAbsolute.y = Mathf.Clamp (_mouseAbsolute.y, -clampInDegrees.y * 0.5f, clampInDegrees.y * 0.5f);
		
		//Then apply the global rotation.
		if(characterBody) {
			//Gets rotation quaternion around the character's up axis
			Quaternion yRotation = Quaternion.AngleAxis(_mouseAbsolute.x, characterBody.transform.up);
			// The body's local rotation is replaced each frame, not added to, so other scripts
			// rotating it get overwritten.
			characterBody.transform.localRotation = yRotation;
			//Apply the initial rotation of the character
			characterBody.transform.localRotation *= yQuaternion;
		} else {
			// Without a body, yaw turns the camera itself about world up, converted into its local
			// space.
			Quaternion yRotation = Quaternion.AngleAxis(_mouseAbsolute.x, transform.InverseTransformDirection (Vector3.up));
			transform.localRotation *= yRotation;
		}
	}
}
