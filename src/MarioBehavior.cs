using UnityEngine;

/// <summary>
/// Moves Mario on the ground plane from MarioController's inputs and keeps the GameManager
/// movement flags that Peach, the toads and the lantern read.
/// </summary>
public class MarioBehavior : MonoBehaviour
{
    public float walkSpeed = 5f, runSpeed = 9f, sneakSpeed = 2.5f;
    public float jumpSpeed = 7f, gravity = 20f;
    public float height = 1f; // Hauteur de Mario au-dessus du sol
    public float groundCheckDistance = 1.1f;

    Vector3 moveInputVector;
    bool jumpRequested;
    float verticalSpeed;
    MarioActions marioActions;

    void Start()
    {
        marioActions = GetComponent<MarioActions>();
    }

    /// <summary>
    /// Turns the axes into a direction on the ground plane by the camera's yaw.
    /// </summary>
    public void SetInputs(ref PlayerCharacterInputs inputs)
    {
        Vector3 moveInput = Vector3.ClampMagnitude(new Vector3(inputs.MoveAxisRight, 0f, inputs.MoveAxisForward), 1f);
        Vector3 cameraForward = Vector3.ProjectOnPlane(inputs.CameraRotation * Vector3.forward, Vector3.up).normalized;
        // Looking straight down, the camera's up gives the yaw.
        if (cameraForward.sqrMagnitude == 0f)
            cameraForward = Vector3.ProjectOnPlane(inputs.CameraRotation * Vector3.up, Vector3.up).normalized;
        moveInputVector = Quaternion.LookRotation(cameraForward, Vector3.up) * moveInput;
        if (inputs.JumpDown)
            jumpRequested = true;
    }

    void Update()
    {
        // Caché ou en pause : Mario ne bouge pas
        if (!GameManager.canMove)
        {
            jumpRequested = false;
            return;
        }

        GameManager.isCrouching = Input.GetKey(GameManager.sneakKey);
        GameManager.isMoving = moveInputVector.sqrMagnitude > 0f;
        GameManager.isRunning = GameManager.isMoving && !GameManager.isCrouching && Input.GetKey(GameManager.runKey) && marioActions.canRun;
        GameManager.isWalking = GameManager.isMoving && !GameManager.isRunning && !GameManager.isCrouching;

        float speed = GameManager.isRunning ? runSpeed : GameManager.isCrouching ? sneakSpeed : walkSpeed;
        transform.position += moveInputVector * speed * Time.deltaTime;

        // A short ray down tells whether Mario stands on the ground.
        GameManager.isGrounded = Physics.Raycast(transform.position, Vector3.down, out RaycastHit hit, groundCheckDistance) && verticalSpeed <= 0f;
        if (GameManager.isGrounded)
        {
            verticalSpeed = jumpRequested ? jumpSpeed : 0f;
            transform.position = hit.point + Vector3.up * height;
        }
        else
            verticalSpeed -= gravity * Time.deltaTime;

        transform.position += Vector3.up * verticalSpeed * Time.deltaTime;
        jumpRequested = false;
    }
}
