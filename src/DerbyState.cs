using UnityEngine;

/// <summary>
/// The state component of a derby car, as DerbyStatus refers to it.
/// </summary>
public class DerbyState : MonoBehaviour
{
}
