// Part of the plain stand-in of the Unity engine: the Animator and its asset types.
// The Animator keeps its parameters; it animates nothing.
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

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public bool applyRootMotion { get; set; }

        /// <summary>Root motion of the last frame. Settable here so a test or scene can feed it.</summary>
        public Vector3 deltaPosition { get; set; }

        /// <summary>Stand-in: the length in seconds reported for the current state.</summary>
        public float currentStateLength = 1f;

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
        public bool GetBool(int id) => bools.TryGetValue(id, out bool v) ? v : (triggers.TryGetValue(id, out bool t) && t);

        public void SetInteger(int id, int value) { integers[id] = value; }
        public int GetInteger(int id) => integers.TryGetValue(id, out int v) ? v : 0;

        public void SetFloat(int id, float value) { floats[id] = value; }

        public void SetTrigger(int id) { triggers[id] = true; }

        /// <summary>Stand-in query: whether the trigger is currently set.</summary>
        public bool GetTrigger(string name) => GetTrigger(StringToHash(name));
        public bool GetTrigger(int id) => triggers.TryGetValue(id, out bool v) && v;

        /// <summary>The current state, of the stand-in's currentStateLength.</summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo(currentStateLength);
        }
    }

    public struct AnimatorStateInfo
    {
        internal AnimatorStateInfo(float length)
        {
            this.length = length;
        }

        public float length { get; }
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
    }
}
