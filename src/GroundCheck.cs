/*
 * Casts a ray down from GroundCheckObject each frame and stores in isGrounded whether ground-layer
 * geometry lies within MaximumGroundHeight.
 */
using UnityEngine;

public class GroundCheck : MonoBehaviour
{

    public GameObject GroundCheckObject;
    public float MaximumGroundHeight;
    public static GroundCheck Instance;
    public bool VisualizeRaycast;
    public LayerMask GroundLayer;
    public bool isGrounded;

    void Start()
    {
        // Instance points at whichever GroundCheck ran Start last.
        Instance = this;
    }
    void Update()
    {
        if (VisualizeRaycast)
        {
            Debug.DrawRay(GroundCheckObject.transform.position, (-GroundCheckObject.transform.up) * MaximumGroundHeight, Color.green);
        }
        isGrounded = IsGrounded();
    }
    bool IsGrounded()
    {
       return Physics.Raycast(GroundCheckObject.transform.position, -GroundCheckObject.transform.up, MaximumGroundHeight, GroundLayer);
    }
}
