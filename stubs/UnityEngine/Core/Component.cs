// Part of the plain stand-in of the Unity engine: Component, Behaviour and MonoBehaviour.
// Unity messages (Awake, Update, ...) are not members here: EngineHost finds them by reflection.
namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject go;
        internal bool awoken, started, onEnabled, tornDown;

        public GameObject gameObject => go;
        public Transform transform => go?.transformField;

        public T GetComponent<T>() => (object)go != null ? go.GetComponent<T>() : default;
        public T[] GetComponents<T>() => (object)go != null ? go.GetComponents<T>() : new T[0];
        public T GetComponentInChildren<T>(bool includeInactive = false) => (object)go != null ? go.GetComponentInChildren<T>(includeInactive) : default;
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => (object)go != null ? go.GetComponentsInChildren<T>(includeInactive) : new T[0];
    }

    public class Behaviour : Component
    {
        internal bool enabledField = true;

        /// <summary>Changing it on an active object sends OnEnable / OnDisable.</summary>
        public bool enabled
        {
            get => enabledField;
            set
            {
                if (enabledField == value) return;
                enabledField = value;
                Lifecycle.Refresh(this);
            }
        }
    }

    public class MonoBehaviour : Behaviour { }
}
