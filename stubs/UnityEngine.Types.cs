// Stand-in for the Unity engine: math types, random numbers, 2D physics, renderers, animation and
// audio, with only the members that src/ calls. Written from src/'s calls, not the engine's code.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
        public static float SqrMagnitude(Vector2 v) => v.x * v.x + v.y * v.y;
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }
        public float sqrMagnitude => x * x + y * y + z * z;
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

        /// <summary>Moves at most maxDistanceDelta toward target, landing on it without overshoot.</summary>
        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            var d = target - current;
            float length = (float)Math.Sqrt(d.sqrMagnitude);
            return length <= maxDistanceDelta || length == 0 ? target : current + d * (maxDistanceDelta / length);
        }
        /// <summary>
        /// Prints the full float values, while Unity's Vector3 prints a fixed number of decimals.
        /// </summary>
        public override string ToString() => $"({x}, {y}, {z})";
    }

    /// <summary>Nothing is drawn here, so a rotation carries no value.</summary>
    public struct Quaternion
    {
        public static Quaternion identity => new Quaternion();
        /// <summary>
        /// Ignores its angles and returns the same empty value as identity, while Unity builds a
        /// real rotation.
        /// </summary>
        public static Quaternion Euler(float x, float y, float z) => new Quaternion();
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white => new Color(1, 1, 1);
        public static Color black => new Color(0, 0, 0);
        public static Color red => new Color(1, 0, 0);
        public static Color green => new Color(0, 1, 0);
        public static bool operator ==(Color x, Color y) => x.r == y.r && x.g == y.g && x.b == y.b && x.a == y.a;
        public static bool operator !=(Color x, Color y) => !(x == y);
        public override bool Equals(object o) => o is Color c && this == c;
        public override int GetHashCode() => (r, g, b, a).GetHashCode();
        public override string ToString() => $"RGBA({r:0.##}, {g:0.##}, {b:0.##}, {a:0.##})";
    }

    public static class Mathf
    {
        public static float Pow(float f, float p) => (float)Math.Pow(f, p);
        public static float Floor(float f) => (float)Math.Floor(f);
        public static float Abs(float f) => Math.Abs(f);
        public static int RoundToInt(float f) => (int)Math.Round(f, MidpointRounding.ToEven);
        public static int Max(int a, int b) => Math.Max(a, b);
        public static int Min(int a, int b) => Math.Min(a, b);
    }

    public static class Random
    {
        static System.Random rng = new System.Random();
        public static void InitState(int seed) => rng = new System.Random(seed);
        /// <summary>From 0 to 1, both included.</summary>
        public static float value => (float)(rng.Next(0, 1 << 24) / (double)((1 << 24) - 1));
        /// <summary>The top is left out; an empty range gives min.</summary>
        public static int Range(int min, int max) => max <= min ? min : rng.Next(min, max);
        /// <summary>The top is included.</summary>
        public static float Range(float min, float max) => min + value * (max - min);
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask m) => m.value;
        public static implicit operator LayerMask(int v) => new LayerMask { value = v };
        /// <summary>Only the built-in layer has a name here; the host's scenes use layer numbers.</summary>
        public static int NameToLayer(string layerName) => layerName == "Default" ? 0 : -1;
    }

    public struct RaycastHit2D
    {
        public Transform transform;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        internal bool Live => !Dead && enabled && gameObject.InScene && gameObject.activeInHierarchy;

        /// <summary>The box in world units: min x, min y, max x, max y.</summary>
        internal (float, float, float, float) Box()
        {
            // Uses the local scale, no rotation and no offset, while Unity's BoxCollider2D applies
            // offset, rotation and world scale.
            float w = size.x * Math.Abs(transform.localScale.x) / 2, h = size.y * Math.Abs(transform.localScale.y) / 2;
            var p = transform.position;
            return (p.x - w, p.y - h, p.x + w, p.y + h);
        }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 position => transform.position;
        /// <summary>Moves the body at once; z stays.</summary>
        public void MovePosition(Vector2 p) => transform.position = new Vector3(p.x, p.y, transform.position.z);
    }

    public static class Physics2D
    {
        static HashSet<(BoxCollider2D body, BoxCollider2D trigger)> touching = new HashSet<(BoxCollider2D, BoxCollider2D)>();

        static IEnumerable<BoxCollider2D> Colliders() =>
            Engine.objects.SelectMany(g => g.components.OfType<BoxCollider2D>()).Where(c => c.Live).ToList();

        /// <summary>The nearest live non-trigger collider on a layer of the mask that the segment crosses.</summary>
        public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask)
        {
            BoxCollider2D best = null;
            float bestT = float.MaxValue;
            foreach (var c in Colliders())
            {
                // Triggers are always skipped here, while Unity's Linecast hits triggers by
                // default when queriesHitTriggers is on.
                if (c.isTrigger || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
                var (x0, y0, x1, y1) = c.Box();
                float enter = 0, exit = 1;
                if (Clip(start.x, end.x - start.x, x0, x1, ref enter, ref exit) && Clip(start.y, end.y - start.y, y0, y1, ref enter, ref exit)
                    && enter < exit && enter < bestT)
                {
                    best = c;
                    bestT = enter;
                }
            }
            return new RaycastHit2D { transform = best?.transform };
        }

        static bool Clip(float p, float d, float min, float max, ref float enter, ref float exit)
        {
            if (d == 0) return p > min && p < max;
            float t0 = (min - p) / d, t1 = (max - p) / d;
            enter = Math.Max(enter, Math.Min(t0, t1));
            exit = Math.Min(exit, Math.Max(t0, t1));
            return true;
        }

        static bool Overlap(BoxCollider2D a, BoxCollider2D b)
        {
            var (ax0, ay0, ax1, ay1) = a.Box();
            var (bx0, by0, bx1, by1) = b.Box();
            const float e = 0.001f;
            return ax0 < bx1 - e && bx0 < ax1 - e && ay0 < by1 - e && by0 < ay1 - e;
        }

        /// <summary>Sends OnTriggerEnter2D and OnTriggerExit2D to both objects as bodies start and stop overlapping triggers.</summary>
        internal static void Step()
        {
            var all = Colliders();
            // A body must be a non-trigger collider with a Rigidbody2D on its own object, and
            // OnTriggerStay2D is never sent. In Unity the Rigidbody2D may sit on either collider's
            // object.
            var bodies = all.Where(c => !c.isTrigger && c.GetComponent<Rigidbody2D>() != null).ToList();
            var now = new HashSet<(BoxCollider2D, BoxCollider2D)>();
            foreach (var body in bodies)
                foreach (var trigger in all.Where(c => c.isTrigger && !ReferenceEquals(c.gameObject, body.gameObject)))
                    if (Overlap(body, trigger)) now.Add((body, trigger));
            foreach (var (body, trigger) in touching.Except(now).ToList())
                if (!body.Dead && !trigger.Dead) Tell(body, trigger, "OnTriggerExit2D");
            foreach (var (body, trigger) in now.Except(touching).ToList())
                Tell(body, trigger, "OnTriggerEnter2D");
            touching = now;
        }

        static void Tell(BoxCollider2D body, BoxCollider2D trigger, string message)
        {
            foreach (var b in body.gameObject.components.OfType<MonoBehaviour>().ToList()) Engine.Send(b, message, trigger);
            foreach (var b in trigger.gameObject.components.OfType<MonoBehaviour>().ToList()) Engine.Send(b, message, body);
        }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize;
    }

    public class Sprite : Object { }

    public class Renderer : Component
    {
        public string sortingLayerName = "Default";
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    public class MeshRenderer : Renderer { }

    public class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
    }

    public struct AnimatorStateInfo
    {
        /// <summary>No state is ever entered here.</summary>
        public bool IsName(string name) => false;
    }

    /// <summary>No animation controller plays here: triggers are recorded and no state is ever entered.</summary>
    public class Animator : Behaviour
    {
        public readonly List<string> triggers = new List<string>();
        public void SetTrigger(string name) => triggers.Add(name);
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo();
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float pitch = 1, volume = 1, time;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// isPlaying stays true until Stop is called, since no sound runs. In Unity it turns false
        /// once a non-looping clip ends.
        /// </summary>
        public void Play() { isPlaying = true; time = 0; }
        public void Stop() => isPlaying = false;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
    }

    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) => Application.LoadLevel(sceneBuildIndex);
        public static Scene GetActiveScene() => new Scene { buildIndex = Application.loadedLevel };
    }
}

namespace UnityEngine.Advertisements
{
    /// <summary>Stand-in for the ad service: it records the game id, never has an ad ready and shows nothing.</summary>
    public static class Advertisement
    {
        public static string gameId;
        public static bool testMode;
        public static void Initialize(string appId, bool isTestMode) { gameId = appId; testMode = isTestMode; }
        public static bool isReady() => false;
        public static void Show() { }
    }
}
