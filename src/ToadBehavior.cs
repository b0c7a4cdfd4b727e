using UnityEngine;
using UnityEngine.AI;


/// <summary>
/// Toad pursuer: the same patrol, hear and chase cycle as Peach, but with its own destination and
/// an attack instead of a game over on contact.
/// </summary>
public class ToadBehavior : MonoBehaviour
{
    float walkTimer; // Timer pour les sons des pas
    [HideInInspector] public bool canLook;
    [HideInInspector] public bool seesPlayer;
    [HideInInspector] public bool chasesPlayer;

    bool canMove, seenEnterChest;
    bool heardSmth;

    bool isClose;

    NavMeshAgent toadAgent;
    Animator toadAnimator;
    [SerializeField] ToadGoal[] toadGoals;
    [SerializeField] GameObject toadHeadIdle, toadHeadChaseTop, toadHeadChaseBottom;
    [SerializeField] ToadFOV toadFOV;

    [SerializeField] Transform toadAttackPos;
    [SerializeField] GameObject toadAttack;

    Transform toadDestination;

    [SerializeField] Transform playerLastPos;
    /// <summary>
    /// Read by fixed index here and in ToadFOV; five entries are required in this order.
    /// </summary>
    public AudioSource[] sources; // 0 : ToadPlayerLost / 1 : ToadFoundPlayer / 2 : ToadSawPlayer / 3 : ToadScreamer /  4 : Steps

    [SerializeField] SphereCollider toadCollider;

    void Start()
    {
        toadFOV.viewRadius = GameManager.fovDistance;

        toadAnimator = GetComponentInChildren<Animator>();
        toadAgent = GetComponent<NavMeshAgent>();
        toadGoals = FindObjectsOfType<ToadGoal>();
        // Start picks a random goal, so at least one ToadGoal must exist before this runs.
        toadDestination = toadGoals[Random.Range(0, toadGoals.Length)].transform;
        toadCollider = GetComponent<SphereCollider>();

        playerLastPos = GameObject.Find("PlayerLastPos").transform;
        toadAttackPos = GameObject.Find("ToadAttackPos").transform;
    }

