/*
 * One component whose behaviour depends on its tag: Chest, Door, Key, Item or Lantern.
 * TriggerAction is the entry point for an interaction and runs the branch for that tag. Each
 * branch reads and writes shared counters and flags on GameManager. Doors also open and close
 * themselves in LateUpdate, based on how near the toads and the player are. The Lantern branch
 * starts the game: it swaps the skybox, spawns enemies by difficulty, sets the ghost's first
 * destination and raises GameManager.gameStarted.
 */
using TMPro;
using UnityEngine;

public class Interactable : MonoBehaviour
{
    [Header("Start act")]
    [SerializeField] private Transform peachSpawnerPoint;
    [SerializeField] private Transform[] toadSpawnerPoints;
    [SerializeField] private GameObject peach;
    [SerializeField] private GameObject peachSpawner;
    [SerializeField] private GameObject toad;
    [SerializeField] private GameObject toadSpawner;
    [SerializeField] private GameObject[] woodenBoards;
    [SerializeField] private Material[] skyboxMaterials;
    [SerializeField] private Animator lanternAnimator;
    [SerializeField] private AudioSource castleMusic;

    [Header("Chest")]
    private Transform hide;

    [Header("Door")]
    [SerializeField] private int keysNeeded;
    [SerializeField] private int itemsNeeded;
    /// <summary>
    /// When keysTaken equals this value, opening the door removes the first key shown under
    /// keySpawner.
    /// </summary>
    [SerializeField] private int keyDoorNumber;
    private bool isDoorClosed;
    [SerializeField] private string textToDisplay;
    /// <summary>
    /// Door only: the first child, from which every door distance is measured.
    /// </summary>
    private Transform doorCenter;

    [Header("Key")]
    [SerializeField] private GameObject bowserKey; 
    /// <summary>
    /// Overwritten in Start with the main camera's last child, under which collected keys are
    /// instantiated.
    /// </summary>
    [SerializeField] private Transform keySpawner;

    [Header("Needs to everything")]
    public GameObject roomGoal;
    [SerializeField] private GameObject itemParticles;
    /// <summary>
    /// Door sounds by index: 0 when locked, 1 when opening, 2 when closing.
    /// </summary>
    [SerializeField]private AudioSource[] sources;
    private AudioSource source;

    private void Start()
    {
        source = GetComponent<AudioSource>();
        if (CompareTag("Chest"))
        {
            hide = transform.GetChild(1);
        }
        else if(CompareTag("Door"))
        {
            doorCenter = transform.GetChild(0);
            isDoorClosed = true;
        }
        // Takes the last child, so the key spawner must stay the final child of the main camera.
        keySpawner = Camera.main.transform.GetChild(Camera.main.transform.childCount-1);
    }

