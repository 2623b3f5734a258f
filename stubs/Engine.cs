// Stand-in for the Unity engine's services (UnityEngine): time, random numbers, the legacy input,
// the camera, sprites and lines (drawn nowhere), rigidbodies and 2D physics queries without
// collision response, and the log. Only the members that the game calls; Host.cs moves the bodies.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>Game time: it stands still while timeScale is 0.</summary>
        public static float time => (float)Host.now;
        public static float deltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1;
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        /// <summary>The upper bound is excluded.</summary>
        public static int Range(int min, int max) => max > min ? random.Next(min, max) : min;
        public static float value => (float)random.NextDouble();

        public static Vector2 insideUnitCircle
        {
            get
            {
                float angle = value * 2 * System.MathF.PI, distance = System.MathF.Sqrt(value);
                return new Vector2(System.MathF.Cos(angle), System.MathF.Sin(angle)) * distance;
            }
        }
    }

    public enum KeyCode { None, Return, Q, E }

    /// <summary>The host sets the mouse and holds the axes; a press or click counts for the next frame only.</summary>
    public static class Input
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        internal static HashSet<object> pressed = new HashSet<object>(), down = new HashSet<object>();

        public static Vector3 mousePosition { get; set; }
        public static float GetAxisRaw(string axisName) => axes.GetValueOrDefault(axisName);
        public static void SetAxisRaw(string axisName, float value) => axes[axisName] = value;
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetMouseButtonDown(int button) => down.Contains(button);
        public static void Press(KeyCode key) => pressed.Add(key);
        public static void Click(int button) => pressed.Add(button);

        internal static void Reset()
        {
            axes.Clear();
            pressed.Clear();
            down.Clear();
            mousePosition = Vector3.zero;
        }
    }

    public static class Debug
    {
        public static void Log(object message) => System.Console.WriteLine(message);
    }

    public class Camera : Behaviour
    {
        public static Camera main => Host.Scene<Camera>().FirstOrDefault(camera => camera.enabled);

        /// <summary>One screen pixel is one world unit; screen (0, 0) is at the camera.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position) => transform.position + position;
    }

    public class Sprite : Object { }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class LineRenderer : Behaviour
    {
        public Color startColor = Color.white, endColor = Color.white;
        readonly Vector3[] positions = new Vector3[2];

        public void SetPosition(int index, Vector3 position) => positions[index] = position;
    }

    /// <summary>Each frame it moves its object by velocity times deltaTime.</summary>
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
    }

    public class Collider2D : Behaviour
    {
        internal virtual float reach => 0;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = .5f;
        internal override float reach => radius;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
    }

    /// <summary>Queries over the enabled colliders of active objects.</summary>
    public static class Physics2D
    {
        static IEnumerable<Collider2D> Colliders => Host.Scene<Collider2D>().Where(c => c.enabled);

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius) =>
            Colliders.Where(c => Vector2.Distance(c.transform.position, point) <= c.reach + radius).ToArray();

        /// <summary>Nearest to start first.</summary>
        public static RaycastHit2D[] LinecastAll(Vector2 start, Vector2 end)
        {
            var line = end - start;
            float length = Vector2.Dot(line, line);
            return Colliders
                .Select(c => (c, along: length > 0 ? System.Math.Clamp(Vector2.Dot((Vector2)c.transform.position - start, line) / length, 0, 1) : 0))
                .Where(h => Vector2.Distance(start + line * h.along, h.c.transform.position) <= h.c.reach)
                .OrderBy(h => h.along)
                .Select(h => new RaycastHit2D { collider = h.c }).ToArray();
        }
    }
}