    void Update()
    {        
        canLook = !toadAnimator.GetCurrentAnimatorStateInfo(0).IsName("ToadSpawnAnimation");
        canMove = !(toadAnimator.GetCurrentAnimatorStateInfo(0).IsName("ToadLookAroundAnimation") || toadAnimator.GetCurrentAnimatorStateInfo(0).IsName("ToadSpawnAnimation"));

        toadAgent.destination = toadDestination.position;

        if (canMove)
        {
            if (!chasesPlayer)
                Patrol();
        }
        else
        {
            toadAgent.speed = 0f;
            // Keeps the first footstep from playing as soon as movement resumes.
            walkTimer = 1f; //On reset le timer des pas quand il peut plus bouger pour pas avoir de bug
        }

        if (canLook)
        {
            toadFOV.FindVisibleTargets(); // On utilise toadFOV.cs pour savoir si on voit le joueur ou pas

            if (chasesPlayer)
                Chase();
            else
                Hear();
        }

        NearPlayer();
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            // On contact it spawns the attack at the player's attack point, pulls the player out
            // of hiding and removes itself.
            Instantiate(toadAttack, toadAttackPos);
            if(GameManager.isHiding)
            {
                GameManager.mario.GetComponent<MarioActions>().ExitChest();
            }
            
            Destroy(gameObject);
        }
    }

    void Patrol()
    {
        toadAgent.speed = 6f; //Vitesse de Patrouille 

        // Drawn every frame but only used once within 2 units of the current destination.
        int selectedGoal = Random.Range(0, toadGoals.Length);

        if (Vector3.Distance(transform.position, toadDestination.position) < 2f)
        {
            if(heardSmth)
            {
                sources[0].Play(); // ToadLost.mp3
                toadAnimator.ResetTrigger("HeardPlayer"); //On reset les anims
                toadAnimator.SetTrigger("PlayerNotFound"); // On change l'anim

                heardSmth = false; // bool : Le Toad Entend Le Joueur 
            }
            toadDestination = toadGoals[selectedGoal].transform;
        }
        

        toadHeadIdle.SetActive(true);
        toadHeadChaseTop.SetActive(false);
        toadHeadChaseBottom.SetActive(false);

        toadAnimator.SetBool("ChasesPlayer",false);

        // Patrol steps play every 0.5 s; chase steps every 0.3 s.
        if (walkTimer < 0.5f)
            walkTimer += Time.deltaTime;
        else
        {
            sources[4].Play(); // StepsToad.mp3
            walkTimer = 0;
        }
    }
    void Chase()
    {
        // Chase speed is 6 + 2 per difficulty level, e.g. 12 at difficulty 3, against 6 on patrol.
        toadAgent.speed = (6 + GameManager.difficultySelected * 2);

        toadHeadIdle.SetActive(false);
        toadHeadChaseTop.SetActive(true);
        toadHeadChaseBottom.SetActive(true);

        toadAnimator.SetBool("ChasesPlayer", true);

        if (GameManager.isHiding)
        {
            // An unseen hide sends it to the hiding spot's room goal, where it drops the chase
            // within 2 units.
            if(!seesPlayer && !seenEnterChest)
            {
                toadDestination = GameManager.hidingSpot.parent.GetComponent<Interactable>().roomGoal.transform; //Trouve l'endroit où Mario s'est caché

                if(Vector3.Distance(transform.position, toadDestination.position) < 2f) //S'il arrive devant l'endroit où Mario s'est Caché
                {
                    sources[0].Play(); //ToadPlayerLost.mp3
                    toadAnimator.ResetTrigger("HeardPlayer"); //Reset les triggers animator

                    toadAnimator.SetBool("ChasesPlayer", false); //Desactive la chase (il le sent pu)
                    chasesPlayer = false; //Il le chase plus
                }
            }
            else if(seesPlayer && GameManager.difficultySelected > 2) //Si la difficulté est assez haute et qu'elle voit Mario
            {
                //On PEUT faire en sorte qu'ellle rentre dans le placard super fast: dur et chiant
                seenEnterChest = true;
                toadCollider.radius = 3f; //Augmente son radius de capture : il va plus loin pour capturer
            }

            if(seenEnterChest) //Si elle sait où Mario est et le suit
            {
                toadDestination = Camera.main.transform;
            }
        }
        else
        {
            // In the open it targets the main camera itself and resets the catch radius to 1.5.
            toadDestination = Camera.main.transform;
            seenEnterChest = false;
            toadCollider.radius = 1.5f; //On lui redonne sa capture de vie normal
        }

        if (walkTimer < 0.3f)
            walkTimer += Time.deltaTime;
        else
        {
            sources[4].Play(); // StepsToad.mp3
            walkTimer = 0;
        }

        heardSmth = false; //Il a plus entendu le player il le chase
    }

    /// <summary>
    /// Unlike Peach, this reacts at every difficulty; the scream fires only on the first noise.
    /// </summary>
    void HeardSmth() //Fonction qui se fait appeler quand il entend un bruit
    {
        playerLastPos.position = GameManager.mario.transform.position; // On bouge le point (le spot) où il a entendu le bruit
        toadDestination = playerLastPos; // On set la destination au point, pour aller vérifier

        if(!heardSmth)
        {
            sources[3].Play(); // ToadScreamer.mp3
            toadAnimator.ResetTrigger("PlayerNotFound");
            toadAnimator.SetTrigger("HeardPlayer");
            heardSmth = true;
        }
    }

    void Hear()
    {
        
        // Hearing range shrinks with gait: full radius running, half walking, an eighth crouching.
        if(Vector3.Distance(GameManager.mario.transform.position, transform.position) < toadFOV.viewRadius && GameManager.isRunning)
        {
            HeardSmth();
        }
        else if(Vector3.Distance(GameManager.mario.transform.position, transform.position) < toadFOV.viewRadius / 2f && GameManager.isWalking)
        {
            HeardSmth();
        }
        else if (Vector3.Distance(GameManager.mario.transform.position, transform.position) < toadFOV.viewRadius / 8f && GameManager.isCrouching)
        {
            HeardSmth();
        }
    }

    void NearPlayer()
    {
        // Proximity sound plays once each time the player comes within the view radius.
        if (Vector3.Distance(GameManager.mario.transform.position, transform.position) < toadFOV.viewRadius && !isClose)
        {
            sources[2].Play(); // ToadSawPlayer.mp3
            isClose = true;
        }
        else if (Vector3.Distance(GameManager.mario.transform.position, transform.position) > toadFOV.viewRadius && isClose)
        {
            isClose = false;
        }
    }
}
