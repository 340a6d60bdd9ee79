/*
 * Each frame, the static collisionTime, shared by every instance, counts down by frame time while
 * positive.
 */
using UnityEngine;


public class playerCollisionChecker : MonoBehaviour
{
    public static float collisionTime = 0;



    void Update()
    {
        if (collisionTime > 0)
        {
            collisionTime -= Time.deltaTime;
        }
    }
}
