// Stand-in for Unity's engine API: rendering parts that only hold values (Renderer, Material, Camera,
// ParticleSystem, textures), QualitySettings, SystemInfo, iPhoneSettings and the inspector attributes.
using System;

namespace UnityEngine
{
    public class Texture : Object
    {
        public int width { get; set; }
        public int height { get; set; }
    }
    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }
    public class Material : Object { }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public Material material { get; set; }
    }
    public class MeshRenderer : Renderer { }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        /// <summary>
        /// This only sets the flag, which nothing clears, and no particles exist, whereas Unity's
        /// isPlaying turns false once the system stops.
        /// </summary>
        public void Play() => isPlaying = true;
    }

    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;
        public float orthographicSize { get; set; } = 5f;
        public bool orthographic { get; set; }
        /// <summary>
        /// Read-only here and always the screen's width over its height, whereas Unity's
        /// Camera.aspect can also be set.
        /// </summary>
        public float aspect => Screen.height == 0 ? 1f : (float)Screen.width / Screen.height;

        public static Camera main
        {
            get
            {
                foreach (var go in Scene.objects)
                    if (go.tag == "MainCamera" && go.activeInHierarchy)
                        foreach (var c in go.comps) if (c is Camera cam && !cam.destroyed && cam.enabled) return cam;
                return null;
            }
        }

        // Screen point (pixels, y up, z = distance in front of the camera) to world space, and back.
        float HalfHeightAt(float distance) => orthographic ? orthographicSize : distance * (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float h = HalfHeightAt(p.z), w = h * aspect;
            float nx = Screen.width == 0 ? 0 : p.x / Screen.width * 2f - 1f, ny = Screen.height == 0 ? 0 : p.y / Screen.height * 2f - 1f;
            return transform.TransformPoint(new Vector3(nx * w, ny * h, p.z));
        }
        public Vector3 WorldToScreenPoint(Vector3 world)
        {
            var l = Quaternion.Inverse(transform.rotation) * (world - transform.position);
            float h = HalfHeightAt(l.z), w = h * aspect;
            if (h == 0f || w == 0f) return new Vector3(Screen.width / 2f, Screen.height / 2f, l.z);
            return new Vector3((l.x / w + 1f) / 2f * Screen.width, (l.y / h + 1f) / 2f * Screen.height, l.z);
        }
    }

    public static class QualitySettings
    {
        static int level = 3;
        public static int GetQualityLevel() => level;
        /// <summary>
        /// The second argument is ignored and the index is stored exactly as given.
        /// </summary>
        public static void SetQualityLevel(int index, bool applyExpensiveChanges) => level = index;
        internal static void Reset() => level = 3;
    }

    public static class SystemInfo
    {
        /// <summary>
        /// This is settable here, while in Unity this property is read-only.
        /// </summary>
        public static string deviceModel { get; set; } = "Host";
    }

    public static class iPhoneSettings
    {
        public static bool screenCanDarken { get; set; } = true;
    }

    // ---------- inspector attributes ----------
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class RangeAttribute : Attribute
    {
        public readonly float min, max;
        public RangeAttribute(float min, float max) { this.min = min; this.max = max; }
    }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)] public sealed class RequireComponent : Attribute
    {
        public Type m_Type0, m_Type1, m_Type2;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }
}
