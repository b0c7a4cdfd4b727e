/*
 * Deactivates every object in areaToDeload whenever any collider enters this trigger.
 */
using UnityEngine;

public class DeloadArea : MonoBehaviour
{
    public GameObject[] areaToDeload;

    private void OnTriggerEnter(Collider other)
    {
        for (int i = 0; i < areaToDeload.Length; i++)  // On désactive les salles
            areaToDeload[i].SetActive(false);
    }
}
