using UnityEngine;

/// <summary>
/// Vision cone for a toad; updates the linked ToadBehavior's sight and chase flags.
/// </summary>
public class ToadFOV : MonoBehaviour
{
    public float viewRadius; //Distance de la vision
    [Range(0, 360)] public float viewAngle; //Champ de vision
    public LayerMask targetMask; //Layer du Joueur
    public LayerMask obstacleMask; // Layers des obstacles que bloquent la vue (murs, etc)

    [SerializeField] ToadBehavior tb;

    public Vector3 DirFromAngle(float angleInDegrees, bool angleIsGlobal)
    {
        if (!angleIsGlobal)
        {
            angleInDegrees += transform.eulerAngles.y;
        }
        return new Vector3(Mathf.Sin(angleInDegrees * Mathf.Deg2Rad), 0, Mathf.Cos(angleInDegrees * Mathf.Deg2Rad));
    }

    public void FindVisibleTargets()
    {
        Collider[] targetsInViewRadius = Physics.OverlapSphere(transform.position, viewRadius, targetMask);

        for (int i = 0; i < targetsInViewRadius.Length; i++)
        {
            Transform target = targetsInViewRadius[i].transform; //Le joueur
            Vector3 dirToTarget = (target.position - transform.position).normalized;

            // Half of viewAngle on each side of forward.
            if (Vector3.Angle(transform.forward, dirToTarget) < viewAngle / 2) //Si le joueur est dans le champ de vision
            {
                float dstToTarget = Vector3.Distance(transform.position, target.position); // Distance de la cible

                if (!Physics.Raycast(transform.position, dirToTarget, dstToTarget, obstacleMask)) // Si aucun objet obstrue la vue vers le joueur
                {
                    Debug.DrawLine(transform.position, target.position, Color.magenta);
                    tb.seesPlayer = true;

                    // Only the switch into a chase plays the alert; unlike PeachFOV no chase music
                    // is started.
                    if(!tb.chasesPlayer)
                    {
                        tb.sources[1].Play();
                        tb.chasesPlayer = true;
                    }
                        
                }
                else
                    tb.seesPlayer = false;
            }
            else
                tb.seesPlayer = false;
        }
        // Clears sight when nothing is in range, since the loop does not run then.
        if (targetsInViewRadius.Length == 0)
            tb.seesPlayer = false;
    }
}
