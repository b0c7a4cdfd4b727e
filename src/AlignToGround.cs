using UnityEngine;

/// <summary>
/// Eases this object's up axis toward the ground normal under it, keeping the parent's rotation as
/// the base.
/// </summary>
public class AlignToGround : MonoBehaviour
{
    RaycastHit hit; // Rayon
    Vector3 rayDirection; // Direction du rayon
    public LayerMask terrainMask; // On ignore le layer de mario lors du Raycasting

    private void FixedUpdate()
    {
        Align();
    }

    void Align()
    {
        rayDirection = - transform.up;

        // Only ground within 20 units on terrainMask counts; with no hit the rotation is left as
        // it is.
        if (Physics.Raycast(transform.position, rayDirection, out hit, 20, terrainMask))
        {
            // On prend la rotation du point où le rayon touche le sol 
            Quaternion toRotation = Quaternion.FromToRotation(transform.up, hit.normal) * transform.parent.rotation; 
            // On fait la rotation
            transform.rotation = Quaternion.Lerp(transform.rotation, toRotation, 2f * Time.deltaTime);
        }
    }
}
