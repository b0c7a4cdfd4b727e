using UnityEngine;

/// <summary>
/// First-person camera on the follow point; the mouse turns it, scaled by the sensitivity setting.
/// </summary>
public class MarioCamera : MonoBehaviour
{
    public float maxPitch = 85f; // Jamais tout droit en haut ou en bas

    Transform followTransform;
    float yaw, pitch;

    public void SetFollowTransform(Transform t)
    {
        followTransform = t;
        yaw = transform.eulerAngles.y;
    }

    public void UpdateWithInput(float deltaTime, Vector3 rotationInput)
    {
        yaw += rotationInput.x * GameManager.mouseSensitivity * deltaTime;
        pitch = Mathf.Clamp(pitch - rotationInput.y * GameManager.mouseSensitivity * deltaTime, -maxPitch, maxPitch);
        transform.rotation = Quaternion.Euler(pitch, yaw, 0f);
        transform.position = followTransform.position;
    }
}
