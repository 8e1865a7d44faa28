/*
 * Empty marker component; AI_MovePoints collects every scene object carrying it as a barrier.
 */
using UnityEngine;

public class AI_Barrier : MonoBehaviour
{
}
