/*
 * Empty marker; GhostBehavior gathers every PeachGoal in the scene as wander points.
 */
using UnityEngine;

public class PeachGoal : MonoBehaviour
{
}
