/*
 * Fires a grapple from the crosshair, draws the rope with a LineRenderer and decides for each hit
 * whether to ignore it, drag it or fly to it. Update only reacts to the Grapple button by showing
 * the whip and the grapple pose and marking GrapplingTried. ThrowGrappleHook, which Update does
 * not call, does the raycast and sets grappleMovementType from the hit's layer, Rigidbody and
 * mass. LateUpdate then acts on that type each frame while HookObject and GrapplingObject are set:
 * None drops the hook after 0.2 s, Drag holds the pull pose until ApplyForceOnDynamicObject runs,
 * and Jump moves the player kinematically to the point, handing over to ClimbingMechanics if it
 * lands off the ground. NullifyGrapple ends a grapple by clearing the hook and collapsing the
 * rope.
 */
using UnityEngine;
using UnityEngine.UI;

public class GrapplingHook : MonoBehaviour
{
    [Header("Assign the Point from where you want to start grapple")]

    public GameObject GrapplingHand;
    public GameObject WhipMesh;
    public GameObject StaticWhip;
    /// <summary>
    /// Holds the last crosshair hit; RotateToGrapplePoint reads its normal again when a Jump
    /// grapple lands.
    /// </summary>
    public RaycastHit GrapplingRaycaster;
    /// <summary>
    /// Layers the crosshair ray can hit at all; LayersToGraple then decides which of those hits
    /// produce movement, and the others get None.
    /// </summary>
    public LayerMask LayersToCheckForGrapple;
    [HideInInspector]
    public Vector3 GrapplingPoint;
    [HideInInspector]
    public Vector3 GrapplingPointNormal;
    [HideInInspector]
    public GameObject GrapplingObject;
    public LayerMask LayersToGraple;
    public float GrapplingDistance;
    LineRenderer grappleRope;
    PowersPoseHandler animationManager;
    SimpleUtilityLocomotion utilitylocomotionManager;
    ClimbingMechanics climbingMechanics;
    GroundCheck groundChecker;
    PlayerFightHandler playerFightHandler;
    public float ObjectPullForce = 2000;

    Rigidbody rigidBody;
    [HideInInspector]
    public GrappleMovement grappleMovementType;

