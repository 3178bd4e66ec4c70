// Stand-in for UnityEngine's cameras, renderers, lights, animators and art assets: nothing is
// drawn; they keep the values the game sets, and a renderer knows whether a camera sees it.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Texture : Object { public int width = 64, height = 64; }
    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }
    public sealed class Sprite : Object
    {
        public Texture2D texture;
        public Rect rect;
        /// <summary>
        /// The pivot argument is ignored in this stub; Unity stores it on the sprite.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, rect = rect, name = texture?.name };
    }
    public sealed class Shader : Object { }
    public class Material : Object
    {
        public Vector2 mainTextureOffset;
        /// <summary>
        /// The shader argument is dropped here, unlike Unity, where the new material uses that
        /// shader.
        /// </summary>
        public Material(Shader shader) { }
    }
    public sealed class Mesh : Object { }
    public sealed class AnimationClip : Object { public float length = 1f; }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial;
        /// <summary>
        /// Here material gives the shared material itself, while Unity's getter makes and returns a
        /// copy for this renderer.
        /// </summary>
        public Material material { get => sharedMaterial; set => sharedMaterial = value; }
        /// <summary>Enabled, active and inside the view of an enabled camera.</summary>
        public bool isVisible => enabled && !destroyed && gameObject.activeInHierarchy && Camera.allCameras.Any(c => c.Sees(transform.position));
    }
    public sealed class MeshRenderer : Renderer { }
    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }
    public sealed class MeshFilter : Component { public Mesh mesh, sharedMesh; }

    public sealed class Camera : Behaviour
    {
        public float fieldOfView = 60f, farClipPlane = 1000f;
        public Rect rect = new Rect(0, 0, 1, 1);

        internal static IEnumerable<Camera> allCameras => Object.FindObjectsOfType<Camera>();
        public static Camera main => allCameras.FirstOrDefault(c => c.CompareTag("MainCamera"));

        /// <summary>A ray from the camera through a screen point (the centre looks straight ahead).</summary>
        public Ray ScreenPointToRay(Vector3 pos)
        {
            float tan = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad), aspect = (float)Screen.width / Screen.height;
            float x = (pos.x / Screen.width * 2f - 1f) * tan * aspect, y = (pos.y / Screen.height * 2f - 1f) * tan;
            return new Ray(transform.position, transform.rotation * new Vector3(x, y, 1f));
        }

        public Vector3 ScreenToWorldPoint(Vector3 pos)
        {
            Ray ray = ScreenPointToRay(pos);
            return ray.origin + ray.direction * (pos.z / Vector3.Dot(ray.direction, transform.forward));
        }

        /// <summary>Whether a world point lies in the camera's view (Renderer.isVisible; the host's look).</summary>
        public bool Sees(Vector3 world)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (world - transform.position);
            if (local.z <= 0 || local.magnitude > farClipPlane) return false;
            float tan = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad), aspect = rect.width * Screen.width / Math.Max(1f, rect.height * Screen.height);
            return Math.Abs(local.y) <= local.z * tan && Math.Abs(local.x) <= local.z * tan * aspect;
        }
    }

    public sealed class Light : Behaviour
    {
        public float intensity = 1f, range = 10f;
        public Color color = Color.white;
    }

    public sealed class Animator : Behaviour
    {
        private readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        /// <summary>The state last asked for with Play.</summary>
        public string state { get; private set; }
        public void Play(string stateName) => state = stateName;
        public void Play(string stateName, int layer) => state = stateName;
        /// <summary>
        /// Layer and normalized time are ignored in this stub; Unity starts the state on that layer
        /// at that time.
        /// </summary>
        public void Play(string stateName, int layer, float normalizedTime) => state = stateName;
        public void SetTrigger(string name) => parameters[name] = true;
        public void SetBool(string name, bool value) => parameters[name] = value;
    }
}
