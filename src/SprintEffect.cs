/*
 * Marker component: SpecialPowersHandler finds these children to toggle the sprint trails.
 */
using UnityEngine;

public class SprintEffect : MonoBehaviour {
}
