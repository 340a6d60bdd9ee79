/*
 * Enum that selects between a Player and a Helicopter configuration mode.
 */
using UnityEngine;

public enum ConfigurationMode {
    Player,
    Helicopter
}
