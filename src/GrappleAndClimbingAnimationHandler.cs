/*
 * Wraps the Animator on the same GameObject so other scripts can drive character animation through
 * named setters, triggers and queries instead of raw parameter strings. Start caches the Animator,
 * so calls made before Start find none; only SetVerticalClimbingSpeed checks for that. Several
 * triggers come in set/reset pairs, and the hit trigger and the ClimbDown bool can also be cleared
 * after a delay.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;

public class GrappleAndClimbingAnimationHandler : MonoBehaviour
{
	/// <summary>
	/// Cached in Start and null until then.
	/// </summary>
	private Animator anim;
	/// <summary>
	/// These four hold parameter names shared by set and get calls; IsHit holds "GetHit", which
	/// differs from its field name.
	/// </summary>
	private string SuperJump="SuperJump";
	private string IsSprinting="IsSprinting";
	private string DiffuseBomb="DiffuseBomb";
	private string IsHit="GetHit";
	
	#region Start & Setters
	void Start()
	{
		anim=GetComponent<Animator>();
	}
	
 
	public void SetMovesCount(int val)
	{
		anim.SetInteger("MovesCount",val);
	}
	
	public void SetKicksCount(int val)
	{
		anim.SetInteger("KicksCount",val);
        
	}


	public void Toggle_Kicking(bool b)
	{
		anim.SetBool("isKicking",b);
	}
    public Animator Anim
    {
        get
        {
            return anim;
        }
    }
    public void BombDiffuse_Pos()
	{
		anim.SetTrigger(DiffuseBomb);
	}
	public void JumpUp()
	{
		anim.SetTrigger("JumpUp");
	}
	public void NailAttack()
	{
		anim.SetTrigger("NailAttack");
	}

	/// <summary>
	/// Reads the "Forward" parameter written by SetForward, not the "Speed" parameter that
	/// SetWalkingSpeed writes.
	/// </summary>
	public float Speed
	{
		get{return anim.GetFloat("Forward");}
	}
 
	public void Toggle_IsHit()
	{
		Anim.SetTrigger(IsHit);
		// Clears the trigger by name after 0.4 s if the animator has not consumed it, so a late
		// hit does not fire a stale reaction.
		Invoke("Reset_Hit",0.4f);

	}
    public void Reset_Hit()
    {
        Anim.ResetTrigger(IsHit);
    }
    public void ApplyDamageEffect()
    {
        Anim.SetTrigger("GetDamage");
    }
    public void ResetDamageEffect()
    {
        anim.ResetTrigger("GetDamage");
    }
 	public void Toggle_SprintingPose(bool b)
	{
		anim.SetBool(IsSprinting,b);
	}

	public void SetFightingPose(bool b)
	{
		anim.SetBool("isMeleeFight",b);
	}
	
	public void SetLaserAttackPose(bool b)
	{
		anim.SetBool("LaserAttack",b);
	}
	
	public void SetPantherPose(bool b)
	{
		anim.SetBool("PantherPose",b);
		
	}


	public void SetSuperJump(bool b)
	{
		anim.SetBool(SuperJump,b);
	}


	public bool IsSuperJumping()
	{
		return anim.GetBool(SuperJump);
	} 
		
	public void SetForward(float f)
	{
		anim.SetFloat("Forward",f);
		
	}
  
	
	public void SetTurn(float f)
	{
		anim.SetFloat("Turn",f);
	}

	public bool IsGrounded()
	{
		return anim.GetBool("IsGrounded");
	}
	 
    //	↓ Used fro walking, climbing, grappling.	
	public void SetVerticalClimbingSpeed(float v)
	{
		// Unlike the other setters, this one can be called before Start without throwing; it then
		// does nothing.
		if(anim)
		anim.SetFloat("ClimbingUp",v);
	}
	
	public void SetHorizontalClimbingSpeed(float h)
	{
		anim.SetFloat("ClimbingRight",h);
	}
	public void SetWalkingSpeed(float value)
	{
		anim.SetFloat("Speed",value);
	}
	
	
	
	
	public void SetWeaponPose(bool b)
	{
		anim.SetBool("HasWeapon",b);
	}
	
	public void SetAimingPose(bool b)
	{
		anim.SetBool("IsAiming",b);
	}

	public void SetGrapplingPose(bool b)
	{
		anim.SetBool("ShootGrapple",b);
	}

	
	public void SetFlying(bool b)
	{
		anim.SetBool("GrappleFly",b);		
	}
	
	public void SetClimbup()
	{
		anim.SetTrigger("Climbup");
	}
	public void ResetClimbup()
	{
		anim.ResetTrigger("Climbup");
	}

	public void ClimbUpOnSurface()
	{
		anim.SetTrigger("ClimbOnSurface");
	}
	public void ResetClimbUpOnSurface()
	{
		anim.ResetTrigger("ClimbOnSurface");
	}
	
	
	public void SetClimbDown()
	{
		anim.SetBool("ClimbDown",true);
	}
	
	/// <summary>
	/// This is a coroutine, so it only runs when started with StartCoroutine; for example, a Wait
	/// of 0.5 clears ClimbDown half a second later.
	/// </summary>
	public System.Collections.IEnumerator ResetClimbDown(float Wait)
	{
		yield return new WaitForSeconds(Wait);
		anim.SetBool("ClimbDown",false);
	}

    public void SetPullObjectPose()
    {
        anim.SetTrigger("PullObject");
    }
    public void ResetPullObjectPose()
    {
        anim.ResetTrigger("PullObject");
    }

	public bool IsSetClimbedDown() 
	{
		return(anim.GetBool("ClimbDown"));
	}
	
	public void SetClimbing(bool b)
	{
		anim.SetBool("Climbing",b);
	}
	
	public void SetClimbingDown(bool b)
	{
		anim.SetBool("ClimbingDown",b);
	}
 
	/// <summary>
	/// Clears the same "ClimbDown" bool as the coroutine but at once, and does not touch
	/// "ClimbingDown".
	/// </summary>
	public void ResetClimbingDown()
	{
		DebugNew.Log("Calling");	
		anim.SetBool("ClimbDown",false);
	}
 
	/*************************************************
	 * After Reaching the top of a wall, the player
	 * should play ClimbPose for its smoothened ness.
	 * *********************************************/
	public bool IsClimbingUp()
	{
	   // Queries the current state of layer 0 only; during a transition this still reports the
	   // source state.
	   return anim.GetCurrentAnimatorStateInfo(0).IsName("Climbing");
	}
	public bool IsClimbingDown()
	{
		return anim.GetCurrentAnimatorStateInfo(0).IsName("ClimbingDown");
	}
	public bool IsInCilmbPose()
	{
		return anim.GetCurrentAnimatorStateInfo(0).IsName("ClimbPose");
	}
	public void SetGrounded(bool b)
	{
		anim.SetBool("IsGrounded",b);
	}
	#endregion

	
}
