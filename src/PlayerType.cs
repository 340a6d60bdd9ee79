/*
 * Enum that names the four player character types by constant.
 */
using UnityEngine;

public enum PlayerType
{
    CATMAN,
    SKULLHERO,
    PANTHER,
    SUPERHERO

};
