// Part of the plain stand-in for the Unity engine: engine components with nothing to simulate here
// (Animator, Animation, audio, camera, physics, renderers, particles). They keep the values set on
// them and report rest; an animation ends at once.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum AnimatorCullingMode { AlwaysAnimate, CullUpdateTransforms, CullCompletely }

    public class AnimatorControllerParameter
    {
        public string name { get; internal set; }
    }

    // An animation ends at once: its normalized time is already past its end (1).
    public struct AnimatorStateInfo
    {
        internal Animator m_Animator;
        public float normalizedTime { get { return 2f; } }
        public bool IsName(string name) { return m_Animator != null && m_Animator.Reached(name); }
    }

    // Parameters are kept by name hash. There is no state graph here, and an animation ends at once:
    // after each change (Play, a trigger, a parameter taking a new value) the animator reaches a state
    // in the frame it is first asked about and has left it by the next frame.
    public class Animator : Behaviour
    {
        [NonSerialized] readonly Dictionary<int, object> m_Values = new Dictionary<int, object>();
        [NonSerialized] readonly Dictionary<int, string> m_Names = new Dictionary<int, string>();
        [NonSerialized] readonly Dictionary<string, int> m_Reached = new Dictionary<string, int>();
        static readonly Dictionary<int, string> s_HashNames = new Dictionary<int, string>();
        public List<AnimationEvent> events = new List<AnimationEvent>();
        // Where a played state rests once it ends ({ "state": "BattleIn", "next": "Idle_M" }): that state
        // holds until the next change.
        public List<AnimatorStateLink> links = new List<AnimatorStateLink>();
        [NonSerialized] string m_Resting;
        // The objects a state's clip turns on and off ({ "state": "In_Page", "on": [ "#Page" ], "off": [ ... ] }),
        // set as the state is played.
        public List<AnimatorStateActives> actives = new List<AnimatorStateActives>();

        void Played(string state)
        {
            m_Resting = links.Find(l => l.state == state)?.next;
            foreach (AnimatorStateActives a in actives.FindAll(a => a.state == state))
            {
                foreach (GameObject go in a.off) if (!Object.IsNull(go)) go.SetActive(false);
                foreach (GameObject go in a.on) if (!Object.IsNull(go)) go.SetActive(true);
            }
            AnimationEvents.Played(this, events, state);
        }

        internal bool Reached(string state)
        {
            if (m_Resting != null) return state == m_Resting;
            if (!m_Reached.TryGetValue(state, out int frame)) m_Reached[state] = frame = Host.s_Frame;
            return frame == Host.s_Frame;
        }

        public static int StringToHash(string name)
        {
            int hash = 0;
            foreach (char ch in name) hash = unchecked(hash * 31 + ch);
            s_HashNames[hash] = name;
            return hash;
        }

        void Set(int id, object value)
        {
            bool changed = !m_Values.TryGetValue(id, out object old) || !Equals(old, value);
            if (changed) m_Reached.Clear();
            m_Values[id] = value;
            if (s_HashNames.TryGetValue(id, out string name)) m_Names[id] = name;
            if (changed && value is bool on && on) Played(name);
        }

        public void SetBool(string name, bool value) { Set(StringToHash(name), value); }
        public void SetBool(int id, bool value) { Set(id, value); }
        public bool GetBool(string name) { return m_Values.TryGetValue(StringToHash(name), out object v) && v is bool b && b; }
        public void SetFloat(string name, float value) { Set(StringToHash(name), value); }
        public void SetInteger(string name, int value) { Set(StringToHash(name), value); }
        public void SetTrigger(string name) { SetTrigger(StringToHash(name)); }
        public void SetTrigger(int id) { m_Reached.Clear(); m_Values.Remove(id); Set(id, true); }
        public void ResetTrigger(string name) { Set(StringToHash(name), false); }
        public void Play(string stateName) { m_Reached.Clear(); Played(stateName); }
        public void Play(string stateName, int layer) { Play(stateName); }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo { m_Animator = this }; }
        /// <summary>
        /// Always false in this stub; Unity returns true while a transition on that layer is under
        /// way.
        /// </summary>
        public bool IsInTransition(int layerIndex) { return false; }
        public AnimatorCullingMode cullingMode { get; set; }
        public bool isInitialized { get { return isActiveAndEnabled; } }
        public AnimatorControllerParameter[] parameters
        {
            get
            {
                var list = new List<AnimatorControllerParameter>();
                foreach (string n in m_Names.Values) list.Add(new AnimatorControllerParameter { name = n });
                return list.ToArray();
            }
        }
    }

    [Serializable]
    public sealed class AnimatorStateActives
    {
        public string state;
        public List<GameObject> on = new List<GameObject>();
        public List<GameObject> off = new List<GameObject>();
    }

    [Serializable]
    public sealed class AnimatorStateLink
    {
        public string state;
        public string next;
    }

    public class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public enum QueueMode { CompleteOthers, PlayNow = 2 }

    public sealed class AnimationState
    {
        public float speed { get; set; } = 1f;
        public float time { get; set; }
    }

    public sealed class Animation : Behaviour
    {
        [NonSerialized] readonly Dictionary<string, AnimationState> m_States = new Dictionary<string, AnimationState>();
        public AnimationClip clip { get; set; }
        public List<AnimationEvent> events = new List<AnimationEvent>();
        // The pose a clip leaves an object in ({ "state": "UpDown", "target": "#Case", "localEulerAngles":
        // { "z": 180 } }; no target: this object), set as the clip is played, since it ends at once.
        public List<AnimationPose> poses = new List<AnimationPose>();
        public bool isPlaying { get { return false; } }
        public bool Play() { return clip == null || Play(clip.name); }
        public bool Play(string animation) { Played(animation); return true; }
        public AnimationState PlayQueued(string animation, QueueMode queue) { Played(animation); return this[animation]; }
        void Played(string animation)
        {
            foreach (AnimationPose p in poses.FindAll(p => p.state == animation))
                (Object.IsNull(p.target) ? transform : p.target).localEulerAngles = p.localEulerAngles;
            AnimationEvents.Played(this, events, animation);
        }
        public AnimationState this[string name]
        {
            get { if (!m_States.TryGetValue(name, out AnimationState s)) m_States[name] = s = new AnimationState(); return s; }
        }
    }

    [Serializable]
    public sealed class AnimationPose
    {
        public string state;
        public Transform target;
        public Vector3 localEulerAngles;
    }

    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool mute { get; set; }
        public bool loop { get; set; }
        public float pitch { get; set; } = 1f;
        /// <summary>
        /// This stub plays no sound: isPlaying stays false and Play and Stop do nothing, where
        /// Unity starts, reports and stops playback.
        /// </summary>
        public bool isPlaying { get { return false; } }
        public void Play() { }
        public void Stop() { }
    }

    public sealed class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
    }

    public struct Ray
    {
        /// <summary>
        /// Keeps neither argument here, unlike Unity's Ray, which stores the origin and the
        /// normalized direction.
        /// </summary>
        internal Ray(Vector3 origin, Vector3 direction) { }
    }

    public struct Plane
    {
    }

    public sealed class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;
        public Matrix4x4 worldToCameraMatrix { get { return new Matrix4x4(); } }
        /// <summary>
        /// Both conversions hand back the position unchanged here; Unity maps it through the
        /// camera's projection and transform.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }
        public Vector3 WorldToScreenPoint(Vector3 position) { return position; }
        public Ray ScreenPointToRay(Vector3 position) { return new Ray(position, Vector3.forward); }
    }

    public sealed class CanvasGroup : Behaviour
    {
        public bool blocksRaycasts { get; set; } = true;
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        /// <summary>
        /// A zero-size box at the object's position here; Unity gives the world-space box around
        /// the collider's shape.
        /// </summary>
        public Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
    }

    public sealed class BoxCollider : Collider { }
    public sealed class SphereCollider : Collider { public float radius { get; set; } = 0.5f; }
    public sealed class MeshCollider : Collider { }

    public class Collision
    {
        /// <summary>
        /// Always null in this stub; Unity gives the object that was hit.
        /// </summary>
        public GameObject gameObject { get { return null; } }
    }

    public struct RaycastHit
    {
        internal Collider m_Collider;
        public Collider collider { get { return m_Collider; } }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get { return null; } }
    }

    public class Collider2D : Behaviour
    {
    }

    public sealed class Physics
    {
        // A ray hits only the collider a click points at, in the frame of the click.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit { m_Collider = Input.s_Pointed != null && Input.s_Pointed.gameObject.activeInHierarchy ? Input.s_Pointed : null };
            return hitInfo.m_Collider != null;
        }
    }

    public class Physics2D
    {
        /// <summary>
        /// Casts nothing and returns an empty hit whose collider is null, where Unity tests 2D
        /// colliders along the ray.
        /// </summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) { return new RaycastHit2D(); }
    }

    public enum RigidbodyConstraints { None = 0, FreezePosition = 14, FreezeAll = 126 }

    public sealed class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public float mass { get; set; } = 1f;
        public bool useGravity { get; set; } = true;
        public RigidbodyConstraints constraints { get; set; }
        /// <summary>
        /// Applies no force here; Unity pushes the body away from the explosion point.
        /// </summary>
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius) { }
    }

    public class Renderer : Component
    {
        public Material material { get; set; }
        public bool receiveShadows { get; set; } = true;
        public Rendering.ShadowCastingMode shadowCastingMode { get; set; } = Rendering.ShadowCastingMode.On;
        public bool useLightProbes { get; set; } = true;
    }

    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }
    public sealed class SpriteRenderer : Renderer { public Sprite sprite { get; set; } }

    public sealed class MeshFilter : Component
    {
        public Mesh mesh { get; set; }
    }

    public sealed class Light : Behaviour
    {
    }

    public sealed class ParticleSystem : Component
    {
        /// <summary>
        /// Play and Stop do nothing in this stub, unlike Unity, which starts and stops emission.
        /// </summary>
        public void Play() { }
        public void Stop() { }
    }

    public sealed class RectTransformUtility
    {
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            // Subtracts the rectangle's position, ignores the camera and always returns true;
            // Unity projects the point through the camera onto the rectangle's plane.
            localPoint = screenPoint - (Vector2)rect.position;
            return true;
        }
    }
}

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode { Off, On, TwoSided, ShadowsOnly }
}