    private void LateUpdate()
    {
        if (CompareTag("Door"))
        {
            float distanceToPlayer = Vector3.Distance(GameManager.mario.transform.position, doorCenter.position);
            // With toads present, a toad within 5 units opens any door except KeyDoor once enough
            // items are taken, and no key check applies. The door closes when both the nearest
            // toad and the player are 10 or more units away.
            if (GameManager.toads.Length != 0)
            {
                float minDistanceToFriend = Mathf.Infinity;
                for (int i = 0; i < GameManager.toads.Length; i++)
                {
                    minDistanceToFriend = Mathf.Min(Vector3.Distance(doorCenter.position, GameManager.toads[i].transform.position), minDistanceToFriend);
                }
                float minDistance = Mathf.Min(minDistanceToFriend, distanceToPlayer);

                if (minDistanceToFriend <5 && isDoorClosed && transform.name != "KeyDoor" && GameManager.itemsTaken >= itemsNeeded)
                {
                    GetComponent<Animator>().SetBool("isOpening", true);
                    sources[1].Play();
                    isDoorClosed = false;
                }
                else if (minDistance >= 10 && !isDoorClosed) { 
                    GetComponent<Animator>().SetBool("isOpening", false);
                    if(transform.name == "StarDoor"){
                        sources[2].Play();
                    }else{
                        // Every door except StarDoor delays its closing sound by half a second.
                        sources[2].PlayDelayed(0.5f);
                    }
                    isDoorClosed = true;
                }
            }
            else if(distanceToPlayer >= 10 && !isDoorClosed)
            {
                GetComponent<Animator>().SetBool("isOpening", false);
                if(transform.name == "StarDoor"){
                    sources[2].Play();
                }else{
                    sources[2].PlayDelayed(0.5f);
                }
                isDoorClosed = true;
            }
        }
    }
    public void TriggerAction()
    {
        if (CompareTag("Chest"))
        {
            source.Play();
            if (!GameManager.isHiding)
            {
                // Parenting the camera to the hiding spot carries it into the chest; all movement
                // flags are cleared so no walking, running or crouching state carries into hiding.
                GameManager.hidingSpot = hide;
                Camera.main.transform.parent = GameManager.hidingSpot;
                GetComponent<Animator>().SetBool("isOpening", true);
                GameManager.canMove = false;
                GameManager.isMoving = false;
                GameManager.isRunning = false;
                GameManager.isWalking = false;
                GameManager.isCrouching = false;
                GameManager.isHiding = true;
            }
            else
            {
                GetComponent<Animator>().SetBool("isOpening", false);
            }
        }
        else if (CompareTag("Door"))
        {
            if (GameManager.keysTaken >= keysNeeded && GameManager.itemsTaken >= itemsNeeded)
            {
                GetComponent<Animator>().SetBool("isOpening", true);
                // A door with keyDoorNumber 2 removes the displayed key only when exactly two keys
                // have been taken and one is shown.
                if (keySpawner.childCount>0 && GameManager.keysTaken == keyDoorNumber)
                {
                    Destroy(keySpawner.GetChild(0).gameObject);
                }
                    sources[1].Play();
                isDoorClosed = false;
            }
            else
            {
                GetComponent<Animator>().SetTrigger("isLocked");
                sources[0].Play();
                // A locked door shows its own textToDisplay through Mario's interact text.
                GameManager.mario.GetComponent<MarioActions>().interactText.text = textToDisplay;
                GameManager.mario.GetComponent<MarioActions>().interactText.enabled = true;

            }
        }
        else if (CompareTag("Key"))
        {
            // Destroy takes effect at the end of the frame, so the child transform is still
            // readable for the particles below.
            Destroy(gameObject);
            GameManager.keysTaken++;
            Instantiate(itemParticles, transform.GetChild(0).position, transform.GetChild(0).rotation);
            Instantiate(bowserKey, keySpawner);
            if (GameManager.peach && roomGoal)
            {
                // The ghost is sent to this room only while its PeachBehavior.chasesPlayer is
                // false.
                if (!GameManager.peach.GetComponent<PeachBehavior>().chasesPlayer)
                {
                    GameManager.peach.GetComponent<PeachBehavior>().isSearching = true;
                    GameManager.peachDestination = roomGoal.transform;
                }
            }
        }
        else if (CompareTag("Item"))
        {
            Destroy(gameObject);
            GameManager.itemsTaken++;
            Instantiate(itemParticles, transform.GetChild(0).position, transform.GetChild(0).rotation);
            if (GameManager.peach && roomGoal)
            {
                if (!GameManager.peach.GetComponent<PeachBehavior>().chasesPlayer)
                {
                    GameManager.peach.GetComponent<PeachBehavior>().isSearching = true;
                    GameManager.peachDestination = roomGoal.transform;
                }
            }
            // The equality check makes the unlock sound play once, on the item that reaches the
            // target.
            if (GameManager.itemsTaken == itemsNeeded)
            {
                FindObjectOfType<AudioManager>().Play("StarDoorUnlocked");
            }
        }
        else if (CompareTag("Lantern"))
        {
            Destroy(gameObject);
            Instantiate(itemParticles, transform.GetChild(0).position, transform.GetChild(0).rotation);
            // skyboxMaterials needs at least two entries; DynamicGI.UpdateEnvironment refreshes
            // ambient lighting for the new skybox.
            RenderSettings.skybox = skyboxMaterials[1];
            DynamicGI.UpdateEnvironment();
            // Difficulty 0 spawns no ghost, and difficulty d spawns d-1 toads, one per
            // toadSpawnerPoints entry; for example, difficulty 3 gives one ghost and two toads.
            if (GameManager.difficultySelected > 0)
            {
                Instantiate(peach, peachSpawnerPoint.position, peachSpawnerPoint.rotation);
                Instantiate(peachSpawner, peachSpawnerPoint.position, peachSpawnerPoint.rotation);
            }

            for (int i = 0; i < GameManager.difficultySelected-1; i++)
            {
                Instantiate(toadSpawner, toadSpawnerPoints[i].position, toadSpawnerPoints[i].rotation);
                Instantiate(toad, toadSpawnerPoints[i].position, toadSpawnerPoints[i].rotation);
            }
            // This runs even at difficulty 0, so the lantern needs roomGoal assigned.
            GameManager.peachDestination = roomGoal.transform;
            lanternAnimator.SetTrigger("lanternStart");
            // All boards are hidden, then only the first is shown again.
            for (int i = 0; i < woodenBoards.Length; i++)
            {
                woodenBoards[i].SetActive(false);
            }
            woodenBoards[0].SetActive(true);
            GameManager.gameStarted = true;
            castleMusic.Stop();
        }
    }
}
