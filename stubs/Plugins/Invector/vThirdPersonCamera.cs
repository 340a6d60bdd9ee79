// Stand-in of the Invector third-person camera: it holds its target and keeps behind it while enabled.
using UnityEngine;

public class vThirdPersonCamera : MonoBehaviour
{
    public Transform target;
    public float distance = 5f, height = 2f;

    void LateUpdate()
    {
        if (!target)
            return;
        transform.position = target.position - target.forward * distance + Vector3.up * height;
        transform.LookAt(target.position + Vector3.up);
    }
}
