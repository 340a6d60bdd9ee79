/*
 * Launches the object's child Rigidbody with one impulse along a given direction, plus an upward
 * part of half the force. With IsDummyForce set, Start resets the material to OriginalTexture,
 * fires at force 40 along RefObject's forward, then switches the texture to T.
 */
using UnityEngine;
using CarDerby2017;

public class AddForce : MonoBehaviour
{
    public Rigidbody mRigidbody;
    public GameObject RefObject;

    [SerializeField]
    GameObject SourceObject;
    [SerializeField]
    bool IsFallDownOnly;

    [Header("Spaceship Variables")]
    public bool IsDummyForce;
    public bool ChangeTexture;

    public Material M;
    public Texture2D T;
    public Texture2D OriginalTexture;
    void Start()
    {
        if (IsDummyForce)
        {
            M.mainTexture = OriginalTexture;
            AddDummyForce();
        }
    }

    public void AddDummyForce()
    {
        Initialize(RefObject.transform.forward, 40, false, null);
        M.mainTexture = T;
    }

    public void Initialize(Vector3 dir, int force, bool FallDownOnly = false, GameObject Source = null)
    {
        mRigidbody = GetComponentInChildren<Rigidbody>();
        SourceObject = Source;
        IsFallDownOnly = FallDownOnly;
        // force / 2 is integer division before it scales Vector3.up: force 40 gives an upward part
        // of 20, and force 5 gives 2 rather than 2.5.
        mRigidbody.AddForce(dir * force + Vector3.up * (force / 2), ForceMode.Impulse);
    }
}
