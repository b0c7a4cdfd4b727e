using UnityEngine;

/// <summary>
/// Vision cone test that writes the result straight into the linked PeachBehavior.
/// </summary>
public class PeachFOV : MonoBehaviour
{
    public float viewRadius; //Distance de la vision
    [Range(0, 360)] public float viewAngle; //Champ de vision
    public LayerMask targetMask; //Layer du Joueur
    public LayerMask obstacleMask; // Layers des obstacles que bloquent la vue (murs, etc)

    [SerializeField] PeachBehavior pb;

    /// <summary>
    /// Turns a yaw angle into a flat direction; local angles are offset by this object's yaw.
    /// </summary>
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

            // viewAngle is the full cone width, so each side gets half of it.
            if (Vector3.Angle(transform.forward, dirToTarget) < viewAngle / 2) //Si le joueur est dans le champ de vision
            {
                float dstToTarget = Vector3.Distance(transform.position, target.position); // Distance de la cible

                // Any obstacle on the line of sight blocks the view, however thin.
                if (!Physics.Raycast(transform.position, dirToTarget, dstToTarget, obstacleMask)) // Si aucun objet obstrue la vue vers le joueur
                {
                    Debug.DrawLine(transform.position, target.position, Color.magenta);
                    pb.seesPlayer = true;

                    // Starting a chase also starts the chase music at full timer; this runs only
                    // on the transition, not while already chasing.
                    if (!pb.chasesPlayer)
                    {
                        pb.sources[1].Play();
                        pb.chasesPlayer = true;
                        pb.sources[4].Play();

                        pb.chasingMusicTimer = 1f;

                    } // On fait jouer un SFX
                }
                else pb.seesPlayer = false;
            }
            else
                pb.seesPlayer = false;
        }
        // No collider in range means nothing is seen, since the loop above never runs.
        if (targetsInViewRadius.Length == 0)
            pb.seesPlayer = false;
    }
}
