// Stand-in for the Unity engine: time, input, application, storage, audio, textures, meshes, camera and rays.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>
        /// Fixed at 1/60 s, so time is the frame count divided by 60. Unity measures each real
        /// frame instead.
        /// </summary>
        public static float deltaTime => 1f / 60;
        public static float time => Host.frameCount * deltaTime;
        public static float realtimeSinceStartup => time;
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended }

    /// <summary>
    /// Only A is defined, so Enum.Parse rejects every other key name.
    /// </summary>
    public enum KeyCode { A }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Input
    {
        public static int touchCount => Host.touches.Count;
        public static Touch[] touches => Host.touches.ToArray();
        public static Touch GetTouch(int index) => Host.touches[index];
        /// <summary>
        /// Reads the first touch, or (0, 0) when there is none. Unity reports the real pointer
        /// position.
        /// </summary>
        public static Vector3 mousePosition => touchCount > 0 ? Host.touches[0].position : Vector2.zero;
        public static bool GetMouseButton(int button) => button == 0 && touchCount > 0;
        public static bool GetKey(KeyCode key) => Host.keys.Contains(key);
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1080 by 1920. In Unity these report the actual display size.
        /// </summary>
        public static int width = 1080;
        public static int height = 1920;
    }

    public enum RuntimePlatform { Android, IPhonePlayer }

    public enum SystemLanguage { English, Russian, Belarusian, Ukrainian, Spanish, Italian, Portuguese, Unknown }

    public static class Application
    {
        public static RuntimePlatform platform = RuntimePlatform.Android;
        public static string persistentDataPath = Path.Combine(Path.GetTempPath(), "slime");
        public static string streamingAssetsPath => Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
        public static string identifier => "com.slime.game";
        public static int targetFrameRate;

        public static SystemLanguage systemLanguage
        {
            get
            {
                switch (CultureInfo.CurrentCulture.TwoLetterISOLanguageName)
                {
                    case "en": return SystemLanguage.English;
                    case "ru": return SystemLanguage.Russian;
                    case "be": return SystemLanguage.Belarusian;
                    case "uk": return SystemLanguage.Ukrainian;
                    case "es": return SystemLanguage.Spanish;
                    case "it": return SystemLanguage.Italian;
                    case "pt": return SystemLanguage.Portuguese;
                    default: return SystemLanguage.Unknown;
                }
            }
        }

        public static void OpenURL(string url) => Console.WriteLine("OpenURL: " + url);
    }

    /// <summary>
    /// Kept in PlayerPrefs.json in Application.persistentDataPath, written at each change.
    /// </summary>
    public static class PlayerPrefs
    {
        private static string loadedFrom;
        private static Dictionary<string, JsonElement> values;

        private static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        private static Dictionary<string, JsonElement> Values()
        {
            if (loadedFrom != FilePath)
            {
                loadedFrom = FilePath;
                values = File.Exists(FilePath)
                    ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath))
                    : new Dictionary<string, JsonElement>();
            }
            return values;
        }

        /// <summary>
        /// Writes the whole file on every change. Unity keeps changes in memory until
        /// PlayerPrefs.Save is called or the application quits.
        /// </summary>
        private static void Set(string key, object value)
        {
            Values()[key] = JsonSerializer.SerializeToElement(value);
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(values));
        }

        public static int GetInt(string key, int defaultValue = 0) =>
            Values().TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.Number ? v.GetInt32() : defaultValue;

        public static string GetString(string key, string defaultValue = "") =>
            Values().TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.String ? v.GetString() : defaultValue;

        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value);
    }

    public static class JsonUtility
    {
        private static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), options);
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);
    }

    /// <summary>
    /// Reads a local file at once.
    /// </summary>
    public class WWW : IDisposable
    {
        public bool isDone => true;
        public string text { get; }

        /// <summary>
        /// Reads only a local file path, at once, and isDone is always true. Unity's WWW downloads
        /// the URL over several frames.
        /// </summary>
        public WWW(string url)
        {
            text = File.Exists(url) ? File.ReadAllText(url) : string.Empty;
        }

        public void Dispose() { }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Shader
    {
        internal static readonly HashSet<string> keywords = new HashSet<string>();

        public static void EnableKeyword(string keyword) => keywords.Add(keyword);
        public static void DisableKeyword(string keyword) => keywords.Remove(keyword);
        public static bool IsKeywordEnabled(string keyword) => keywords.Contains(keyword);
    }

    public static class Handheld
    {
        public static void Vibrate() => Console.WriteLine("Handheld: the phone vibrates");
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool isPlaying { get; private set; }

        /// <summary>
        /// Play only sets the flag and makes no sound.
        /// </summary>
        public void Play() => isPlaying = true;
        public void Pause() => isPlaying = false;
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1;
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    /// <summary>
    /// Blank: there is no renderer, so every pixel read from it is clear.
    /// </summary>
    public class RenderTexture : Texture
    {
        public static RenderTexture active;

        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
        }
    }

    /// <summary>
    /// RGBA pixels, top row first.
    /// </summary>
    public class Texture2D : Texture
    {
        private byte[] pixels;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new byte[width * height * 4];
        }

        public void ReadPixels(Rect source, int destX, int destY)
        {
            // The active render texture holds clear pixels, so the area read becomes clear.
            for (int y = 0; y < (int)source.height && destY + y < height; y++)
                Array.Clear(pixels, ((destY + y) * width + destX) * 4, Math.Min((int)source.width, width - destX) * 4);
        }

        /// <summary>
        /// Empty here. Unity uploads the pixels to the GPU.
        /// </summary>
        public void Apply() { }

        public byte[] EncodeToPNG()
        {
            using var stream = new MemoryStream();
            new StbImageWriteSharp.ImageWriter().WritePng(pixels, width, height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, stream);
            return stream.ToArray();
        }

        public bool LoadImage(byte[] data)
        {
            var image = StbImageSharp.ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
            width = image.Width;
            height = image.Height;
            pixels = image.Data;
            return true;
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }

        /// <summary>
        /// The rect and pivot are ignored, so the sprite always covers the whole texture.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture };
    }

    public class Material : Object
    {
        private readonly Dictionary<string, Color> colors = new Dictionary<string, Color> { ["_Color"] = Color.white };

        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public Color GetColor(string name) => colors[name];
        public void SetColor(string name, Color value) => colors[name] = value;
    }

    public class Renderer : Component
    {
        /// <summary>
        /// This is a plain field, and every read returns the same Material. In Unity, reading
        /// renderer.material makes a copy for that renderer.
        /// </summary>
        public Material material = new Material();
    }

    public class MeshRenderer : Renderer { }

    public class Mesh : Object
    {
        private Vector3[] vertexArray = new Vector3[0];
        private Vector3[] normalArray = new Vector3[0];
        public int[] triangles = new int[0];

        public Vector3[] vertices { get => (Vector3[])vertexArray.Clone(); set => vertexArray = (Vector3[])value.Clone(); }
        public Vector3[] normals { get => (Vector3[])normalArray.Clone(); set => normalArray = (Vector3[])value.Clone(); }

        /// <summary>
        /// Each vertex's normal is the normalized sum of the faces around it.
        /// </summary>
        public void RecalculateNormals()
        {
            normalArray = new Vector3[vertexArray.Length];
            for (int i = 0; i + 2 < triangles.Length; i += 3)
            {
                Vector3 a = vertexArray[triangles[i]], b = vertexArray[triangles[i + 1]], c = vertexArray[triangles[i + 2]];
                Vector3 face = Vector3.Cross(b - a, c - a);
                for (int k = 0; k < 3; k++) normalArray[triangles[i + k]] += face;
            }
            for (int i = 0; i < normalArray.Length; i++) normalArray[i] = normalArray[i].normalized;
        }
    }

    public class MeshFilter : Component
    {
        public Mesh mesh;
    }

    public struct Ray
    {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point, normal;
        public float distance;
        public Collider collider;
    }

    /// <summary>
    /// Orthographic and looking straight down: screen x gives world x, screen y gives world z.
    /// </summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        public static Camera main =>
            Host.objects.Where(o => o.tag == "MainCamera" && o.activeInHierarchy).Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null);

        public Ray ScreenPointToRay(Vector3 point)
        {
            // The ray always points straight down, whatever the camera's rotation. With size 5,
            // one pixel is 10/1920 units, so screen x 1080 lands 540 × 10/1920 ≈ 2.81 units right
            // of the camera. Unity uses the camera's real projection and rotation.
            float unitsPerPixel = 2 * orthographicSize / Screen.height;
            Vector3 origin = transform.position + new Vector3((point.x - Screen.width / 2f) * unitsPerPixel, 0, (point.y - Screen.height / 2f) * unitsPerPixel);
            return new Ray(origin, new Vector3(0, -1, 0));
        }
    }

    public class Collider : Component { }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1, 1, 1);
    }

    public static class Physics
    {
        /// <summary>
        /// The nearest hit of the ray on the boxes of active colliders (slab test, no rotation).
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hit)
        {
            hit = default;
            float nearest = float.MaxValue;
            foreach (var box in Host.components.OfType<BoxCollider>().Where(b => b.gameObject.activeInHierarchy))
            {
                Vector3 centre = box.transform.TransformPoint(box.center), half = Vector3.Scale(box.size, box.transform.lossyScale) * 0.5f;
                float enter = float.MinValue, exit = float.MaxValue;
                Vector3 normal = Vector3.zero;
                for (int axis = 0; axis < 3; axis++)
                {
                    float o = ray.origin[axis], d = ray.direction[axis], low = centre[axis] - Mathf.Abs(half[axis]), high = centre[axis] + Mathf.Abs(half[axis]);
                    if (d == 0)
                    {
                        if (o < low || o > high) exit = float.MinValue;
                        continue;
                    }
                    float t1 = (low - o) / d, t2 = (high - o) / d;
                    if (Math.Min(t1, t2) > enter)
                    {
                        enter = Math.Min(t1, t2);
                        normal = Vector3.zero;
                        normal[axis] = d > 0 ? -1 : 1;
                    }
                    exit = Math.Min(exit, Math.Max(t1, t2));
                }
                // A ray that starts inside a box still hits it here, at distance 0. Unity's
                // Raycast does not report colliders the ray starts inside.
                if (enter <= exit && exit >= 0 && Math.Max(enter, 0) < nearest)
                {
                    nearest = Math.Max(enter, 0);
                    hit = new RaycastHit { point = ray.origin + ray.direction * nearest, normal = normal, distance = nearest, collider = box };
                }
            }
            return nearest < float.MaxValue;
        }
    }
}