    [Header("This is the maximum weight of a rigidbody that can be pulled")]
    public float MaximumWeight;
    public float FlySpeed = 20;
    [HideInInspector]
    public bool HookObject;
    [Header("Offset for position Grapling on Hand")]
    public Vector3 grapplingHandOffset;
    public GameObject DestinationRaycaster;
    public LayerMask DestinationLayer;
    public Vector3 StartLerpPosition;
    public GameObject sleropObject;
    GameObject InstanceReference;
    public float GrappleDamage = 100;
    AudioSource audioSource;
    public AudioClip GrappleSound;
    [HideInInspector]
    public bool GrapplingTried;
    [Header("Maximum Climb Distance from ground")]
    public float DistanceThreshold = 0.4f;
    [HideInInspector]
    public bool Check;
    [Header("Extra Interpolation of Player To Target While Going Grapple From Climbing")]
    public float ExtraPolationToTarget = 0.2f;
    [Header("This is grapple rope scale effected by player scale so start is 0.03f Better")]
    public float GrappleWidth=0.03f;
    public Vector2 GrappleAimOffset = Vector2.zero;
    [Header("The Distance point lower to the original point player is approaching")]
    public float GrapplePointOffset = 0.6f;
    public bool AllowDrag ;
    [HideInInspector]
    public bool Flying;
    [Header("For Debugging Only")]
    public Text t;
    void Start()
    {
        playerFightHandler = GetComponent<PlayerFightHandler>();
        groundChecker = GetComponent<GroundCheck>();
        animationManager = GetComponent<PowersPoseHandler>();
        climbingMechanics = GetComponent<ClimbingMechanics>();
        utilitylocomotionManager = GetComponent<SimpleUtilityLocomotion>();
        grappleRope = GetComponent<LineRenderer>();
        audioSource = GetComponent<AudioSource>();
        rigidBody = GetComponent<Rigidbody>();
         // The rope width is scaled once by the character's x scale: 0.03 with a scale of 2 gives
         // 0.06.
         GrappleWidth *= transform.localScale.x;
        grappleRope.SetWidth(GrappleWidth,GrappleWidth);
        Hide_Whip();
    }
    /// <summary>
    /// StaticWhip is always set to the opposite of WhipMesh, and only when WhipMesh exists; without
    /// a WhipMesh neither object changes.
    /// </summary>
    void Toggle_WhipMesh(bool b)
    {
        if (WhipMesh)
        {
            WhipMesh.SetActive(b);
            if (StaticWhip)
            {
                StaticWhip.SetActive(!b);
            }

        }
    }
    public void ResetGrappleRope()
    {
        // Both rope ends are moved to the world origin, giving a zero-length rope.
        grappleRope.SetPositions(new Vector3[2] { Vector3.zero, Vector3.zero });
    }
    public void ThrowGrappleHook()
    {
        // The ray is limited to GrapplingDistance and LayersToCheckForGrapple; a miss leaves every
        // grapple field from the previous throw unchanged.
        if (Physics.Raycast(UGUICrossHair.Instance.RaycastFromCrossHair(), out GrapplingRaycaster, GrapplingDistance, LayersToCheckForGrapple))
        {
            GrapplingPoint = GrapplingRaycaster.point;
            GrapplingObject = GrapplingRaycaster.transform.gameObject;
            DebugNew.Log("Grapple:: "+ GrapplingObject.ToString());
            grappleRope.SetPosition(0, GrapplingHand.transform.position + grapplingHandOffset);
            grappleRope.SetPosition(1, GrapplingPoint);
           
            grappleRope.SetColors(Color.blue, Color.black);

            if (GrapplingObject)
            {

                HookObject = true;
                // Decision order: outside LayersToGraple gives None; a Rigidbody under a parent
                // tagged ExplosiveRamp gives None and returns; a Rigidbody with mass up to
                // MaximumWeight gives Drag; a heavier Rigidbody, or no Rigidbody, on a climbable
                // layer gives Jump; anything else gives None. With MaximumWeight 100, a 50 kg body
                // is dragged and a 500 kg one on a climbable layer is flown to.
                if (!IsInLayerMask(GrapplingRaycaster.transform.gameObject.layer,LayersToGraple))
                {
                    grappleMovementType = GrappleMovement.None;
                }
                else if (GrapplingObject.GetComponent<Rigidbody>())
                {
                    if (GrapplingObject.transform.parent&&GrapplingObject.transform.parent.gameObject.tag.Equals("ExplosiveRamp"))
                    {
                        grappleMovementType = GrappleMovement.None;
                        if (!IsInvoking("Hide_Whip"))
                            Invoke("Hide_Whip", 0.6f);
                        // The early return skips the Hide_Whip scheduling at the end of this
                        // block, so it is scheduled just above instead; HookObject is already
                        // true.
                        return;
                    }
                    var rb = GrapplingObject.GetComponent<Rigidbody>();

                    if (rb.mass <= MaximumWeight)
                    {
                        grappleMovementType = GrappleMovement.Drag;


                        // The rope is collapsed for Drag, and LateUpdate draws it again on the
                        // next frame while the hook holds.
                        ResetGrappleRope();

                    }
                    else if (IsInLayerMask(GrapplingObject.layer, climbingMechanics.CLimbableObjects))
                    {
                        grappleMovementType = GrappleMovement.Jump;
                        StartLerpPosition = transform.position;

                    }
                    else
                    {
                        grappleMovementType = GrappleMovement.None;
                    }
                }
                else if (IsInLayerMask(GrapplingObject.layer, climbingMechanics.CLimbableObjects))
                {
                    grappleMovementType = GrappleMovement.Jump;
                    StartLerpPosition = transform.position;

                }
                else
                {
                    grappleMovementType = GrappleMovement.None;
                }
                if (!IsInvoking("Hide_Whip"))
                    Invoke("Hide_Whip", 0.6f);
            }
        }
    }
    public void RotateToGrapplePoint()
    {
        // Looking along the negated hit normal turns the player to face into the surface.
        transform.rotation = Quaternion.LookRotation(-(GrapplingRaycaster.normal));
    }
    /// <summary>
    /// Runs 0.9 s after the button press, clears the grapple pose, and hides the whip 0.6 s later
    /// only if the whip is still visible and no hide is already pending.
    /// </summary>
    public void ResetGrapplingHook()
    {
        
        animationManager.SetGrapplingPose(false);
        if (!IsInvoking("Hide_Whip") && WhipMesh && WhipMesh.activeSelf)
            Invoke("Hide_Whip", 0.6f);

    }
    public void Show_Whip()
    {
        Toggle_WhipMesh(true);
     
    }
    public void Hide_Whip()
    {
        Toggle_WhipMesh(false);

    }

