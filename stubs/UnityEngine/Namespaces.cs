// Plain stand-in of the Unity engine: the types of UnityEngine.UI, UnityEngine.AI, UnityEngine.EventSystems
// and UnityEngine.SceneManagement that the scripts use. UI elements hold their state; NavMeshAgent has no
// mesh and walks straight to its destination.
namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        float fill = 1f;

        /// <summary>Kept between 0 and 1.</summary>
        public float fillAmount
        {
            get { return fill; }
            set { fill = Mathf.Clamp01(value); }
        }
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public struct SpriteState
    {
        public Sprite highlightedSprite;
        public Sprite pressedSprite;
    }

    public class Button : Behaviour
    {
        public SpriteState spriteState;
    }

    public class GraphicRaycaster : Behaviour { }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour { }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>Imported by the scripts, which load scenes through Application.</summary>
    public static class SceneManager { }
}

namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public float stoppingDistance;
        public bool updateRotation = true;
        public bool updatePosition = true;
        public bool isStopped;
        Vector3 target;
        bool hasTarget;

        public Vector3 destination
        {
            get { return hasTarget ? target : transform.position; }
            set { SetDestination(value); }
        }

        public bool SetDestination(Vector3 point)
        {
            target = point;
            hasTarget = true;
            return true;
        }

        public float remainingDistance => hasTarget ? Vector3.Distance(Flat(transform.position), Flat(target)) : 0f;

        /// <summary>Points at the destination at speed, zero once there or stopped.</summary>
        public Vector3 desiredVelocity
        {
            get
            {
                if (!enabled || isStopped || !hasTarget)
                    return Vector3.zero;
                Vector3 d = Flat(target) - Flat(transform.position);
                return d.magnitude <= Mathf.Max(stoppingDistance, 0.05f) ? Vector3.zero : d.normalized * speed;
            }
        }

        static Vector3 Flat(Vector3 v) => new Vector3(v.x, 0, v.z);

        internal override void Tick(float dt)
        {
            if (!updatePosition)
                return;
            Vector3 v = desiredVelocity;
            Vector3 step = v * dt;
            float left = remainingDistance;
            if (step.magnitude > left)
                step = step.normalized * left;
            transform.position += step;
            if (updateRotation && v.sqrMagnitude > 0)
                transform.rotation = Quaternion.LookRotation(v);
        }
    }
}
