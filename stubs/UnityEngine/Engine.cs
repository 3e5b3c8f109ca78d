// Stand-in for the rest of the Unity engine that the scripts touch: time, input, application,
// logging, resources (placeholder prefabs), audio, particles, materials, renderers, cameras and
// plain sphere physics. Each keeps what it was told, so tests can read it back.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        static double scaled, unscaled;
        public static float timeScale = 1f;
        public static float deltaTime { get; private set; }
        public static float time => (float)scaled;
        public static float unscaledTime => (float)unscaled;
        /// <summary>
        /// This follows the stepped unscaled clock, not real elapsed time as in Unity.
        /// </summary>
        public static float realtimeSinceStartup => (float)unscaled;
        public static int frameCount { get; private set; }
        internal static double exactTime => scaled;

        internal static void Advance(float frame)
        {
            frameCount++;
            deltaTime = frame * timeScale;
            unscaled += frame;
            scaled += (double)frame * timeScale;
        }

        internal static void Reset()
        {
            timeScale = 1f;
            deltaTime = 0f;
            scaled = unscaled = 0;
            frameCount = 0;
        }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public TouchPhase phase { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
    }

    /// <summary>The host sets touches and the Horizontal key for one step; Step clears them.</summary>
    public static class Input
    {
        static Touch[] touches = new Touch[0];
        static float horizontal;

        public static void SetTouches(params Touch[] current) { touches = current; }
        public static void PressHorizontal(float direction) { horizontal = direction; }
        internal static void Clear() { touches = new Touch[0]; horizontal = 0; }

        public static int touchCount => touches.Length;
        public static Touch GetTouch(int index) => touches[index];
        public static bool GetButtonDown(string button) => button == "Horizontal" && horizontal != 0;
        public static float GetAxisRaw(string axis) => axis == "Horizontal" ? horizontal : 0;
    }

    public static class Application
    {
        public static string persistentDataPath = Path.Combine(Path.GetTempPath(), "game-saves");
        public static int targetFrameRate;
    }

    public static class Debug
    {
        /// <summary>
        /// This is fixed at false, whereas Unity gives true in the editor and in development
        /// builds.
        /// </summary>
        public static bool isDebugBuild => false;
        public static readonly List<string> errors = new List<string>();
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message)
        {
            errors.Add(message?.ToString());
            Console.WriteLine(message);
        }
    }

    /// <summary>Placeholder prefabs: Resources/&lt;path&gt;.prefab beside the game's assembly, one blank child per line.
    /// Paths match ignoring case, as the engine's do.</summary>
    public static class Resources
    {
        static readonly Dictionary<string, GameObject> loaded = new Dictionary<string, GameObject>();
        static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");
        static string[] files;
        static string[] Files => files ??= Directory.Exists(Root) ? Directory.GetFiles(Root, "*.prefab", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal).ToArray() : new string[0];
        static string Relative(string file) => Path.GetRelativePath(Root, file).Replace('\\', '/');

        public static T Load<T>(string path) where T : Object
        {
            string file = Files.FirstOrDefault(f => string.Equals(Relative(f), path + ".prefab", StringComparison.OrdinalIgnoreCase));
            return file == null ? null : Prefab(file) as T;
        }

        public static T[] LoadAll<T>(string path) where T : Object =>
            Files.Where(f => string.Equals(Path.GetDirectoryName(Relative(f)).Replace('\\', '/'), path, StringComparison.OrdinalIgnoreCase)).Select(Prefab).OfType<T>().ToArray();

        static GameObject Prefab(string file)
        {
            if (loaded.TryGetValue(file, out GameObject prefab)) return prefab;
            prefab = new GameObject(Path.GetFileNameWithoutExtension(file), true);
            prefab.AddComponent<MeshRenderer>().sharedMaterial = new Material { color = Color.white };
            foreach (string line in File.ReadAllLines(file).Where(l => l.Trim().Length > 0))
                new GameObject(line.Trim(), true).transform.SetParent(prefab.transform, false);
            return loaded[file] = prefab;
        }
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1f, pitch = 1f;
        public int playCount;
        public void Play() => playCount++;
    }

    public static class AudioListener { public static float volume = 1f; }
    public static class QualitySettings { public static int antiAliasing; }

    public class ParticleSystem : Component
    {
        public int playCount;
        public void Play() => playCount++;
    }

    public class Material : Object
    {
        public Color color = Color.white;
        public readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        public void SetColor(string property, Color value) => colors[property] = value;
    }

    public class Renderer : Component
    {
        public Material sharedMaterial;
        Material own;
        /// <summary>Like the engine, the first read gives this renderer its own copy.</summary>
        public Material material
        {
            // The copy takes only the name and colour, so colours set through SetColor on the
            // shared material are not carried over, unlike Unity, whose copy keeps every property.
            get => own ??= sharedMaterial == null ? null : new Material { name = sharedMaterial.name, color = sharedMaterial.color };
            set { own = value; sharedMaterial = value; }
        }
        internal override Component CloneFor(GameObject owner)
        {
            var copy = (Renderer)base.CloneFor(owner);
            copy.own = null;
            return copy;
        }
    }

    public class MeshRenderer : Renderer { }
    public class SpriteRenderer : Renderer { public Color color = Color.white; }

    public class Camera : Behaviour
    {
        public Rect rect = new Rect(0, 0, 1, 1);
        /// <summary>Plain mapping: the point, from the screen's centre at 100 pixels a unit, moves the camera's position; the ray looks along its forward.</summary>
        public Ray ScreenPointToRay(Vector3 point) => new Ray(transform.position + transform.rotation * (new Vector3(point.x, point.y, 0) / 100f), transform.forward);
    }

    public class Collider : Behaviour
    {
        internal virtual Vector3 WorldCentre => transform.position;
        internal virtual float WorldRadius => 0f;
        internal bool Overlaps(Vector3 centre, float radius) => Vector3.Distance(WorldCentre, centre) <= WorldRadius + radius;
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        /// <summary>
        /// The centre is added unscaled and unrotated, whereas Unity moves it with the transform's
        /// rotation and scale.
        /// </summary>
        internal override Vector3 WorldCentre => transform.position + center;
        internal override float WorldRadius
        {
            get
            {
                // Only the local scale counts, so a parent's scale leaves the radius unchanged,
                // unlike Unity, which uses the world scale.
                Vector3 s = transform.localScale;
                return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
            }
        }
    }

    public static class Physics
    {
        public static Collider[] OverlapSphere(Vector3 position, float radius) =>
            Host.LiveColliders().Where(c => c.Overlaps(position, radius)).ToArray();

        /// <summary>The nearest live sphere collider the ray meets within the distance.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
        {
            hit = new RaycastHit();
            float best = float.MaxValue;
            foreach (Collider c in Host.LiveColliders())
            {
                Vector3 toCentre = c.WorldCentre - ray.origin;
                float along = Vector3.Dot(toCentre, ray.direction);
                float miss = toCentre.sqrMagnitude - along * along;
                float r = c.WorldRadius;
                if (miss > r * r) continue;
                float d = along - (float)Math.Sqrt(r * r - miss);
                // A ray that starts inside a sphere hits its far side here, whereas Unity's
                // Raycast does not report a collider the ray starts inside.
                if (d < 0) d = along + (float)Math.Sqrt(r * r - miss);
                if (d < 0 || d > maxDistance || d >= best) continue;
                best = d;
                hit = new RaycastHit { collider = c, distance = d };
            }
            return hit.collider != null;
        }
    }

    public class AnimationCurve { }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class SpaceAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
}
