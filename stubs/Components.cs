// Stand-in for the Unity engine API (not Unity itself): the built-in components and assets that the
// scripts use. They hold and return what is set; nothing is drawn, played or simulated.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object { }
    public class Cubemap : Texture { }
    public class Shader : Object { }

    public class Material : Object
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public void SetColor(string n, Color c) => colors[n] = c;
        public Color GetColor(string n) => colors.TryGetValue(n, out var c) ? c : new Color(1, 1, 1, 1);
        public void SetFloat(string n, float f) => floats[n] = f;
        public void SetTexture(string n, Texture t) => textures[n] = t;
        public Texture GetTexture(string n) => textures.TryGetValue(n, out var t) ? t : null;
    }

    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
        public Vector3[] normals = new Vector3[0];
        public int[] triangles = new int[0];
        public Vector4[] tangents = new Vector4[0];
        public Vector2[] uv = new Vector2[0];
    }

    public class MeshFilter : Component
    {
        public Mesh mesh;
    }

    public class GUIElement : Behaviour
    {
        /// <summary>The element's rectangle on screen in pixels: its viewport position plus its inset.</summary>
        public virtual Rect GetScreenRect() => new Rect(transform.position.x * Screen.width, transform.position.y * Screen.height, 0, 0);
        public bool HitTest(Vector3 screenPosition)
        {
            var r = GetScreenRect();
            return screenPosition.x >= r.xMin && screenPosition.x <= r.xMax && screenPosition.y >= r.yMin && screenPosition.y <= r.yMax;
        }
    }

    public class GUITexture : GUIElement
    {
        public Texture texture;
        public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
        public Rect pixelInset;
        public override Rect GetScreenRect()
        {
            var p = transform.position;
            return new Rect(p.x * Screen.width + pixelInset.x, p.y * Screen.height + pixelInset.y, pixelInset.width, pixelInset.height);
        }
    }

    /// <summary>
    /// GUIText keeps the base zero-size rectangle, so HitTest here matches only its exact anchor
    /// pixel; in Unity a GUIText's screen rectangle covers its drawn text.
    /// </summary>
    public class GUIText : GUIElement
    {
        public string text = "";
        public int fontSize;
        public Vector2 pixelOffset;
        Material own;
        public Material material { get => own ??= new Material(); set => own = value; }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
        public int cullingMask = -1;
        public float aspect => (float)Screen.width / Screen.height;

        public static Camera main
        {
            get
            {
                // Only the first active object tagged MainCamera is checked, so this gives null if
                // that object's camera is missing or disabled, even when another tagged camera is
                // enabled; Unity returns the first enabled camera with that tag.
                var go = GameObject.FindWithTag("MainCamera");
                if (go is null) return null;
                var c = go.GetComponent<Camera>();
                return c != null && c.enabled ? c : null;
            }
        }

        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            float t = (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            if (Math.Abs(l.z) < 1e-6f) l.z = 1e-6f;
            return new Vector3(0.5f + 0.5f * l.x / (l.z * t * aspect), 0.5f + 0.5f * l.y / (l.z * t), l.z);
        }
    }

    public class Skybox : Behaviour
    {
        public Material material;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial;
    }

    public class LineRenderer : Renderer
    {
        public Vector3[] positions = new Vector3[2];
        public void SetPosition(int i, Vector3 p) => positions[i] = p;
    }

    public class Light : Behaviour
    {
        public float intensity = 1;
    }

    public class LensFlare : Behaviour
    {
        public float brightness = 1;
    }

    public class ParticleEmitter : Component
    {
        public bool enabled = true;
        public bool emit = true;
        public float minEmission, maxEmission;
        public Vector3 localVelocity, worldVelocity, rndVelocity;
    }

    public class ParticleSystem : Component
    {
        public float emissionRate, startSpeed, startSize, startRotation, gravityModifier;
        public bool isPlaying;
        public bool isStopped => !isPlaying;
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class AudioSource : Behaviour
    {
        public float pitch = 1;
        public bool isPlaying;
        /// <summary>
        /// isPlaying stays true once set, as no clip plays to its end; in Unity it turns false when
        /// playback finishes.
        /// </summary>
        public void Play() => isPlaying = true;
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
        public bool freezeRotation;
        /// <summary>No physics runs here, so there is no sleeping body to wake.</summary>
        public void WakeUp() { }
    }

    public struct ContactPoint
    {
        public Vector3 point;
        public Vector3 normal;
    }

    public class Collision
    {
        public Collider collider;
        public ContactPoint[] contacts;
        public Transform transform => collider.transform;
    }

    public class Collider : Component
    {
        /// <summary>
        /// Every collider type except BoxCollider misses every ray here and gives its transform
        /// position as its closest point; in Unity each collider tests its own shape.
        /// </summary>
        public virtual bool Raycast(Ray ray, out RaycastHit hit, float maxDistance) { hit = default; return false; }
        public virtual Vector3 ClosestPoint(Vector3 p) => transform.position;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        Vector3 Half => Vector3.Scale(size, transform.lossyScale) * 0.5f;
        Vector3 ToLocal(Vector3 p) => Quaternion.Inverse(transform.rotation) * (p - transform.TransformPoint(center));

        /// <summary>Hits the box from outside within maxDistance; a ray that starts inside misses.</summary>
        public override bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
        {
            hit = default;
            Vector3 o = ToLocal(ray.origin), d = Quaternion.Inverse(transform.rotation) * ray.direction, h = Half;
            float[] oo = { o.x, o.y, o.z }, dd = { d.x, d.y, d.z }, hh = { Math.Abs(h.x), Math.Abs(h.y), Math.Abs(h.z) };
            if (Math.Abs(o.x) <= hh[0] && Math.Abs(o.y) <= hh[1] && Math.Abs(o.z) <= hh[2]) return false;
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
            int axis = 0;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(dd[i]) < 1e-9f)
                {
                    if (Math.Abs(oo[i]) > hh[i]) return false;
                    continue;
                }
                float t1 = (-hh[i] - oo[i]) / dd[i], t2 = (hh[i] - oo[i]) / dd[i];
                if (t1 > t2) (t1, t2) = (t2, t1);
                if (t1 > tmin) { tmin = t1; axis = i; }
                tmax = Math.Min(tmax, t2);
                if (tmin > tmax) return false;
            }
            if (tmin < 0 || tmin > maxDistance) return false;
            var n = new float[3];
            n[axis] = dd[axis] > 0 ? -1 : 1;
            hit.distance = tmin;
            hit.point = ray.GetPoint(tmin);
            hit.normal = transform.rotation * new Vector3(n[0], n[1], n[2]);
            hit.collider = this;
            return true;
        }

        public override Vector3 ClosestPoint(Vector3 p)
        {
            Vector3 l = ToLocal(p), h = Half;
            l = new Vector3(Mathf.Clamp(l.x, -Math.Abs(h.x), Math.Abs(h.x)), Mathf.Clamp(l.y, -Math.Abs(h.y), Math.Abs(h.y)), Mathf.Clamp(l.z, -Math.Abs(h.z), Math.Abs(h.z)));
            return transform.TransformPoint(center) + transform.rotation * l;
        }
    }
}
