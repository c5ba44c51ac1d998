// Stand-in for the Unity engine: renderers, materials, meshes, cameras and sprites as plain state (nothing is drawn).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        public Color color = Color.white;

        public Material() { }
        /// <summary>
        /// Only the name and colour are copied, the only state this stub holds; Unity's copy also
        /// takes the shader and all its properties.
        /// </summary>
        public Material(Material source) { name = source.name; color = source.color; }
    }

    public class Mesh : Object { }

    public class Sprite : Object { }

    public class Camera : Behaviour { }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial;
        bool ownsMaterial;

        public Material material
        {
            get
            {
                if (!ownsMaterial)
                {
                    sharedMaterial = sharedMaterial != null ? new Material(sharedMaterial) { name = sharedMaterial.name + " (Instance)" } : new Material();
                    ownsMaterial = true;
                }
                return sharedMaterial;
            }
            set { sharedMaterial = value; ownsMaterial = false; }
        }

        internal override void OnCloned() { ownsMaterial = false; }
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh;
        Dictionary<int, float> blendShapeWeights = new Dictionary<int, float>();

        public float GetBlendShapeWeight(int index) => blendShapeWeights.TryGetValue(index, out float w) ? w : 0f;
        public void SetBlendShapeWeight(int index, float value) { blendShapeWeights[index] = value; }

        internal override void OnCloned()
        {
            base.OnCloned();
            blendShapeWeights = new Dictionary<int, float>(blendShapeWeights);
        }
    }
}
