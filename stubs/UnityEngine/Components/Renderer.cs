// Part of the plain stand-in of the Unity engine: renderers and materials (state only, no drawing).
using System;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;

        public Material sharedMaterial { get; set; }

        /// <summary>This renderer's own copy of the shared material, made on first access (as in Unity).</summary>
        public Material material
        {
            get
            {
                if (sharedMaterial == null) return null;
                if (!ReferenceEquals(sharedMaterial.owner, this))
                {
                    Material instance = new Material(sharedMaterial);
                    instance.name = sharedMaterial.name + " (Instance)";
                    instance.owner = this;
                    sharedMaterial = instance;
                }
                return sharedMaterial;
            }
            set => sharedMaterial = value;
        }

        public Material[] sharedMaterials
        {
            get => sharedMaterial == null ? new Material[0] : new[] { sharedMaterial };
            set => sharedMaterial = value != null && value.Length > 0 ? value[0] : null;
        }

        public Material[] materials
        {
            get { Material m = material; return m == null ? new Material[0] : new[] { m }; }
            set => material = value != null && value.Length > 0 ? value[0] : null;
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
    }

    public class Material : Object
    {
        public Material() { }

        public Material(Material source)
        {
            if (source == null) throw new ArgumentNullException(nameof(source));
            color = source.color;
            name = source.name;
        }

        public Color color { get; set; } = Color.white;

        // The renderer that made this material as its own instance.
        internal Renderer owner;
    }

    /// <summary>Cloth simulation: only its enabled flag.</summary>
    public class Cloth : Component
    {
        public bool enabled { get; set; } = true;
    }
}
