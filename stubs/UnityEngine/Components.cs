// Stand-in for the Unity engine (not Unity's code): the built-in components. Rigidbody integrates
// in the fixed step; colliders only carry the tag, since contacts come from the host; Animator,
// Animation and AudioSource keep their state; sounds are reported on standard output.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Components that keep state and report sounds instead of simulating Unity's physics and
    /// playback, and ForceMode here lacks Unity's Acceleration mode.
    /// </summary>
    public enum ForceMode { Force, Impulse, VelocityChange }

    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;
        public bool useGravity = true;
        public float mass = 1.0f;
        // The host's ground: the body stops falling at this height, as on the scene's sand.
        public float groundHeight = float.NegativeInfinity;
        Vector3 force;

        public void AddForce(Vector3 f, ForceMode mode = ForceMode.Force)
        {
            if (mode == ForceMode.Force)
                force += f;
            else
                velocity += mode == ForceMode.Impulse ? f / mass : f;
        }

        public void AddForce(float x, float y, float z, ForceMode mode = ForceMode.Force)
        {
            AddForce(new Vector3(x, y, z), mode);
        }

        /// <summary>
        /// Adds the torque straight to angularVelocity and ignores the mass and inertia that Unity
        /// divides by. Nothing here turns the transform with it.
        /// </summary>
        public void AddTorque(Vector3 torque)
        {
            angularVelocity += torque * Time.fixedDeltaTime;
        }

        internal void Step(float dt)
        {
            if (useGravity)
                velocity += new Vector3(0, -9.81f, 0) * dt;
            velocity += force / mass * dt;
            force = Vector3.zero;
            Vector3 p = transform.position + velocity * dt;
            if (p.y < groundHeight)
            {
                p.y = groundHeight;
                if (velocity.y < 0)
                    velocity.y = 0;
            }
            transform.position = p;
        }
    }

    public class Collider : Behaviour
    {
    }

    public class BoxCollider : Collider
    {
    }

    public class Animator : Behaviour
    {
        public readonly List<string> triggers = new List<string>();
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetTrigger(string name)
        {
            triggers.Add(name);
        }

        public void SetBool(string name, bool value)
        {
            bools[name] = value;
        }

        public bool GetBool(string name)
        {
            bool value;
            return bools.TryGetValue(name, out value) && value;
        }
    }

    public enum WrapMode { Default, Once, Loop }

    public class AnimationState
    {
        public float time;
    }

    public class Animation : Behaviour
    {
        public WrapMode wrapMode;
        string playing;
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

        public AnimationState this[string name]
        {
            get
            {
                AnimationState state;
                if (!states.TryGetValue(name, out state))
                    states[name] = state = new AnimationState();
                return state;
            }
        }

        public void CrossFade(string animation)
        {
            playing = animation;
        }

        /// <summary>
        /// Stays true after CrossFade until another name is faded to, even for a Once clip that
        /// Unity would report as finished.
        /// </summary>
        public bool IsPlaying(string animation)
        {
            return playing == animation;
        }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1.0f;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            Engine.Report("[sound] " + clip?.name);
        }

        public void Stop()
        {
            isPlaying = false;
            Engine.Report("[sound] stop " + clip?.name);
        }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
        {
            Engine.Report("[sound] " + clip?.name);
        }
    }

    public class Material : Object
    {
        public Color color = new Color(1, 1, 1);
    }

    // An orthographic camera looking along +z.
    public class Camera : Behaviour
    {
        public float orthographicSize = 5.0f;

        public static Camera main
        {
            get { return Engine.objects.Find(g => g.tag == "MainCamera" && g.activeInHierarchy)?.GetComponent<Camera>(); }
        }

        // A screen point in pixels to the world, position.z units in front of the camera.
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float unit = 2 * orthographicSize / Screen.height;
            Vector3 c = transform.position;
            return new Vector3(c.x + (position.x - Screen.width / 2f) * unit, c.y + (position.y - Screen.height / 2f) * unit, c.z + position.z);
        }
    }
}
