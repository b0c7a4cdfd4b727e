/*
 * Activates every object in areaToLoad when any collider enters this trigger; nothing here
 * deactivates them again.
 */
using UnityEngine;

public class LoadArea : MonoBehaviour
{
    
    public GameObject[] areaToLoad;
    private void OnTriggerEnter(Collider other)
    {
        for (int i = 0; i < areaToLoad.Length; i++)
        {
            areaToLoad[i].SetActive(true);
        }
    }
}
