// Stand-in for the Unity engine's static services: Screen (a phone in portrait), Input (touches
// set by the host), Physics (rays against box colliders), Random, Time, Resources (prefabs that the
// game's start registers), Application, Debug (to stderr) and Social (never signed in).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Screen
    {
        public static int width = 720;
        public static int height = 1280;
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Input
    {
        /// <summary>The touches of this frame; the host sets them.</summary>
        public static Touch[] touches = new Touch[0];
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public float distance;
        public Transform transform => collider ? collider.transform : null;
    }

    public static class Physics
    {
        /// <summary>Hits the nearest active BoxCollider whose world box lies under a ray along z.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hit)
        {
            hit = default;
            float best = float.MaxValue;
            foreach (BoxCollider c in Object.FindObjectsOfType<BoxCollider>().Where(c => c.enabled))
            {
                Bounds b = c.bounds;
                float distance = b.center.z - ray.origin.z;
                if (ray.origin.x < b.min.x || ray.origin.x > b.max.x || ray.origin.y < b.min.y || ray.origin.y > b.max.y
                    || distance < 0 || distance >= best) continue;
                best = distance;
                hit = new RaycastHit { collider = c, distance = distance, point = new Vector3(ray.origin.x, ray.origin.y, b.center.z) };
            }
            return hit.collider != null;
        }
    }

    public static class Random
    {
        static System.Random random = new System.Random();
        public static void InitState(int seed) => random = new System.Random(seed);
        /// <summary>An int from min up to max, max excluded.</summary>
        public static int Range(int min, int max) => max <= min ? min : random.Next(min, max);
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
        public static float value => (float)random.NextDouble();
    }

    public static class Time
    {
        public static float deltaTime;
        public static float time;
        public static int frameCount;
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

        /// <summary>
        /// Makes an object a prefab: it takes no part in the frame loop and is only a source for
        /// Instantiate. With a path, Load finds it there.
        /// </summary>
        public static GameObject Register(GameObject prefab, string path = null)
        {
            prefab.isPrefab = true;
            if (path != null) prefabs[path] = prefab;
            return prefab;
        }
        public static Object Load(string path) => prefabs.TryGetValue(path, out GameObject g) ? g : null;
        public static T Load<T>(string path) where T : Object => Load(path) as T;
    }

    public static class Application
    {
        /// <summary>The save folder: the environment variable GAME_SAVE_DIR, or a folder under the user's data.</summary>
        public static string persistentDataPath
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("GAME_SAVE_DIR");
                if (string.IsNullOrEmpty(dir))
                    dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "BlockPuzzle");
                Directory.CreateDirectory(dir);
                return dir;
            }
        }
        /// <summary>Set by Quit; the host ends its loop when it sees it.</summary>
        public static bool isQuitRequested;
        public static void Quit() => isQuitRequested = true;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
        public static void LogError(object message) => Console.Error.WriteLine("ERROR: " + message);
        public static void LogException(Exception e) => Console.Error.WriteLine("EXCEPTION: " + e);
    }

    public class LocalUser
    {
        public bool authenticated => false;
    }

    /// <summary>Sign-in stand-in: the local user is never signed in, and no score is reported.</summary>
    public static class Social
    {
        public static readonly LocalUser localUser = new LocalUser();
        public static void ReportScore(long score, string board, Action<bool> callback) => callback(false);
    }

    public class WaitForEndOfFrame { }
    public class Coroutine { }
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
}
