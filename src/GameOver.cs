using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Plays the jumpscare sounds, fades in the game-over screen and returns to the main menu.
/// </summary>
public class GameOver : MonoBehaviour
{
    // Game Over UI elements and timer variables.
    public float gameOverTimer;
    public GameObject gameOverScreen;
    public Material gameOverMaterial;

    // At first frame, we play the jumpscare and Mario's scream, we lock the Cursor, we define the material of the Game over Screen, and for the last step, we set the alpha to 0 (innisible).
    void Start()
    {
        FindObjectOfType<AudioManager>().Play("PeachJumpscare");
        FindObjectOfType<AudioManager>().Play("MarioScream");
        Cursor.lockState = CursorLockMode.Locked;
        gameOverMaterial = gameOverScreen.GetComponent<Image>().material;
        // Edits the shared material, so the alpha set here persists on the material asset across
        // scenes.
        gameOverMaterial.color = new Color(1, 1, 1, 0);
    }

    // We define a game over timer so that it is not instant.
    void Update()
    {
        if (gameOverTimer < 7)
        {
            gameOverTimer += Time.deltaTime; // After 5.5 seconds the Game Over Screen fades in, and after 7 seconds the main menu is loaded.
            if (gameOverTimer > 5.5f)
            {
                // The fade eases toward opaque at 5 * deltaTime per frame, starting after 5.5 s.
                gameOverMaterial.color = Color.Lerp(gameOverMaterial.color, new Color(1, 1, 1, 1), 5 * Time.deltaTime);// On modifie la couleur de l'alpha du material
            }
        }
        else
        {
            // Loaded at 7 s; it is called every frame until the scene changes.
            SceneManager.LoadScene("MainMenu");
        }
    }
}
