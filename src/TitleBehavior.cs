/*
 * Turns this object to face titleLookAt every frame.
 */
using UnityEngine;

public class TitleBehavior : MonoBehaviour
{
    public Transform titleLookAt;

    void Update()
    {
        transform.LookAt(titleLookAt);
    }
}
