using UnityEngine;

/// <summary>
/// Feeds raw mouse and keyboard axes to the camera and character each frame; the cursor is locked
/// from the first frame.
/// </summary>
public class MarioController : MonoBehaviour
{
    public MarioCamera marioCamera;
    public Transform cameraFollowPoint;
    public MarioBehavior mario; // Joueur
    const string mouseXInput = "Mouse X";
    const string mouseYInput = "Mouse Y";
    const string horizontalInput = "Horizontal";
    const string verticalInput = "Vertical";

    void Start()
    {
        //On bloque le curseur
        Cursor.lockState = CursorLockMode.Locked;

        //Cameras Setup ---------------------------------------------
        marioCamera.SetFollowTransform(cameraFollowPoint);
    }

    void Update()
    {
        HandleCharacterInput();
    }

    /// <summary>
    /// Camera look runs in LateUpdate so it follows movement already applied this frame, and is
    /// frozen while hiding or when movement is disabled.
    /// </summary>
    void LateUpdate()
    {
        if (GameManager.canMove && !GameManager.isHiding)
            HandleCameraInput();
    }

    private void HandleCameraInput()
    {
        //Les inputs pour bouger la caméra avec la souris
        float lookUpDown = Input.GetAxisRaw(mouseYInput);
        float lookLeftRight = Input.GetAxisRaw(mouseXInput);

        Vector3 lookInput = new Vector3(lookLeftRight, lookUpDown, 0f);

        //On fait bouger la caméra dans MarioCamera.cs
        marioCamera.UpdateWithInput(Time.deltaTime, lookInput);
    }
    private void HandleCharacterInput()
    {
        PlayerCharacterInputs characterInputs = new PlayerCharacterInputs();
        //On crée les inputs pour Mario
        characterInputs.MoveAxisForward = Input.GetAxisRaw(verticalInput);
        characterInputs.MoveAxisRight = Input.GetAxisRaw(horizontalInput);
        // Movement is relative to the camera's current rotation, so the camera must be assigned
        // before Update runs.
        characterInputs.CameraRotation = marioCamera.transform.rotation;
        characterInputs.JumpDown = Input.GetKeyDown(KeyCode.Space);

        //On envoit les inputs dans MarioBehavior.cs
        mario.SetInputs(ref characterInputs);
    }
}
