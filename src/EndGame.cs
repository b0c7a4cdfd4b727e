using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Entering the trigger starts the jumpscare, then loads sceneName after 0.3 s and frees the
/// cursor.
/// </summary>
public class EndGame : MonoBehaviour
{
    // Variable for time
    float timer;
    bool gameEnded;

    //Variable for Scene change
    public string sceneName;

    // All Jumpscare's Variables
    [SerializeField] GameObject peachJumpscare;
    [SerializeField] Transform peachJumpscareSpawner;

    void Update()
    {
        if(gameEnded)
        {
            if (timer < 0.3f) // This is the timer that allows Mario's scream and such.
            {
                timer += Time.deltaTime;
            }
            else
            {
                LoadScene();
                Cursor.lockState = CursorLockMode.None;
            }
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player")) // When Mario enters the trigger, Peach's jumpscare is instantiated at the spawner, her scream is played and the timer is started.
        {
            // Nothing resets gameEnded, so the scene load follows even if the player leaves.
            gameEnded = true;
            Instantiate(peachJumpscare, peachJumpscareSpawner);
            // Needs an AudioManager in the scene.
            FindObjectOfType<AudioManager>().Play("PeachScream");
        }
    }

    public void LoadScene() // Loads the scene
    {
        SceneManager.LoadScene(sceneName);
    }
}
