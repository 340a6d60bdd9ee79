/*
 * Detects climbable surfaces each frame with two raycasts on the climbable layer mask, and drives
 * climbing state and animation from input. The forward ray from ClimbRaycaster sets CanClimb and
 * remembers the hit object in ClimbingBuilding. When the ClimbUpRaycaster ray finds nothing,
 * ShoudClimbUpOnObject is set, and with upward input that triggers the climb-up animation.
 * Climbing starts only when SetClimbingState is called, as GrapplingHook does after a grapple
 * lands off the ground, and ends through ClimbDown, LeaveClimb or landing with no wall ahead.
 * Sibling components are looked up on the same GameObject in Start.
 */
using System;
using UnityEngine;

public class ClimbingMechanics : MonoBehaviour
{
    [HideInInspector]
    public bool CanClimb;
    [HideInInspector]
    public bool IsClimbing;
    [HideInInspector]
    public bool ClimbUponTop;

    public GameObject ClimbRaycaster;
    public LayerMask CLimbableObjects;
    public float ClimbingSpeed = 5.0f;
    public float ClimbForwardOffset = 0.7f;

    public float ObjectDistance;

    PowersPoseHandler animationManager;
    SimpleUtilityLocomotion locomotionManager;
    public bool VisualizeRaycast;
    public bool ShoudClimbUpOnObject;
    public GameObject ClimbUpRaycaster;
    public float TopTrackingRange;
    [HideInInspector]
    public GameObject ClimbingBuilding;
    GrapplingHook grapplingManager;
    GroundCheck groundCheck;
    Rigidbody rb;
    float v;
    float h;

