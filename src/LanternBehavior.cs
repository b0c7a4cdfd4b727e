/*
 * Copies the shared movement flags on GameManager into Animator booleans every frame. At most one
 * of walking, running or sneaking is set true, and walking takes priority. After the game starts,
 * it also drives the lantern light: the light fades to zero while hiding and otherwise flickers
 * toward a random intensity.
 */
using UnityEngine;
using UnityEngine.UI;

public class LanternBehavior : MonoBehaviour
{
    public float posLerp;
    public float rotLerp;

    public Transform cameraPivot;
    public Light lanternLight;

     public Image target;

    void Update()
    {
     if (GameManager.isWalking){
            GetComponent<Animator>().SetBool("isWalking", true);
            GetComponent<Animator>().SetBool("isRunning", false);
            GetComponent<Animator>().SetBool("isSneaking", false);
        }else if (GameManager.isRunning){
            GetComponent<Animator>().SetBool("isRunning", true);
            GetComponent<Animator>().SetBool("isWalking", false);
            GetComponent<Animator>().SetBool("isSneaking", false);

        }else if (GameManager.isCrouching && GameManager.isMoving)
        {
            GetComponent<Animator>().SetBool("isSneaking", true);
            GetComponent<Animator>().SetBool("isWalking", false);
            GetComponent<Animator>().SetBool("isRunning", false);
        }
        else{
            GetComponent<Animator>().SetBool("isWalking", false);
            GetComponent<Animator>().SetBool("isRunning", false);
            GetComponent<Animator>().SetBool("isSneaking", false);
        }
        if (GameManager.gameStarted)
        {
            if (GameManager.isHiding)
            {
                GetComponent<Animator>().SetBool("isHiding", true);
                // This uses scaled Time.deltaTime, so the light stops changing while timeScale is
                // 0.
                lanternLight.intensity = Mathf.Lerp(lanternLight.intensity, 0, 10 * Time.deltaTime);

            }
            else
            {
                GetComponent<Animator>().SetBool("isHiding", false);
                // With int arguments, Random.Range(1, 3) yields only 1 or 2; picking a new target
                // each frame makes the light flicker between them.
                lanternLight.intensity = Mathf.Lerp(lanternLight.intensity, Random.Range(1, 3), 10 * Time.deltaTime);
            }
        }

    }
}
