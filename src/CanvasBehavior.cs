/*
 * Aligns two HUD markers once at start. The collected-key marker takes keyPos's x and y but keeps
 * its own depth. The arm marker takes only armPos's x.
 */
using UnityEngine;
using UnityEngine.UI;

public class CanvasBehavior : MonoBehaviour
{
    [SerializeField] private Transform collectedKeyPos;
    [SerializeField] private Transform keyPos;

    [SerializeField] private Transform marioArmPos;
    [SerializeField] private Transform armPos;

    void Start()
    {
        Vector3 newPos = new Vector3(keyPos.position.x,keyPos.position.y,collectedKeyPos.position.z);
        collectedKeyPos.position = newPos;
        Vector3 marioPos = new Vector3(armPos.position.x,marioArmPos.position.y, marioArmPos.position.z);
        marioArmPos.position = marioPos;
    }
}