    void Update()
    {
        // Each press stops the movement animation, centres the camera and shows the whip. A
        // pending hide is cancelled so the whip stays visible, and the pose reset is scheduled
        // only if none is pending, so repeated presses within 0.9 s share one reset.
        if (CnInputManager.GetButtonDown("Grapple"))
        {
            
            animationManager.SetFightingPose(false) ;
            if (!IsInvoking("ResetGrapplingHook"))
                Invoke("ResetGrapplingHook", 0.9f);
            animationManager.SetForward(0);
            animationManager.SetTurn(0);
            utilitylocomotionManager.CenteralizeCameraOnPlayerBack();


            animationManager.SetGrapplingPose(true);
            if(IsInvoking("Hide_Whip"))
            CancelInvoke("Hide_Whip");
            Show_Whip();
            GrapplingTried = true;

        }
        // GrapplingTried stays true for a single frame only: the next Update clears it.
        else if (GrapplingTried)
        {
            GrapplingTried = false;
        }
    }
    public void PullHuman()
    {
        ResetGrapplingHook();
    }
    public static bool IsInLayerMask(int layer, LayerMask layermask)
    {
        // The mask already contains the layer's bit exactly when OR-ing that bit in leaves it
        // unchanged: layer 8 is bit 256, so masks of 256 or 257 pass and a mask of 1 does not.
        return layermask == (layermask | (1 << layer));
    }
    public void ApplyForceOnDynamicObject()
    {

        if (grappleMovementType == GrappleMovement.Drag)
        {
            // Applies one velocity change toward the player at the hit point, scaled by frame time
            // and independent of mass: with ObjectPullForce 2000, a 3-unit gap and a 0.0167 s
            // frame, that is about 100 units per second. The grapple is then cleared, so the pull
            // happens once.
            GrapplingObject.GetComponent<Rigidbody>().AddForceAtPosition((transform.position - GrapplingObject.transform.position) * ObjectPullForce * Time.deltaTime, GrapplingPoint, ForceMode.VelocityChange);
            NullifyGrapple();
            AllowDrag = false;
            animationManager.ResetPullObjectPose();
        }
    }

    public void NullifyGrapple()
    {
        HookObject = false;
        GrapplingObject = null;
        ResetGrappleRope();

    }
    public void EnableGravityEffect(bool b)
    {
        rigidBody.useGravity = b;
    }
    public void AllowGravity()
    {
        EnableGravityEffect(true);
    }
    void LateUpdate()
    {
        // Without a hook, NullifyGrapple runs every frame and keeps the rope collapsed.
        if (HookObject)
        {
            if (GrapplingObject)
            {
                grappleRope.SetColors(Color.black, Color.black);

                switch (grappleMovementType)
                {
                    case GrappleMovement.None:

                        // One NullifyGrapple is queued at a time; it clears GrapplingObject and
                        // ends the calls.
                        if (!IsInvoking("NullifyGrapple"))
                            Invoke("NullifyGrapple", 0.2f);
                        break;
                    case GrappleMovement.Drag:
                       
                        animationManager.SetPullObjectPose();
                        break;
                    case GrappleMovement.Jump:
                        Flying = true;
                       
                        // While kinematic with gravity off, the body ignores physics as
                        // MoveTowards carries it. Arrival clears isKinematic but leaves gravity
                        // off; ClimbDown and AllowGravity switch it back on.
                        GetComponent<Rigidbody>().isKinematic = true ;
                       
                        EnableGravityEffect(false);
                        // FlySpeed is a distance per second: 20 means up to 20 units every second.
                        transform.position = Vector3.MoveTowards(transform.position, GrapplingPoint, FlySpeed * Time.deltaTime);
                       
                        animationManager.SetFlying(true);
                        // At FlySpeed 20 and 60 fps each step covers about 0.33 units, so with
                        // DistanceThreshold 0.4 the flight ends on the first step that stops
                        // within 0.4 units of the point.
                        if(Vector3.Distance(GrapplingPoint,transform.position)<= DistanceThreshold)
                        {
                            GetComponent<Rigidbody>().isKinematic = false;
                            Flying = false;
                            animationManager.SetFlying(false);
                            // Landing off the ground means hanging on a wall: climbing starts, the
                            // player turns to face the surface, and AssignToPosition snaps the
                            // player exactly onto GrapplingPoint 0.2 s later. A grounded landing
                            // just ends the grapple.
                            if (!groundChecker.isGrounded)
                            {
                                climbingMechanics.SetClimbingState();
                                RotateToGrapplePoint();
                                if (!IsInvoking("AssignToPosition"))
                                    Invoke("AssignToPosition", 0.2f);
                                if (t)
                                {
                                    t.text = DistanceFromPoint() + " units";
                                }
                            }
                            
                            NullifyGrapple();
                        }
                       
                       break;
                }

                // LateUpdate runs after animation, so the rope's start uses this frame's hand
                // pose.
                grappleRope.SetPosition(0, GrapplingHand.transform.position + grapplingHandOffset);
                grappleRope.SetPosition(1, GrapplingPoint);
            }
        }
        else
        {
            NullifyGrapple();
        }

    }
    void AssignToPosition()
    {
        transform.position = GrapplingPoint;
        if (!IsInvoking("InvokeCamera"))
            Invoke("InvokeCamera", 0.1f);
    }
    void InvokeCamera()
    {
    }
    /// <summary>
    /// Only used to fill the debug text when a Jump grapple lands off the ground.
    /// </summary>
    float DistanceFromPoint()
    {
      return  Vector3.Distance(GrapplingPoint, transform.position);
    }

}
