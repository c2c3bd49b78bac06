// Stand-in for Unity's rendering module (Camera, renderers, Material, Shader, textures, Sprite, Graphics,
// Gizmos): nothing is drawn; values set are kept, and the camera maps points by a simple pinhole model.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum FilterMode
    {
        Point,
        Bilinear,
        Trilinear
    }

    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        /// <summary>
        /// Always the whole screen, unlike Unity, where the camera's viewport rect can make it
        /// smaller.
        /// </summary>
        public int pixelWidth { get { return Screen.width; } }
        public int pixelHeight { get { return Screen.height; } }
        public float aspect { get { return (float)pixelWidth / pixelHeight; } }

        public static Camera main
        {
            get
            {
                foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera"))
                {
                    Camera cam = go.GetComponent<Camera>();
                    if (cam != null && cam.isActiveAndEnabled)
                    {
                        return cam;
                    }
                }
                return null;
            }
        }

        private float HalfHeightAt(float depth)
        {
            return Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * depth;
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float halfHeight = HalfHeightAt(p.z);
            return new Vector3(0.5f + 0.5f * p.x / (halfHeight * aspect), 0.5f + 0.5f * p.y / halfHeight, p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            return new Vector3(v.x * pixelWidth, v.y * pixelHeight, v.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float halfHeight = HalfHeightAt(position.z);
            Vector3 local = new Vector3((position.x - 0.5f) * 2f * halfHeight * aspect, (position.y - 0.5f) * 2f * halfHeight, position.z);
            return transform.position + transform.rotation * local;
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return ViewportToWorldPoint(new Vector3(position.x / pixelWidth, position.y / pixelHeight, position.z));
        }

        public Ray ViewportPointToRay(Vector3 position)
        {
            Vector3 origin = ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
            return new Ray(origin, origin - transform.position);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            return ViewportPointToRay(new Vector3(position.x / pixelWidth, position.y / pixelHeight, 0f));
        }
    }

    public class Renderer : Component
    {
        private Material[] shared = new Material[1];

        public bool enabled { get; set; } = true;

        public Material sharedMaterial
        {
            get { return shared.Length > 0 ? shared[0] : null; }
            set
            {
                if (shared.Length == 0)
                {
                    shared = new Material[1];
                }
                shared[0] = value;
            }
        }

        public Material[] sharedMaterials
        {
            get { return (Material[])shared.Clone(); }
            set { shared = (Material[])value.Clone(); }
        }

        public Material material
        {
            get
            {
                MakeOwnCopies();
                return sharedMaterial;
            }
            set { sharedMaterial = value; }
        }

        public Material[] materials
        {
            get
            {
                MakeOwnCopies();
                return sharedMaterials;
            }
            set { sharedMaterials = value; }
        }

        private void MakeOwnCopies()
        {
            for (int i = 0; i < shared.Length; i++)
            {
                if (shared[i] != null && shared[i].owner != this)
                {
                    shared[i] = new Material(shared[i]) { name = shared[i].name + " (Instance)", owner = this };
                }
            }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
    }

    public class LineRenderer : Renderer
    {
        private Vector3[] positions = new Vector3[2];

        public int positionCount
        {
            get { return positions.Length; }
            set { Array.Resize(ref positions, value); }
        }

        public void SetPosition(int index, Vector3 position)
        {
            positions[index] = position;
        }

        public Vector3 GetPosition(int index)
        {
            return positions[index];
        }
    }

    public class TrailRenderer : Renderer
    {
        public float widthMultiplier { get; set; } = 1f;
    }

    public class Shader : Object
    {
        /// <summary>
        /// Every name gives a new Shader carrying that name, unlike Unity, where a shader that
        /// cannot be found gives null.
        /// </summary>
        public static Shader Find(string name)
        {
            return new Shader { name = name };
        }
    }

    public class Material : Object
    {
        private readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        private readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        private readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
        internal Renderer owner;

        private Material()
        {
        }

        public Material(Shader shader)
        {
            this.shader = shader;
        }

        public Material(Material source)
        {
            name = source.name;
            shader = source.shader;
            colors = new Dictionary<string, Color>(source.colors);
            floats = new Dictionary<string, float>(source.floats);
            offsets = new Dictionary<string, Vector2>(source.offsets);
        }

        public Shader shader { get; set; }

        public Color color
        {
            get { return GetColor("_Color"); }
            set { SetColor("_Color", value); }
        }

        public Vector2 mainTextureOffset
        {
            get { return GetTextureOffset("_MainTex"); }
            set { SetTextureOffset("_MainTex", value); }
        }

        public void SetColor(string name, Color value)
        {
            colors[name] = value;
        }

        public Color GetColor(string name)
        {
            colors.TryGetValue(name, out Color value);
            return value;
        }

        public void SetFloat(string name, float value)
        {
            floats[name] = value;
        }

        public float GetFloat(string name)
        {
            floats.TryGetValue(name, out float value);
            return value;
        }

        public void SetTextureOffset(string name, Vector2 value)
        {
            offsets[name] = value;
        }

        public Vector2 GetTextureOffset(string name)
        {
            offsets.TryGetValue(name, out Vector2 value);
            return value;
        }
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
    }

    public class Texture2D : Texture
    {
        private Texture2D()
        {
        }

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class RenderTexture : Texture
    {
        private RenderTexture()
        {
        }

        /// <summary>
        /// The depth argument is dropped, unlike Unity, which keeps it as the texture's
        /// depth-buffer bits.
        /// </summary>
        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
        }

        /// <summary>
        /// Each call allocates a fresh texture, unlike Unity, which may hand back a pooled one
        /// released earlier.
        /// </summary>
        public static RenderTexture GetTemporary(int width, int height, int depthBuffer)
        {
            return new RenderTexture(width, height, depthBuffer);
        }

        /// <summary>
        /// Empty here; Unity returns the texture to its temporary pool.
        /// </summary>
        public static void ReleaseTemporary(RenderTexture temp)
        {
        }
    }

    public class Sprite : Object
    {
    }

    public static class Graphics
    {
        /// <summary>
        /// Leaves dest unchanged, unlike Unity, which renders source into dest.
        /// </summary>
        public static void Blit(Texture source, RenderTexture dest)
        {
        }
    }

    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;

        public static void DrawRay(Ray r)
        {
        }

        internal static void ResetState()
        {
            color = Color.white;
        }
    }
}
