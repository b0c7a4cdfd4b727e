/*
 * Sets up the main menu and sways its camera. Start plays the menu theme and frees the cursor.
 * Each frame, a look target eases toward the mouse's offset from screen centre, and the main
 * camera turns to face it.
 */
using UnityEngine;

public class MenuBehavior : MonoBehaviour
{


    public Transform cameraLookAt;
    void Start()
    {
        FindObjectOfType<AudioManager>().Play("MenuTheme");
        Cursor.lockState = CursorLockMode.None;
        DynamicGI.UpdateEnvironment();
     
    }
    void Update()
    {
        BackgroundMovement();
    }
    void BackgroundMovement()
    {
        Vector3 lookPos = Input.mousePosition;
        lookPos.x -= Screen.width / 2;
        lookPos.y -= Screen.height / 2;
        // Dividing by 500 scales pixels down: a cursor 250 px right of centre moves the target 0.5
        // units.
        cameraLookAt.position = Vector3.Lerp(cameraLookAt.position, lookPos / 500, 10 * Time.deltaTime);
        Camera.main.transform.LookAt(cameraLookAt);
    }

}
