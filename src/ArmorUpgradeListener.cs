using UnityEngine;

/// <summary>
/// Marks an armour upgrade entry of the vehicle menu.
/// </summary>
public class ArmorUpgradeListener : MonoBehaviour
{
}
