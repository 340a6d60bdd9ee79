/*
 * Serializable enum of the two combat tasks: following or attacking.
 */
using UnityEngine;

namespace CarDerby2017{
[System.Serializable]
public enum Combat_Task{Follow, Attack};
}
