using UnityEngine;

/// <summary>
/// The hero's fight poses, set through PowersPoseHandler; canAttack says a hit may be answered.
/// </summary>
public class PlayerFightHandler : MonoBehaviour
{
	public bool canAttack = true;

	public void HandleisGunFight(bool isGunFight)
	{
		GetComponent<PowersPoseHandler>().SetWeaponPose(isGunFight);
	}

	public void HandleisMeleeFight(bool isMeleeFight)
	{
		GetComponent<PowersPoseHandler>().SetFightingPose(isMeleeFight);
	}
}
