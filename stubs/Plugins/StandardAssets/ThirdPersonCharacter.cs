// Stand-in of the Standard Assets third-person character: Move sets the Rigidbody's horizontal velocity
// along the move and turns the body toward it; IsGrounded comes from a short downward ray. In the air the
// character pulls itself down, with the body's gravity or without it; with the body's gravity off, a surface
// right in front of it holds it where it is (a climber on a wall, whose hold is the clips' part).
using UnityEngine;

public class ThirdPersonCharacter : MonoBehaviour
{
    public float moveSpeed = 4f;
    public float jumpPower = 6f;
    public float groundCheckDistance = 0.3f;
    public float holdDistance = 0.5f;
    Rigidbody body;

    public bool IsGrounded
    {
        get { return Physics.Raycast(transform.position + Vector3.up * 0.1f, Vector3.down, groundCheckDistance); }
    }

    /// <summary>With the body's gravity off, a surface right in front of the character holds it.</summary>
    bool HeldByWall
    {
        get { return !body.useGravity && Physics.Raycast(transform.position + Vector3.up * 0.5f, transform.forward, holdDistance); }
    }

    public void Start()
    {
        body = GetComponent<Rigidbody>();
    }

    public void Move(Vector3 move, bool crouch, bool jump)
    {
        if (!body)
            Start();
        if (move.magnitude > 1f)
            move.Normalize();
        Vector3 horizontal = new Vector3(move.x, 0, move.z) * (crouch ? moveSpeed * 0.5f : moveSpeed);
        if (body && !body.isKinematic)
        {
            bool grounded = IsGrounded;
            float up = jump && grounded ? jumpPower : body.velocity.y;
            if (!grounded && !HeldByWall)
                up += Physics.gravity.y * Time.deltaTime;
            body.velocity = new Vector3(horizontal.x, up, horizontal.z);
        }
        else if (!body)
        {
            transform.position += horizontal * Time.deltaTime;
        }
        if (horizontal.sqrMagnitude > 1e-4f)
            transform.rotation = Quaternion.LookRotation(horizontal);
    }
}

public class ThirdPersonUserControl : MonoBehaviour { }
