using UnityEngine;

/// <summary>
/// The input component of a derby car, as DerbyStatus refers to it.
/// </summary>
public class VehicleUserInput : MonoBehaviour
{
}
