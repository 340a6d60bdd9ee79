/*
 * Launches a nail forward and destroys it after DestroyTime seconds. On a trigger hit with a car,
 * or with the side opposing the shooter, it deals level-scaled damage and then destroys itself at
 * once.
 */
using UnityEngine;

public class ProjectileNails : MonoBehaviour {
    private Rigidbody rb;
    public bool IsEnemyAttack;
    public float NailDamage = 100;

    public float NailSpeed = 4.0f;
    public float DestroyTime = 4.0f;

    // Use this for initialization
    void Start()
    {
        // Replaces the inspector value with one based on the current level: level 1 gives 1, and
        // level 3 gives 1 + 2 × 1.5 = 4.
        NailDamage = 1 + (UserPrefs.currentLevel-1) * 1.5f;
        rb = GetComponent<Rigidbody>();
        // NailSpeed alone fixes the launch velocity, whatever the frame time at spawn.
        rb.AddForce(transform.forward * NailSpeed, ForceMode.VelocityChange);
        Destroy(gameObject, DestroyTime);

    }

    private void OnTriggerEnter(Collider col)
    {
        DebugNew.Log(col.gameObject + " is Hitted");
        // Nails fired by enemies look for the "Player" tag and player nails look for "Enemy".
        // Objects tagged "Car" are hit by either side.
        string opponentEnemyTag = IsEnemyAttack ? "Player" : "Enemy";

        Debug.Log(opponentEnemyTag);
        if (col.gameObject.CompareTag(opponentEnemyTag) || col.gameObject.CompareTag("Car"))
        {
            if (col.gameObject.CompareTag("Car"))
            {
                col.gameObject.GetComponent<CarDerby2017.CarHealth>().TakeDamage(NailDamage,true);
                DebugNew.Log("Damage Nail");
            }

            if (col.gameObject.CompareTag(opponentEnemyTag))
            {
                // An opponent collider with a parent takes car damage only when that parent is
                // tagged "Car". A parented collider under any other parent takes no damage, though
                // the nail is still destroyed.
                if (col.transform.parent != null)
                {
                    if (col.transform.parent.gameObject.CompareTag("Car"))
                    {
                        col.gameObject.GetComponent<CarDerby2017.CarHealth>().TakeDamage(NailDamage,true);
                    }
                }else
                {
                    col.gameObject.GetComponent<CarDerby2017.PersonController>().TakeDamage(NailDamage, false);
                }
            }

            // Only matching tags reach this point, so the nail passes through every other trigger
            // until its timed destroy.
            Destroy(gameObject);
        }
    }
}
