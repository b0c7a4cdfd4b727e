/*
 * Navmesh pursuer that registers itself as GameManager.peach and picks between chasing and
 * wandering each frame. When not chasing, it casts forward rays from each rayStart; a Player hit
 * starts a chase toward the main camera at speed 8. The chase ends, at speed 4, once the player
 * hides more than 30 units away. Otherwise it heads to GameManager.peachDestination until it first
 * arrives, then wanders between random PeachGoal points. Touching the player or camera loads the
 * GameOver scene.
 */
using UnityEngine;

public class GhostBehavior : MonoBehaviour
{
    public int randomGoal;
    public bool isChasing;
    public bool heardSomething;
    public bool isClose;

    public Transform groundChecker;
    public Transform[] rayStart;
    public PeachGoal[] goalPos;
    public UnityEngine.AI.NavMeshAgent peachGhost;
    public RaycastHit peachRayHit;
    public LayerMask groundLayer;

    public AudioSource source;
    public AudioClip[] clips;

    // Start is called before the first frame update
    void Start()
    {
        GameManager.peach = gameObject;
        peachGhost = GetComponent<UnityEngine.AI.NavMeshAgent>();
        goalPos = FindObjectsOfType<PeachGoal>();
        // Starting true sends the first route to GameManager.peachDestination; only the arrival
        // check below clears it.
        heardSomething = true;
        peachGhost.destination = GameManager.peachDestination.position;
    }

    // Update is called once per frame
    void Update()
    {
        HidePeach();
        GetComponent<Animator>().enabled = true;
        peachGhost.enabled = true;
        // Because of the 30-unit threshold, hiding while the ghost is close does not end the
        // chase.
        if (GameManager.isHiding && isChasing && Vector3.Distance(GameManager.mario.transform.position, transform.position) > 30)
        {
            isChasing = false;
            GetComponent<Animator>().SetBool("isChasing", false);
            peachGhost.speed = 4;
            source.PlayOneShot(clips[0]);
        }
        if (isChasing)
        {
            peachGhost.destination = Camera.main.transform.position;
            GetComponent<Animator>().SetBool("isChasing", true);
            peachGhost.speed = 8;
        }
        else
        {
            for (int i = 0; i < rayStart.Length; i++)
            {
                // Each ray reaches 50 units; the out parameter is reassigned on every call, so a
                // miss leaves no collider from an earlier ray.
                Physics.Raycast(rayStart[i].position, rayStart[i].forward, out peachRayHit, 50f);
                Debug.DrawRay(rayStart[i].position, rayStart[i].forward * 50, Color.magenta);
                if (peachRayHit.collider != null)
                {
                    if (peachRayHit.collider.CompareTag("Player"))
                    {
                        // The chase itself starts next frame; several hits in one frame restart
                        // the same clip.
                        isChasing = true;
                        source.clip = clips[2];
                        source.Play();
                    }
                }
            }
            // Arrival within 0.5 units picks a new goal; the int Random.Range excludes its upper
            // bound, so 4 goals give an index of 0..3.
            if(Vector3.Distance(transform.position, peachGhost.destination) < 0.5f)
            {
                randomGoal = Random.Range(0, goalPos.Length);
                heardSomething = false;
            }

            // isClose makes the proximity clip play once per entry into the 20-unit radius rather
            // than every frame.
            if (Vector3.Distance(GameManager.mario.transform.position, transform.position) < 20 && !isClose)
            {
                source.clip = clips[1];
                source.Play();
                isClose = true;
            }
            else if (Vector3.Distance(GameManager.mario.transform.position, transform.position) > 20 && isClose)
            {
                isClose = false;
            }

            if (heardSomething)
                peachGhost.destination = GameManager.peachDestination.position;
            else
                peachGhost.destination = goalPos[randomGoal].transform.position;
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player") || other.CompareTag("MainCamera")) {
            UnityEngine.SceneManagement.SceneManager.LoadScene("GameOver");
        }
    }

    void HidePeach()
    {
        // The body renders only while a ray of up to 10 units from groundChecker hits groundLayer.
        GetComponentInChildren<Renderer>().enabled = Physics.Raycast(groundChecker.position, groundChecker.forward, 10, groundLayer);
        Debug.DrawRay(groundChecker.position, groundChecker.forward * 10, Color.blue);

    }
}
