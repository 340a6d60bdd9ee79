/*
 * Contract for objects that take a hit with a float damage amount.
 */
using UnityEngine;

public interface IDamageable{
	void TakeHit(float damage);

}
