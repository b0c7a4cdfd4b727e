using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;

/// <summary>
/// Pursuer state machine: patrols between random goals, investigates noises, chases on sight and
/// loses the player at a hiding spot's room goal.
/// </summary>
public class PeachBehavior : MonoBehaviour
{
    [HideInInspector] public float chasingMusicTimer; //Timer au cas où on lui échappe pas, fais en sorte que la musique dure plus longtemps
    // Etats de Peach :
    [HideInInspector] public bool canLook;
    [HideInInspector] public bool seesPlayer;
    [HideInInspector] public bool chasesPlayer;

    // Etats d'Action :
    bool canMove, seenEnterChest;
    /// <summary>
    /// Cleared on arrival or when a chase starts, so the destination is only reassigned once per
    /// search.
    /// </summary>
    [HideInInspector] public bool isSearching;  // On utilise ces états en conjonction de HeardSmth, healthy, on déplace pas 2 fois la destination en même temps
    bool heardSmth;

    bool isClose;
    
    NavMeshAgent peachAgent;
    Animator peachAnimator;
    [SerializeField]PeachGoal[] peachGoals;
    [SerializeField] GameObject peachHeadIdle, peachHeadChase;
    [SerializeField] PeachFOV peachFOV;

    [SerializeField] Transform playerLastPos;
    /// <summary>
    /// Sources are read by fixed index here and in PeachFOV; the array needs at least five entries
    /// in this order.
    /// </summary>
    public AudioSource[] sources; // 0 : PeachPlayerLost / 1 : PeachFoundPlayer / 2 : PeachSurprised / 3 : PeachScream / 4 : Steps

    [SerializeField] SphereCollider peachCollider;

    void Start()
    {
        peachFOV.viewRadius = GameManager.fovDistance;

        GameManager.peach = this.gameObject; //On enregistre Peach dans le GameManager

        peachAnimator = GetComponentInChildren<Animator>();
        peachAgent = GetComponent<NavMeshAgent>();
        peachGoals = FindObjectsOfType<PeachGoal>();
        peachCollider = GetComponent<SphereCollider>();

        playerLastPos = GameObject.Find("PlayerLastPos").transform;

        isSearching = true;
    }

    void Update()
    {
        // No vision or hearing while the spawn animation plays; no movement during spawn or
        // look-around either.
        canLook = !peachAnimator.GetCurrentAnimatorStateInfo(0).IsName("PeachSpawnAnimation");
        canMove = !(peachAnimator.GetCurrentAnimatorStateInfo(0).IsName("PeachLookAroundAnimation") || peachAnimator.GetCurrentAnimatorStateInfo(0).IsName("PeachSpawnAnimation"));

        // The destination lives in the GameManager static and is reapplied every frame, so any
        // script can redirect her.
        peachAgent.destination = GameManager.peachDestination.position;

        if (canMove)
        {
            if (!chasesPlayer)
                Patrol();
        }
        else
            peachAgent.speed = 0f;

        if (canLook)
        {
            peachFOV.FindVisibleTargets();

            if (chasesPlayer)
                Chase();
            else
                Hear();
        }

        NearPlayer();
        ChasingMusic();
    }

    private void OnTriggerEnter(Collider other)
    {
        // Any touch by the player ends the run at once.
        if(other.CompareTag("Player"))
            SceneManager.LoadScene("GameOver");
    }

    void Patrol()
    {
        peachAgent.speed = 7f;

        // A goal is drawn every frame but only used on arrival; this needs at least one PeachGoal
        // in the scene or Range returns 0 and indexing fails.
        int selectedGoal = Random.Range(0, peachGoals.Length);

        // Within 2 units counts as arrived: end any search, then pick the next random goal.
        if (Vector3.Distance(transform.position, GameManager.peachDestination.position) < 2f) // Si elle est presque arrivée à destination
        {
            if(heardSmth || isSearching) // Si elle a entendu le joueur ou qu'elle cherche à le retrouver
            {
                sources[0].Play(); // On fait jouer un SFX
                peachAnimator.ResetTrigger("HeardPlayer"); // On reset les anims pour pas avoir de soucis
                peachAnimator.SetTrigger("PlayerNotFound"); // On change l'anim
                heardSmth = false; // On dit que ça y est, elle le cherche plus
                isSearching = false; // Healthy pour pas déplacer 2x la destination, pourrait causer des bugs
            }

            GameManager.peachDestination = peachGoals[selectedGoal].transform;
        }

        peachHeadIdle.SetActive(true);
        peachHeadChase.SetActive(false);

        peachAnimator.SetBool("ChasesPlayer", false);
    }

