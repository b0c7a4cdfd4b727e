/*
 * Runs a held toad's attack on Mario. While throwTimer stays below GameManager.throwToadTime, each
 * frame Peach is told she heard something unless she is already chasing, Mario cannot run, and the
 * attack button is shown. Once the limit is reached, the toad is detached, flung with physics,
 * moved to layer 11 and Mario's state is restored. 0.75 seconds after the throw, a new toad and
 * spawner appear at a random ToadGoal, an explosion spawns, and this object is destroyed.
 */
using UnityEngine;

public class ToadAttack : MonoBehaviour
{
    float timer, throwTimer;
    bool isThrown;
    bool isFirstChild;
    [SerializeField] ParticleSystem explosion;
    [SerializeField] GameObject toad, toadSpawner;
    Rigidbody toadRB; //Componants
    [SerializeField] ToadGoal[] goals;
    void Start()
    {
        goals = FindObjectsOfType<ToadGoal>();
        toadRB = GetComponent<Rigidbody>();
        // Tilts the toad -90 degrees about x.
        transform.localRotation = Quaternion.Euler(-90, 0, 0);
    }
    void Update()
    {
        ThrowToad();
        DestroyToad();
    }
    void ThrowToad()
    {
        if (transform.parent)
        {
            // Only the first child follows the parent's rotation and counts E presses, so a single
            // toad is the one pushed toward the throw.
            isFirstChild = transform.parent.GetChild(0) == transform; // Si le toad est le 1er childs des keyboard (le premier est celui en hauteur)
            if (isFirstChild)
                transform.rotation = Quaternion.Lerp(transform.rotation, transform.parent.rotation, 20f * Time.deltaTime); //On fait bouger le toad selon le keyboard
        }

        if (throwTimer < GameManager.throwToadTime)
        {
            if (GameManager.peach && !GameManager.peach.GetComponent<PeachBehavior>().chasesPlayer)
                GameManager.peach.GetComponent<PeachBehavior>().HeardSmth();

            GameManager.isAttacked = true;
            GameManager.mario.GetComponent<MarioActions>().canRun = false; //Mario Actions.cs
            GameManager.mario.GetComponent<MarioActions>().toadAttackButton.enabled = true;

            // The timer drains four units per second and each E press adds one, so with the
            // default limit of 3 the player must press faster than four times a second to climb.
            if (throwTimer > 0)
                throwTimer -= Time.deltaTime * 4;

            if (Input.GetKeyDown(KeyCode.E) && isFirstChild)
                throwTimer += 1;
        }
        else if (throwTimer >= GameManager.throwToadTime && !isThrown)
        {
            // isThrown, set below, blocks this branch from running again, so detaching, launching
            // and restoring Mario's state happen only once.
            transform.parent = null;
            toadRB.isKinematic = false; // On désactive les effets de cinéma-ti
            toadRB.useGravity = true;
            toadRB.velocity = transform.forward * -30; // On lance le toad avec une force
            toadRB.angularVelocity = transform.right * -30; // La rotation du toad

            this.gameObject.layer = 11;
            transform.GetChild(0).gameObject.layer = 11;
            for (int i = 0; i < transform.GetChild(0).childCount; i++)
                transform.GetChild(0).GetChild(i).gameObject.layer = 11;

            isThrown = true;

            GameManager.mario.GetComponent<MarioActions>().toadAttackButton.enabled = false;
            GameManager.mario.GetComponent<MarioActions>().canRun = true;
            GameManager.isAttacked = false;
        }
    }

    void DestroyToad()
    {
        if(isThrown)
        {
            if (timer < 0.75f)
                timer += Time.deltaTime;
            else
            {
                SpawnToad();
                Instantiate(explosion, transform.position + (transform.up * 1f), transform.rotation); // On spawn l'explosion
                Destroy(gameObject); // On détruite l'objet 
            }
        }
    }

    void SpawnToad()
    {
        int selectedGoal = Random.Range(0, goals.Length);

        Instantiate(toad, goals[selectedGoal].transform.position, goals[selectedGoal].transform.rotation);
        Instantiate(toadSpawner, goals[selectedGoal].transform.position, goals[selectedGoal].transform.rotation);
    }
}
