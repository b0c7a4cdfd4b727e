/*
 * Empty component with no members; it holds no data or behaviour.
 */
using UnityEngine;

public class ToadGoal : MonoBehaviour
{
}
