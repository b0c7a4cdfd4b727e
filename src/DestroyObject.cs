using UnityEngine;

/// <summary>
/// Removes its object once destroyTime seconds have passed since it became active.
/// </summary>
public class DestroyObject : MonoBehaviour
{
    [SerializeField] float destroyTime;
    float destroyTimer;

    void Update()
    {
        // With destroyTime of zero or less, the object goes on the first Update.
        if(destroyTimer < destroyTime) //Cree un timer ou l'objet se detruit
            destroyTimer += Time.deltaTime;
        else
            Destroy(gameObject);
    }
}
