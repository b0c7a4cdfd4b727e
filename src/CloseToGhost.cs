using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fades an ice overlay in as the nearest toad gets closer and shakes the camera.
/// </summary>
public class CloseToGhost : MonoBehaviour
{
    [SerializeField] int distance;
    Image iceImage;
    void Start()
    {
        iceImage = GetComponent<Image>();
    }
    void Update()
    {
        float closest = Mathf.Infinity; // On crée une float que l'on va remplir avec la distance de chacun des toad

        //Image Transparency ---------------------------------
        if (GameManager.toads != null)
        {
            for (int i = 0; i < GameManager.toads.Length; i++)
            {
                float distanceFromPlayer = Vector3.Distance(GameManager.mario.transform.position, GameManager.toads[i].transform.position);
                closest = Mathf.Min(distanceFromPlayer, closest);

                // Alpha is (distance - closest) / 25, clamped by Lerp; e.g. distance 30 and
                // closest 10 gives full opacity.
                iceImage.color = Color.Lerp(new Color(1, 1, 1, 0), new Color(1, 1, 1, 1), (distance - closest) / 25);

                //Ice Vibration --------------------------
                float randomX = Random.Range(Camera.main.transform.position.x - 1, Camera.main.transform.position.x + 1);
                float randomY = Random.Range(Camera.main.transform.position.y - 1, Camera.main.transform.position.y + 1);
                float randomZ = Random.Range(Camera.main.transform.position.z - 1, Camera.main.transform.position.z + 1);

                Vector3 vibfx = new Vector3(randomX, randomY, randomZ);
                // Shake only applies when this toad is nearer than distance; the camera moves from
                // where it is by the random offset, scaled by (distance - closest) / 150.
                if (distance > distanceFromPlayer)
                    Camera.main.transform.position += (vibfx - Camera.main.transform.position) * ((distance - closest) / 150);
            }
        }
    }
}
