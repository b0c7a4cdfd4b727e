using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The player's actions: E interacts with what the camera looks at or leaves a chest, Escape
/// pauses.
/// </summary>
public class MarioActions : MonoBehaviour
{
    public bool canRun = true;
    public bool isMenuOpen;
    public TextMeshProUGUI interactText;
    public Image toadAttackButton;

    [SerializeField] GameObject pauseMenu;
    [SerializeField] float interactDistance = 3f;
    [SerializeField] float textTime = 2f; // Durée d'affichage du texte d'une porte

    float textTimer;
    Transform cameraParent;
    Vector3 cameraPosition;

    void Start()
    {
        cameraParent = Camera.main.transform.parent;
        cameraPosition = Camera.main.transform.localPosition;
    }

    void Update()
    {
        if (isMenuOpen)
            return;

        if (Input.GetKeyDown(KeyCode.E))
        {
            if (GameManager.isHiding)
                ExitChest();
            else if (Physics.Raycast(Camera.main.transform.position, Camera.main.transform.forward, out RaycastHit hit, interactDistance)
                && hit.collider.GetComponent<Interactable>())
                hit.collider.GetComponent<Interactable>().TriggerAction();
        }

        if (Input.GetKeyDown(KeyCode.Escape))
            Pause();

        // La caméra glisse dans la cachette
        if (GameManager.isHiding)
        {
            Transform cam = Camera.main.transform;
            cam.localPosition = Vector3.Lerp(cam.localPosition, Vector3.zero, 10 * Time.deltaTime);
            cam.localRotation = Quaternion.Lerp(cam.localRotation, Quaternion.identity, 10 * Time.deltaTime);
        }

        if (interactText.enabled)
        {
            textTimer += Time.deltaTime;
            if (textTimer > textTime)
            {
                interactText.enabled = false;
                textTimer = 0;
            }
        }
    }

    /// <summary>
    /// Closes the chest's lid and puts the camera back where it was.
    /// </summary>
    public void ExitChest()
    {
        GameManager.hidingSpot.parent.GetComponent<Interactable>().TriggerAction();
        Camera.main.transform.parent = cameraParent;
        Camera.main.transform.localPosition = cameraPosition;
        GameManager.isHiding = false;
        GameManager.canMove = true;
    }

    /// <summary>
    /// Undone by ResumeButton.
    /// </summary>
    void Pause()
    {
        pauseMenu.SetActive(true);
        isMenuOpen = true;
        Cursor.lockState = CursorLockMode.None;
        Time.timeScale = 0;
        AudioListener.pause = true;
        Physics.autoSyncTransforms = true;
        FindObjectOfType<AudioManager>().Play("PauseSound");
    }
}
