using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// Static shared state read by every script; values persist between scene loads because they are
/// static.
/// </summary>
public class GameManager : MonoBehaviour
{
    //Post-processing
    [SerializeField] GameObject postProcess;

    //Objets ramassés
    public static int keysTaken, itemsTaken;

    //Options Selected --------------------------------------
    public static int difficultySelected;
    public static int keySelected, settingPageNumber, settingPageAngle, postProcessEnabled;

    public static float mouseSensitivity;

    public static KeyCode runKey, sneakKey;

    //Controal de la caméra / du mouvement ------------------------
    public static bool canMove = true;

    //Action du Joueur
    public static bool isHiding, isMoving, isWalking, isRunning, isCrouching, isGrounded, isGamePaused, gameStarted, isAttacked;

    //Musiques et Sons
    public static bool isCastleMusicActive;

    public static int throwToadTime = 3;

    public static bool isWindActive = true;

    //Mario
    public static GameObject mario;

    //Peach
    public static GameObject peach; 
    public static ToadBehavior[] toads;
    public static Transform peachDestination;

    public static Transform hidingSpot;
    public static float fovDistance;

    /// <summary>
    /// Preferences load in Awake so other scripts' Start methods see them.
    /// </summary>
    private void Awake() 
    {
        mario = GameObject.Find("Mario"); //Trouve le joueur
        mouseSensitivity = PlayerPrefs.GetFloat("MouseSpeed", 400f);
        AudioListener.volume = PlayerPrefs.GetFloat("Volume", 1); // Volume

        // This is the setting for the run/sneak key controls, where by default, the Shift key runs, and the Ctrl key sneaks.
        if (PlayerPrefs.GetInt("KeySelected", 0) == 0)
        {
            runKey = KeyCode.LeftShift;
            sneakKey = KeyCode.LeftControl;
        }
        else
        {
            runKey = KeyCode.LeftControl;
            sneakKey = KeyCode.LeftShift;
        }

        // By Default, the activation of postprocessing is at setting 0, where it is active. If it isn't active, we disable the postprocessing component.
        if (PlayerPrefs.GetInt("PostProcessEnabled", 0) == 0)
            postProcess.SetActive(true);
        else
            postProcess.SetActive(false);

        // Difficulty defaults to 3 when no preference is saved.
        difficultySelected = PlayerPrefs.GetInt("DifficultySelected", 3);
    }
    void Start()
    {
        // Refreshes ambient lighting for the loaded scene.
        DynamicGI.UpdateEnvironment();
        //On initialise les variables
        keysTaken = 0;
        itemsTaken = 0;
        gameStarted = false;
        isHiding = false;
        canMove = true;
        isMoving = false;
        isWalking = false;
        isRunning = false;
        isCrouching = false;
        isAttacked = false;

        // Vision and hearing radius grows with difficulty, e.g. 25 + 3 * 5 = 40; pursuers read it
        // in their Start.
        fovDistance = 25 + difficultySelected * 5;
    }

    void Update()
    {
        // Rebuilt every frame because toads are destroyed and respawned; lower index gets higher
        // avoidance priority, 50 down.
        toads = FindObjectsOfType<ToadBehavior>();
        for (int i = 0; i < toads.Length; i++)
            toads[i].GetComponent<NavMeshAgent>().avoidancePriority = 50 - i;
    }
}
