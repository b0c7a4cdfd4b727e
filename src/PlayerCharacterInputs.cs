using UnityEngine;

/// <summary>
/// What MarioController hands to MarioBehavior each frame.
/// </summary>
public struct PlayerCharacterInputs
{
    public float MoveAxisForward;
    public float MoveAxisRight;
    public Quaternion CameraRotation;
    public bool JumpDown;
}