    void Chase()
    {
        // Chase speed scales with difficulty, e.g. difficulty 3 gives 8 + 6 = 14, against 7 while
        // patrolling.
        peachAgent.speed = (8 + GameManager.difficultySelected * 2); // Vitesse varie selon la difficulté

        peachHeadIdle.SetActive(false);
        peachHeadChase.SetActive(true);

        peachAnimator.SetBool("ChasesPlayer", true);

        if (GameManager.isHiding)
        {
            // If the hide went unseen she walks to the room goal of the hiding spot and gives up
            // the chase once within 2 units.
            if (!seesPlayer && !seenEnterChest)
            {
                GameManager.peachDestination = GameManager.hidingSpot.parent.GetComponent<Interactable>().roomGoal.transform;

                if(Vector3.Distance(transform.position, GameManager.peachDestination.position) < 2f)
                {
                    sources[0].Play();
                    peachAnimator.ResetTrigger("HeardPlayer");
                    peachAnimator.SetBool("ChasesPlayer", false);
                    chasesPlayer = false;
                }
            }
            else if (seesPlayer && GameManager.difficultySelected > 2)
            {
                //On PEUT faire en sorte qu'ellle rentre dans le placard super fast: dur et chiant
                seenEnterChest = true;
                peachCollider.radius = 3;
            }

            if (seenEnterChest)
            {
                GameManager.peachDestination = Camera.main.transform.GetChild(0).GetChild(0);
            }
        }
        else
        {
            // While the player is in the open she targets a grandchild of the main camera and the
            // catch radius returns to 1.5.
            GameManager.peachDestination = Camera.main.transform.GetChild(0).GetChild(0);
            seenEnterChest = false;
            peachCollider.radius = 1.5f;
        }
    
        heardSmth = false;
        isSearching = false;

    }

    public void HeardSmth()
    {
        // On difficulty 1 or below this does nothing, so she never reacts to noise.
        if(GameManager.difficultySelected > 1)
        {
            playerLastPos.position = GameManager.mario.transform.position; // On update la position dans laquelle Mario "manipulait"
            GameManager.peachDestination = playerLastPos; // On déplace la destination à l'objet en question


            // The destination follows every noise, but the scream and animation only fire on the
            // first one.
            if (!heardSmth) // S'il avait pas entendu de bruit
            {
                sources[3].Play(); // On fait jouer un SFX
                peachAnimator.ResetTrigger("PlayerNotFound"); // On reset les anims pour pas avoir de soucis
                peachAnimator.SetTrigger("HeardPlayer"); // On change l'anim
                heardSmth = true; // Elle a entendu le player
            }
        }
    }

    void Hear()
    {
        // Hearing range depends on gait: full view radius when running, half when walking, an
        // eighth when crouching; e.g. radius 40 gives 40, 20 and 5.
        if (Vector3.Distance(GameManager.mario.transform.position, transform.position) < peachFOV.viewRadius && GameManager.isRunning)
            HeardSmth();
        else if (Vector3.Distance(GameManager.mario.transform.position, transform.position) < peachFOV.viewRadius / 2f && GameManager.isWalking)
            HeardSmth();
        else if (Vector3.Distance(GameManager.mario.transform.position, transform.position) < peachFOV.viewRadius / 8f && GameManager.isCrouching)
            HeardSmth();
    }

    void NearPlayer()
    {
        // Plays the proximity sound once per entry into the view radius; isClose resets only after
        // leaving it.
        if(Vector3.Distance(GameManager.mario.transform.position, transform.position) < peachFOV.viewRadius && !isClose) 
        {
            sources[2].Play();
            isClose = true;
        }
        else if(Vector3.Distance(GameManager.mario.transform.position, transform.position) > peachFOV.viewRadius && isClose)
        {
            isClose = false;
        }
    }

    void ChasingMusic()
    {
        // Volume ramps from 0 to 0.3 with the timer; out of chase the timer falls by half a second
        // each second, so fading from 1 takes 2 s before the music stops.
        sources[4].volume = Mathf.Lerp(0f, 0.3f, chasingMusicTimer);

        if(!chasesPlayer)
        {
            if (chasingMusicTimer >= 0)
            {
                chasingMusicTimer -= Time.deltaTime / 2f;
            }
            else
                sources[4].Stop();
        }
    }
}
