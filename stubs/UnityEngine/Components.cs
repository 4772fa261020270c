// Stand-ins for Unity's built-in components (Camera, renderers, particles, lights, physics, Animator
// and Animation): they hold the values the game sets and reads; nothing is drawn or simulated.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public float fieldOfView = 60f;
        public bool orthographic;
        float? aspectSet;
        public float aspect { get { return aspectSet ?? (float)Screen.width / Screen.height; } set { aspectSet = value; } }
        public Color backgroundColor = Color.black;
        /// <summary>The first enabled camera on an active object tagged "MainCamera".</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject go in Host.LiveObjects())
                    if (go.tag == "MainCamera" && go.activeInHierarchy) { Camera c = go.GetComponent<Camera>(); if (c != null && c.enabled) return c; }
                return null;
            }
        }
        /// <summary>
        /// These three return the point unchanged, where Unity projects it through the camera, so
        /// screen, viewport and world positions are the same numbers here.
        /// </summary>
        public Vector3 WorldToScreenPoint(Vector3 p) { return p; }
        public Vector3 ScreenToWorldPoint(Vector3 p) { return p; }
        public Vector3 WorldToViewportPoint(Vector3 p) { return p; }
    }

    public class Canvas : Behaviour { public float scaleFactor = 1f; public int sortingOrder; }

    public class Renderer : Component
    {
        public bool enabled = true;
        Material[] mats = { new Material() };
        /// <summary>
        /// Material and sharedMaterial, and their array forms, are one shared slot, whereas Unity's
        /// material and materials getters give each renderer its own copy of the shared one.
        /// </summary>
        public Material material { get { return mats[0]; } set { mats[0] = value; } }
        public Material sharedMaterial { get { return mats[0]; } set { mats[0] = value; } }
        /// <summary>The renderer's own material instances.</summary>
        public Material[] materials { get { return mats; } set { mats = value; } }
        public Material[] sharedMaterials { get { return mats; } set { mats = value; } }
        public int sortingOrder;
        public string sortingLayerName;
    }
    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer
    {
        readonly Dictionary<int, float> blendShapes = new Dictionary<int, float>();
        public void SetBlendShapeWeight(int index, float value) { blendShapes[index] = value; }
        public float GetBlendShapeWeight(int index) { return blendShapes.TryGetValue(index, out float v) ? v : 0f; }
    }
    public class SpriteRenderer : Renderer { public Sprite sprite; public Color color = Color.white; public bool flipX; }
    public class LineRenderer : Renderer { }

    [RequireComponent(typeof(MeshRenderer))] public class TextMesh : Component { public string text; public Color color = Color.white; public Font font; public TextAnchor anchor; public int fontSize; }

    public class Light : Behaviour { public float intensity = 1f; public float range = 10f; public Color color = Color.white; }
    public class Projector : Behaviour { public Material material; public float orthographicSize = 1f; public float fieldOfView = 60f; }

    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }
    public class Rigidbody : Component
    {
        public float maxAngularVelocity = 7f;
        public Vector3 angularVelocity;
        public Vector3 velocity;
        public float mass = 1f;
        public bool isKinematic;
        /// <summary>
        /// ForceMode is ignored and velocity changes at once; the torque skips inertia, local axes
        /// and the maxAngularVelocity cap, unlike Unity's physics step.
        /// </summary>
        public void AddRelativeTorque(Vector3 torque, ForceMode mode) { angularVelocity += torque * Time.fixedDeltaTime; }
        public void AddForce(Vector3 force) { velocity += force * Time.fixedDeltaTime / mass; }
    }
    public class Collider : Component { public bool enabled = true; public bool isTrigger; }
    public class BoxCollider : Collider { }

    public class ParticleSystem : Component
    {
        [System.NonSerialized] float startedAt;
        public float duration = 1f;
        public bool loop;
        public Color startColor = Color.white;
        public float startRotation;
        public bool isPlaying { get { return IsAlive(); } }
        public void Play() { startedAt = Time.time; }
        /// <summary>
        /// Stop has no effect on a looping system, since IsAlive returns true for any loop; Unity
        /// stops it.
        /// </summary>
        public void Stop() { startedAt = -duration - 1; }
        /// <summary>Alive while its duration has not passed since it was made (a clone too) or last played.</summary>
        public bool IsAlive() { return loop || Time.time - startedAt < duration; }
        public bool IsAlive(bool withChildren) { return IsAlive(); }
        public ParticleSystem() { startedAt = Time.time; }
    }

    public struct AnimatorStateInfo
    {
        internal int nameHash;
        internal float length;
        internal float time;
        public float normalizedTime { get { return length > 0 ? time / length : 1f; } }
        public float speed { get { return 1f; } }
        public bool IsName(string name) { return nameHash == Animator.StringToHash(name); }
        public int shortNameHash { get { return nameHash; } }
        public int fullPathHash { get { return nameHash; } }
    }

    public enum AnimatorControllerParameterType { Float = 1, Int = 3, Bool = 4, Trigger = 9 }
    public class AnimatorControllerParameter
    {
        public string name;
        public AnimatorControllerParameterType type;
        public int nameHash { get { return Animator.StringToHash(name); } }
    }

    /// <summary>
    /// The Animator stand-in is a parameter store: its state graphs are assets that are not here, so
    /// whoever plays them (the host or a test) calls Play and the StateMachineBehaviours itself.
    /// </summary>
    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        public float speed = 1f;
        public bool applyRootMotion;
        internal Dictionary<string, object> values = new Dictionary<string, object>();
        internal List<string> order = new List<string>();
        /// <summary>Triggers set and not yet consumed by the one who plays the graph.</summary>
        public List<string> triggers = new List<string>();
        public string currentState = "";
        float stateStart;

        public static int StringToHash(string name) { return name == null ? 0 : name.GetHashCode(); }

        void SetValue(string name, object v) { if (!values.ContainsKey(name)) order.Add(name); values[name] = v; }
        /// <summary>A trigger is a bool to SetBool/GetBool: false resets it, GetBool reads it while it is pending.</summary>
        public void SetBool(string name, bool v) { if (!v) triggers.RemoveAll(t => t == name); SetValue(name, v); }
        /// <summary>
        /// An id only reaches a parameter already set by name, since order holds just those, so an
        /// unknown id is ignored; Unity finds the parameter in the controller.
        /// </summary>
        public void SetBool(int id, bool v) { foreach (string n in order) if (StringToHash(n) == id) { SetValue(n, v); return; } }
        public bool GetBool(int id) { foreach (string n in order) if (StringToHash(n) == id) return GetBool(n); return false; }
        public bool GetBool(string name) { return triggers.Contains(name) || values.TryGetValue(name, out object v) && v is bool b && b; }
        public void SetInteger(string name, int v) { SetValue(name, v); }
        public int GetInteger(string name) { return values.TryGetValue(name, out object v) && v is int i ? i : 0; }
        public void SetFloat(string name, float v) { SetValue(name, v); }
        public void SetFloat(string name, float v, float dampTime, float deltaTime) { SetValue(name, v); }
        public float GetFloat(string name) { return values.TryGetValue(name, out object v) && v is float f ? f : 0f; }
        public void SetTrigger(string name) { triggers.Add(name); }
        public void ResetTrigger(string name) { triggers.Remove(name); }
        public void Play(string stateName) { Play(stateName, -1, 0f); }
        public void Play(string stateName, int layer) { Play(stateName, layer, 0f); }
        /// <summary>
        /// normalizedTime is subtracted as seconds because the reported state length is a fixed 1
        /// second: Play at Time.time 3 with 0.25 gives stateStart 2.75, and at time 4
        /// GetCurrentAnimatorStateInfo reports normalizedTime 1.25.
        /// </summary>
        public void Play(string stateName, int layer, float normalizedTime) { currentState = stateName; stateHash = StringToHash(stateName); stateStart = Time.time - normalizedTime; }
        public void Play(int stateNameHash, int layer, float normalizedTime) { stateHash = stateNameHash; stateStart = Time.time - normalizedTime; }
        int stateHash = StringToHash("");
        public void CrossFade(string stateName, float t) { Play(stateName); }
        public void Rebind() { }
        public int parameterCount { get { return order.Count; } }
        public AnimatorControllerParameter[] parameters
        {
            get
            {
                List<AnimatorControllerParameter> r = new List<AnimatorControllerParameter>();
                foreach (string n in order)
                {
                    object v = values[n];
                    r.Add(new AnimatorControllerParameter { name = n, type = v is bool ? AnimatorControllerParameterType.Bool : v is int ? AnimatorControllerParameterType.Int : AnimatorControllerParameterType.Float });
                }
                return r.ToArray();
            }
        }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer)
        {
            return new AnimatorStateInfo { nameHash = stateHash, length = 1f, time = Time.time - stateStart };
        }
    }

    public class AnimatorOverrideController : RuntimeAnimatorController
    {
        readonly Dictionary<string, AnimationClip> overrides = new Dictionary<string, AnimationClip>();
        public RuntimeAnimatorController runtimeAnimatorController;
        public AnimatorOverrideController() { }
        public AnimatorOverrideController(RuntimeAnimatorController controller) { runtimeAnimatorController = controller; }
        public AnimationClip this[string name]
        {
            get { return overrides.TryGetValue(name, out AnimationClip c) ? c : null; }
            set { overrides[name] = value; }
        }
    }

    public class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new() { return new T(); }
    }

    public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
    public class AnimationState
    {
        public string name;
        public AnimationClip clip;
        public float speed = 1f, time, weight = 1f;
        public WrapMode wrapMode;
        public readonly List<Transform> mixingTransforms = new List<Transform>();
        public void AddMixingTransform(Transform mix) { AddMixingTransform(mix, true); }
        public void AddMixingTransform(Transform mix, bool recursive) { mixingTransforms.Add(mix); }
    }

    /// <summary>The legacy Animation component: named states holding clips; playing only records the name.</summary>
    public class Animation : Behaviour, IEnumerable
    {
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        public AnimationClip clip;
        public string playing;
        public AnimationState this[string name] { get { return states.TryGetValue(name, out AnimationState s) ? s : null; } }
        public void AddClip(AnimationClip c, string name) { states[name] = new AnimationState { name = name, clip = c }; }
        public bool Play() { return clip != null && Play(clip.name); }
        /// <summary>
        /// The name is recorded even when no state has it and stays until Stop, so isPlaying is
        /// true after a failed Play and never ends with the clip, unlike Unity.
        /// </summary>
        public bool Play(string name) { playing = name; return states.ContainsKey(name); }
        public bool isPlaying { get { return playing != null; } }
        public void Stop() { playing = null; }
        public IEnumerator GetEnumerator() { return states.Values.GetEnumerator(); }
    }

    public static class Gizmos
    {
        public static Color color;
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }
}
