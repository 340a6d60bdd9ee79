// Stand-in of the KriptoFX effects: the camera shake jitters its camera while enabled and puts it back
// when disabled; EffectSettings moves its effect toward its Target.
using UnityEngine;

public class RFX4_CameraShake : MonoBehaviour
{
    public float amplitude = 0.2f;
    Vector3 offset;

    void Update()
    {
        transform.position -= offset;
        offset = new Vector3(Random.Range(-amplitude, amplitude), Random.Range(-amplitude, amplitude), 0);
        transform.position += offset;
    }

    void OnDisable()
    {
        transform.position -= offset;
        offset = Vector3.zero;
    }
}

public class EffectSettings : MonoBehaviour
{
    public GameObject Target;
    public float MoveSpeed = 20f;

    void Update()
    {
        if (Target)
            transform.position = Vector3.MoveTowards(transform.position, Target.transform.position, MoveSpeed * Time.deltaTime);
    }
}
