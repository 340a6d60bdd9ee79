/*
 * Wraps the Animator on the same GameObject so other scripts can set character poses by calling
 * named methods instead of using animator parameters directly. Start caches the Animator. Most
 * methods then write or read one parameter on it, or check which state layer 0 is playing. Trigger
 * poses come with matching Reset methods, and the hit trigger is cleared on a timer. Callers must
 * wait until Start has run, because anim is null before then.
 */
using System.Collections;
using UnityEngine;

public class PowersPoseHandler : MonoBehaviour
{
	private Animator anim;
	/// <summary>
	/// Parameter names are kept in fields so that setters and queries on the same parameter use the
	/// same string.
	/// </summary>
	private string SuperJump = "SuperJump";
	private string IsSprinting = "IsSprinting";
	private string DiffuseBomb = "DiffuseBomb";
	private string IsHit = "GetHit";

	public void Toggle_IsHit ()
	{
		Anim.SetTrigger (IsHit);
		// Invoke looks up Reset_Hit by name, so renaming that method means the trigger is never
		// cleared; the trigger is reset 0.4 seconds after being set.
		Invoke ("Reset_Hit", 0.4f);
	}

	public void Reset_Hit ()
	{
		Anim.ResetTrigger (IsHit);
	}

	void Start ()
	{
		anim = GetComponent<Animator> ();
	}

	public void SetMovesCount (int val)
	{
		anim.SetInteger ("MovesCount", val);
	}

	public void SetKicksCount (int val)
	{
		anim.SetInteger ("KicksCount", val);
	}

	public void Toggle_Kicking (bool b)
	{
		anim.SetBool ("isKicking", b);
	}

	public Animator Anim {
		get {
			return anim;
		}
	}

	public void BombDiffuse_Pos ()
	{
		anim.SetTrigger (DiffuseBomb);
	}

	public void JumpUp ()
	{
		anim.SetTrigger ("JumpUp");
	}

	public void NailAttack ()
	{
		anim.SetTrigger ("NailAttack");
	}

	public float Speed {
		get {
			// Reads the Forward parameter written by SetForward, not the Speed parameter set by
			// SetWalkingSpeed.
			return anim.GetFloat ("Forward");
		}
	}

	public void Toggle_IsHit (int c)
	{
		// Acts only while layer 0 is in Grounded or FightMode, and the single | evaluates both
		// IsName calls. A c of 1 sets the parameter true; 0 or any other value sets it false.
		if (anim.GetCurrentAnimatorStateInfo (0).IsName ("Grounded") | anim.GetCurrentAnimatorStateInfo (0).IsName ("FightMode")) {
			Anim.SetBool (IsHit, c == 1);
		}
	}

	public void ApplyDamageEffect ()
	{
		Anim.SetTrigger ("GetDamage");
	}

	public void ResetDamageEffect ()
	{
		anim.ResetTrigger ("GetDamage");
	}

	public void Toggle_SprintingPose (bool b)
	{
		anim.SetBool (IsSprinting, b);
	}

	public void SetFightingPose (bool b)
	{
		anim.SetBool ("isMeleeFight", b);
	}

	public void SetLaserAttackPose ()
	{
		anim.SetTrigger ("LaserAttack");
	}

	public void SetPantherPose (bool b)
	{
		anim.SetBool ("PantherPose", b);
	}

	public void SetSuperJump ()
	{
		anim.SetTrigger (SuperJump);
	}

	public bool IsSuperJumping ()
	{
		return anim.GetBool (SuperJump);
	}

	public void SetForward (float f)
	{
		anim.SetFloat ("Forward", f);
	}

	public void SetTurn (float f)
	{
		anim.SetFloat ("Turn", f);
	}

	public bool IsGrounded ()
	{
		return anim.GetBool ("IsGrounded");
	}

	public void SetVerticalClimbingSpeed (float v)
	{
		// This is the only setter that checks anim, so it does nothing when called before Start.
		if (anim) {
			anim.SetFloat ("ClimbingUp", v);
		}
	}

	public void SetHorizontalClimbingSpeed (float h)
	{
		anim.SetFloat ("ClimbingRight", h);
	}

	public void SetWalkingSpeed (float value)
	{
		anim.SetFloat ("Speed", value);
	}

	public void SetWeaponPose (bool b)
	{
		anim.SetBool ("HasWeapon", b);
	}

	public void SetAimingPose (bool b)
	{
		anim.SetBool ("IsAiming", b);
	}

	public void SetGrapplingPose (bool b)
	{
		anim.SetBool ("ShootGrapple", b);
	}

	public void SetFlying (bool b)
	{
		anim.SetBool ("GrappleFly", b);
	}

	public void SetClimbup ()
	{
		anim.SetTrigger ("Climbup");
	}

	public void ResetClimbup ()
	{
		anim.ResetTrigger ("Climbup");
	}

	public void ClimbUpOnSurface ()
	{
		anim.SetTrigger ("ClimbOnSurface");
	}

	public void ResetClimbUpOnSurface ()
	{
		anim.ResetTrigger ("ClimbOnSurface");
	}

	public void SetClimbDown ()
	{
		anim.SetBool ("ClimbDown", true);
	}

	/// <summary>
	/// As a coroutine, this runs only when passed to StartCoroutine; it clears ClimbDown after Wait
	/// seconds, so 0.5 waits half a second.
	/// </summary>
	public IEnumerator ResetClimbDown (float Wait)
	{
		yield return new WaitForSeconds (Wait);
		anim.SetBool ("ClimbDown", false);
	}

	public void SetPullObjectPose ()
	{
		anim.SetTrigger ("PullObject");
	}

	public void ResetPullObjectPose ()
	{
		anim.ResetTrigger ("PullObject");
	}

	public bool IsSetClimbedDown ()
	{
		return anim.GetBool ("ClimbDown");
	}

	public void SetClimbing (bool b)
	{
		anim.SetBool ("Climbing", b);
	}

	public void SetClimbingDown (bool b)
	{
		anim.SetBool ("ClimbingDown", b);
	}

	public void ResetClimbingDown ()
	{
		Debug.Log ("Calling");
		// Clears ClimbDown at once, unlike the delayed ResetClimbDown, and leaves the ClimbingDown
		// bool set by SetClimbingDown unchanged.
		anim.SetBool ("ClimbDown", false);
	}

	public bool IsClimbingUp ()
	{
		// These state checks look only at layer 0 and need the state name to match exactly.
		return anim.GetCurrentAnimatorStateInfo (0).IsName ("Climbing");
	}

	public bool IsClimbingDown ()
	{
		return anim.GetCurrentAnimatorStateInfo (0).IsName ("ClimbingDown");
	}

	public bool IsInCilmbPose ()
	{
		return anim.GetCurrentAnimatorStateInfo (0).IsName ("ClimbPose");
	}

	public void SetGrounded (bool b)
	{
		anim.SetBool ("IsGrounded", b);
	}

	/// <summary>
	/// Has an empty body, so an animation event bound to it does nothing.
	/// </summary>
	public void PlayerAnimEventListener ()
	{
	}
}
