// Part of the plain stand-in of the Unity engine: the Animator and its asset types.
// The Animator keeps its parameters and the name of the state last played; it animates nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        private readonly Dictionary<int, bool> bools = new Dictionary<int, bool>();
        private readonly Dictionary<int, int> integers = new Dictionary<int, int>();
        private readonly Dictionary<int, float> floats = new Dictionary<int, float>();
        private readonly Dictionary<int, bool> triggers = new Dictionary<int, bool>();

        private float stateStartTime;
        private float stateStartNormalizedTime;

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public bool applyRootMotion { get; set; }
        public float speed { get; set; } = 1f;

        /// <summary>Root motion of the last frame. Settable here so a test or scene can feed it.</summary>
        public Vector3 deltaPosition { get; set; }
        public Quaternion deltaRotation { get; set; } = Quaternion.identity;

        /// <summary>Stand-in: the length in seconds reported for the current state.</summary>
        public float currentStateLength = 1f;

        /// <summary>Name of the state last passed to Play/CrossFade (null before any).</summary>
        public string currentStateName { get; private set; }
        public int currentStateHash { get; private set; }

        /// <summary>A stable, deterministic hash of a name (32-bit FNV-1a).</summary>
        public static int StringToHash(string name)
        {
            unchecked
            {
                uint hash = 2166136261;
                if (name != null)
                {
                    foreach (char c in name)
                    {
                        hash ^= c;
                        hash *= 16777619;
                    }
                }
                return (int)hash;
            }
        }

        public void SetBool(string name, bool value) => SetBool(StringToHash(name), value);
        public void SetBool(int id, bool value) { bools[id] = value; }
        public bool GetBool(string name) => GetBool(StringToHash(name));
        public bool GetBool(int id) => bools.TryGetValue(id, out bool v) ? v : (triggers.TryGetValue(id, out bool t) && t);

        public void SetInteger(string name, int value) => SetInteger(StringToHash(name), value);
        public void SetInteger(int id, int value) { integers[id] = value; }
        public int GetInteger(string name) => GetInteger(StringToHash(name));
        public int GetInteger(int id) => integers.TryGetValue(id, out int v) ? v : 0;

        public void SetFloat(string name, float value) => SetFloat(StringToHash(name), value);
        public void SetFloat(int id, float value) { floats[id] = value; }
        public float GetFloat(string name) => GetFloat(StringToHash(name));
        public float GetFloat(int id) => floats.TryGetValue(id, out float v) ? v : 0f;

        /// <summary>Sets a trigger; it stays set until ResetTrigger (nothing consumes it here).</summary>
        public void SetTrigger(string name) => SetTrigger(StringToHash(name));
        public void SetTrigger(int id) { triggers[id] = true; }
        public void ResetTrigger(string name) => ResetTrigger(StringToHash(name));
        public void ResetTrigger(int id) { triggers[id] = false; }

        /// <summary>Stand-in query: whether the trigger is currently set.</summary>
        public bool GetTrigger(string name) => GetTrigger(StringToHash(name));
        public bool GetTrigger(int id) => triggers.TryGetValue(id, out bool v) && v;

        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            currentStateName = stateName;
            StartState(StringToHash(stateName), normalizedTime);
        }

        public void Play(int stateNameHash, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            if (stateNameHash != currentStateHash) currentStateName = null;
            StartState(stateNameHash, normalizedTime);
        }

        public void CrossFade(string stateName, float normalizedTransitionDuration, int layer = -1, float normalizedTimeOffset = float.NegativeInfinity)
            => Play(stateName, layer, normalizedTimeOffset);

        private void StartState(int hash, float normalizedTime)
        {
            currentStateHash = hash;
            stateStartTime = Time.time;
            stateStartNormalizedTime = float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime;
        }

        public bool IsInTransition(int layerIndex) => false;

        /// <summary>The state last played; normalizedTime advances with Time.time at the animator's speed.</summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            float length = currentStateLength;
            float normalized = stateStartNormalizedTime;
            if (length > 0f) normalized += (Time.time - stateStartTime) * speed / length;
            return new AnimatorStateInfo(currentStateHash, length, normalized, speed);
        }

        public void Rebind()
        {
            bools.Clear();
            integers.Clear();
            floats.Clear();
            triggers.Clear();
            currentStateName = null;
            currentStateHash = 0;
        }
    }

    public struct AnimatorStateInfo
    {
        private readonly int m_Hash;

        internal AnimatorStateInfo(int hash, float length, float normalizedTime, float speed)
        {
            m_Hash = hash;
            this.length = length;
            this.normalizedTime = normalizedTime;
            this.speed = speed;
        }

        public float length { get; }
        public float normalizedTime { get; }
        public float speed { get; }
        public int shortNameHash => m_Hash;
        public int fullPathHash => m_Hash;
        public bool loop => false;

        /// <summary>True for the state's name, also written as "Base Layer.name".</summary>
        public bool IsName(string name)
        {
            if (name == null) return false;
            if (Animator.StringToHash(name) == m_Hash) return true;
            int dot = name.LastIndexOf('.');
            return dot >= 0 && Animator.StringToHash(name.Substring(dot + 1)) == m_Hash;
        }
    }

    public class RuntimeAnimatorController : Object
    {
        private AnimationClip[] clips = new AnimationClip[0];

        /// <summary>The clips the controller uses. Settable in the stand-in so a scene can describe a controller.</summary>
        public virtual AnimationClip[] animationClips
        {
            get => clips;
            set => clips = value ?? new AnimationClip[0];
        }
    }

    public class AnimatorOverrideController : RuntimeAnimatorController
    {
        private readonly Dictionary<string, AnimationClip> overrides = new Dictionary<string, AnimationClip>();

        public AnimatorOverrideController() { }

        public AnimatorOverrideController(RuntimeAnimatorController controller) { runtimeAnimatorController = controller; }

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }

        public int overridesCount => overrides.Count;

        /// <summary>The clip that replaces the controller's clip of that name (the original clip when not overridden).</summary>
        public AnimationClip this[string name]
        {
            get
            {
                if (name != null && overrides.TryGetValue(name, out AnimationClip clip)) return clip;
                return FindOriginal(name);
            }
            set
            {
                if (name == null) throw new ArgumentNullException(nameof(name));
                if (value == null) overrides.Remove(name);
                else overrides[name] = value;
            }
        }

        public AnimationClip this[AnimationClip clip]
        {
            get => this[clip == null ? null : clip.name];
            set => this[clip.name] = value;
        }

        /// <summary>The base controller's clips, with overrides applied.</summary>
        public override AnimationClip[] animationClips
        {
            get
            {
                if (runtimeAnimatorController == null) return new AnimationClip[0];
                AnimationClip[] original = runtimeAnimatorController.animationClips;
                AnimationClip[] result = new AnimationClip[original.Length];
                for (int i = 0; i < original.Length; i++)
                {
                    AnimationClip o = original[i];
                    result[i] = o != null && overrides.TryGetValue(o.name, out AnimationClip c) ? c : o;
                }
                return result;
            }
            set { }
        }

        private AnimationClip FindOriginal(string name)
        {
            if (runtimeAnimatorController == null || name == null) return null;
            foreach (AnimationClip clip in runtimeAnimatorController.animationClips)
                if (clip != null && clip.name == name) return clip;
            return null;
        }
    }

    public class AnimationClip : Object
    {
        /// <summary>Length in seconds. Settable in the stand-in; 1 s unless set.</summary>
        public float length { get; set; } = 1f;
        public float frameRate { get; set; } = 60f;
        public bool isLooping { get; set; }
    }
}
