/*
 * Each frame, when hasToHide is set, turns off the Renderer of every object tagged ObjToHide. The
 * tag search runs even when hasToHide is false.
 */
using UnityEngine;

public class HideOnStart : MonoBehaviour
{
    public bool hasToHide;
    public GameObject[] objToHide;
    void Update()
    {
        objToHide = GameObject.FindGameObjectsWithTag("ObjToHide");
       if(hasToHide)
       {
        for (int i = 0; i < objToHide.Length; i++) {
            objToHide[i].GetComponent<Renderer>().enabled =false;
        }
       }
    }
}