    void Start()
    {
        animationManager = GetComponent<PowersPoseHandler>();
        locomotionManager = GetComponent<SimpleUtilityLocomotion>();
        grapplingManager = GetComponent<GrapplingHook>();
        groundCheck = GetComponent<GroundCheck>();
        rb = GetComponent<Rigidbody> ();
    }
    public void FalsifyClimbing()
    {
        try
        {
            IsClimbing = false;
            animationManager.ResetClimbup();
        }
        catch (Exception)
        {
            
        }
    }
    public void ApplyClimbingConstraints()
    {
        rb.constraints = RigidbodyConstraints.FreezeRotation;
    }
    public void ApplyNormalConstraints()
    {
        rb.constraints = RigidbodyConstraints.FreezeRotation;
    }
    void Update()
    {
        // Pins the raycaster to this object's origin every frame; its rotation, which
        // SetClimbingState changes, is not touched here.
        ClimbRaycaster.transform.localPosition = Vector3.zero;
        RaycastHit hit;
        CanClimb = Physics.Raycast(ClimbRaycaster.transform.position, ClimbRaycaster.transform.forward, out hit, ObjectDistance, CLimbableObjects);
        if (CanClimb)
        {
            // ClimbingBuilding keeps the last hit object after the ray stops hitting, and
            // MoveUnitsTowardsBuilding only checks that it is non-null.
            ClimbingBuilding = hit.transform.gameObject;
        }

        // True when the upper ray hits nothing within TopTrackingRange, which the input logic
        // below treats as having reached the top of the surface.
        ShoudClimbUpOnObject = !Physics.Raycast(ClimbUpRaycaster.transform.position, ClimbUpRaycaster.transform.forward,TopTrackingRange, CLimbableObjects);
        if (IsClimbing)
        {
            ApplyClimbingConstraints();

            // The non-short-circuit & evaluates both sides but gives the same result as &&, so
            // leaving climbing here needs both no wall ahead and ground below.
            if (!CanClimb&groundCheck.isGrounded)
            {
                IsClimbing = false;
            }
        }
        else
        {
            ApplyNormalConstraints();
        }
        v = CnInputManager.GetAxis("Vertical");
        h = CnInputManager.GetAxis("Horizontal");
        if (VisualizeRaycast)
        {
            Debug.DrawRay(ClimbRaycaster.transform.position, ClimbRaycaster.transform.forward* ObjectDistance, Color.green);
            Debug.DrawRay(ClimbUpRaycaster.transform.position, ClimbUpRaycaster.transform.forward * TopTrackingRange, Color.green);
        }
        animationManager.SetVerticalClimbingSpeed (v);
        animationManager.SetHorizontalClimbingSpeed(h);
        // Branch order matters: upward input only tries the climb-up; downward or sideways input
        // while grounded climbs down; sideways input off the ground climbs down only once the wall
        // ray no longer hits.
        if (v > 0)
        {
            if (IsClimbing && ShoudClimbUpOnObject)
            {
                animationManager.ClimbUpOnSurface();
                // ResetLedgeClimbing clears the climb-up trigger and ShoudClimbUpOnObject 0.2 s
                // later.
                Invoke("ResetLedgeClimbing", 0.2f);
            }
        }
        else if ((v < 0 || h > 0 || h < 0) && groundCheck.isGrounded)
        {
            if (IsClimbing &groundCheck.isGrounded)
            {
                ClimbDown();
            }
        }
        else if ((h>0||h<0)&& IsClimbing &!CanClimb)
        {
            ClimbDown();
        }
    }
    /// <summary>
    /// Ends climbing at once, plays the climb-down animation with a coroutine that resets it after
    /// 0.3 s, and turns gravity back on through GrapplingHook, which switches it off during a
    /// grapple flight.
    /// </summary>
    public void ClimbDown()
    {
        Debug.Log("CD:: Down");

        IsClimbing = false;
        animationManager.SetClimbDown();
        StartCoroutine(animationManager.ResetClimbDown(0.3f));  
        grapplingManager.EnableGravityEffect(true);
    }
    /// <summary>
    /// Unlike ClimbDown, this also resets the climb-up animation through FalsifyClimbing, leaves
    /// gravity as it is, and clears the climb-down state 0.7 s later in Reset.
    /// </summary>
    public void LeaveClimb()
    {
        FalsifyClimbing();
        animationManager.SetClimbDown();
        Invoke("Reset", 0.7f);
    }
    void Reset()
    {
        // Cancels every pending Reset, so repeated LeaveClimb calls within 0.7 s end in a single
        // reset.
        CancelInvoke("Reset");
        animationManager.ResetClimbingDown();
    }
    public void MoveBodyForward()
    {
        // Translate works in local space by default, so this moves ClimbForwardOffset units, 0.7
        // by default, along the character's facing.
        transform.Translate(0, 0, ClimbForwardOffset);
    }
    public void ResetLedgeClimbing()
    {
        animationManager.ResetClimbUpOnSurface();
        ShoudClimbUpOnObject = false;
    }
    public void MoveWhileClimbing()
    {
       
    }
    private void LateUpdate()
    {
        if (IsClimbing)
        {
            // Root motion is switched on while climbing, so the climbing animations move the body.
            GetComponent<Animator>().applyRootMotion = true;
            MoveWhileClimbing();
        }
    }
    /// <summary>
    /// Moves by a fraction of the gap to GrapplePoint: units 0.2 with a gap of (0,5,0) moves
    /// (0,1,0), and units 1 lands on the point. With no ClimbingBuilding the offset stays zero and
    /// nothing moves.
    /// </summary>
    public void MoveUnitsTowardsBuilding(float units,Vector3 GrapplePoint)
    {
        Vector3 v = Vector3.zero;
        if (ClimbingBuilding)
        {
             v = (GrapplePoint -  transform.position);
        }
       
        v *= units;
        transform.position += v;
    }
    /// <summary>
    /// Half-open range: MinRange is included and MaximumRange is not, so IsInRange(10, 0, 10) is
    /// false.
    /// </summary>
    public bool IsInRange(float value, float MinRange, float MaximumRange)
    {
        return MinRange <= value && value < MaximumRange;
    }
    public void SetPlayerRotation(float YAngle)
    {
        // Only the yaw is replaced; pitch and roll are read back from the current Euler angles.
        transform.rotation = Quaternion.Euler(new Vector3(transform.eulerAngles.x, YAngle, transform.eulerAngles.z));
    }
    public void SetClimbingState()
    {
        DebugNew.Log("Test");
        // A world rotation of (90,0,0) turns the climb ray's forward axis from (0,0,1) to
        // (0,-1,0), pointing it straight down.
        ClimbRaycaster.transform.rotation = Quaternion.Euler(90, 0, 0);
        IsClimbing = true;
        animationManager.SetClimbup();
    }
    

}
