/*
 * Stores one vehicle's derby record (index, input component, state, whether it targets the player,
 * alive flag) and lets callers find a record by input component or transform and measure squared
 * distance to another transform.
 */
using UnityEngine;

/// <summary>
/// Serializable lets Unity show and save these fields in the inspector.
/// </summary>
[System.Serializable]
public class DerbyStatus {
    public int derbyID;
    public VehicleUserInput vehicleUserInput;
    public DerbyState derbyState;
    public bool isAttackingPlayer;
    public bool isAlive = true;

    public DerbyStatus(int derbyIDinAllDerbies, VehicleUserInput vUI, DerbyState vDS, bool attackingPlayer) {
        derbyID = derbyIDinAllDerbies;
        vehicleUserInput = vUI;
        derbyState = vDS;
        isAttackingPlayer = attackingPlayer;
        isAlive = true;
    }

    public bool IsThisDerby(VehicleUserInput vehicleUserInputScript) {
        if (vehicleUserInput == vehicleUserInputScript) {
            return true;
        }
        return false;
    }

    public bool IsThisDerby(Transform derbyTransform) {
        if (derbyTransform == vehicleUserInput.transform) {
            return true;
        }
        return false;
    }

    public float GetSquareDistance(Transform derbyTransform) {
        // Squared distance skips the square root but still ranks distances correctly, e.g. an
        // offset of (3,0,4) gives 25 rather than 5.
        return Vector3.SqrMagnitude(derbyTransform.position - vehicleUserInput.transform.position);
    }
}
