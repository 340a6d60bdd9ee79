/*
 * On Start, gathers every collider within explosionRadius of the object's position and walks the
 * results, checking each one for the Gangster tag.
 */
using UnityEngine;

public class PushAway : MonoBehaviour {

    public float explosionForce;
    public float explosionRadius;
    public float objDestroyTime = 2f;

    // Use this for initialization
    void Start()
    {
        Explode();

    }

    public void Explode()
    {
        Collider[] targets = Physics.OverlapSphere(transform.position, explosionRadius);

        foreach(Collider target in targets)
        {
            if(target.tag == "Gangster")
            {
            }

        }
    }

}
