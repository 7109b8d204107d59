// Stand-in for the Unity engine's runtime services (not Unity itself): log, preferences, resources,
// web requests, textures and sprites, vectors and immediate-mode GUI; only the members that src/ and
// the start use.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using StbImageSharp;
using StbImageWriteSharp;

namespace UnityEngine
{
    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        internal static LogCallback logCallback;

        /// <summary>Where the device keeps an app's files; the start may point it elsewhere.</summary>
        public static string persistentDataPath { get; set; } =
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "unity3d", "Walk");

        public static void RegisterLogCallback(LogCallback handler) { logCallback = handler; }
    }

    public static class Debug
    {
        public static void Log(object message) { Write(Convert.ToString(message), "", LogType.Log); }

        public static void LogException(Exception exception)
        {
            Write(exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? "", LogType.Exception);
        }

        static void Write(string message, string stackTrace, LogType type)
        {
            Console.Error.WriteLine(message);
            Application.logCallback?.Invoke(message, stackTrace, type);
        }
    }

    /// <summary>Kept in a file under persistentDataPath, one key=value a line.</summary>
    public static class PlayerPrefs
    {
        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

        static Dictionary<string, string> Read()
        {
            if (!File.Exists(FilePath)) return new Dictionary<string, string>();
            return File.ReadAllLines(FilePath).Select(l => l.Split('=', 2)).ToDictionary(p => p[0], p => p[1]);
        }

        public static string GetString(string key)
        {
            string value;
            return Read().TryGetValue(key, out value) ? value : "";
        }

        public static void SetString(string key, string value)
        {
            Dictionary<string, string> prefs = Read();
            prefs[key] = value;
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllLines(FilePath, prefs.Select(p => p.Key + "=" + p.Value));
        }
    }

    /// <summary>Reads the PNG files under Resources/ beside the program.</summary>
    public static class Resources
    {
        /// <summary>
        /// Only a Sprite request is served, read from a PNG file; any other type gives null in this
        /// stub, unlike Unity, which loads assets of any type from Resources.
        /// </summary>
        public static T Load<T>(string path) where T : Object
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".png");
            if (typeof(T) != typeof(Sprite) || !File.Exists(file)) return null;
            Texture2D texture = new Texture2D(0, 0);
            texture.LoadImage(File.ReadAllBytes(file));
            Sprite sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0, 0));
            sprite.name = Path.GetFileName(path);
            return (T)(Object)sprite;
        }
    }

    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
    }

    /// <summary>A real HTTP request: GET, or a form POST; a coroutine that yields it waits until it is done.</summary>
    public class WWW
    {
        static readonly HttpClient client = new HttpClient();
        readonly Task<byte[]> request;
        string _error;

        public WWW(string url) { request = Send(() => client.GetAsync(url)); }
        public WWW(string url, WWWForm form) { request = Send(() => client.PostAsync(url, new FormUrlEncodedContent(form.fields))); }

        async Task<byte[]> Send(Func<Task<HttpResponseMessage>> send)
        {
            try
            {
                HttpResponseMessage response = await send();
                byte[] body = await response.Content.ReadAsByteArrayAsync();
                if (!response.IsSuccessStatusCode)
                    _error = (int)response.StatusCode + " " + response.ReasonPhrase + ": " + System.Text.Encoding.UTF8.GetString(body);
                return body;
            }
            catch (Exception e)
            {
                _error = e.Message;
                return new byte[0];
            }
        }

        public bool isDone { get { return request.IsCompleted; } }
        public string error { get { request.Wait(); return _error; } }
        public byte[] bytes { get { return request.Result; } }
        public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }

        public Texture2D texture
        {
            get
            {
                Texture2D texture = new Texture2D(0, 0);
                texture.LoadImage(bytes);
                return texture;
            }
        }
    }

    public class Texture2D : Object
    {
        byte[] pixels;
        public int width { get; private set; }
        public int height { get; private set; }

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new byte[width * height * 4];
        }

        /// <summary>Decodes the image and takes its size; false when the bytes are no image.</summary>
        public bool LoadImage(byte[] data)
        {
            try
            {
                ImageResult image = ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
                width = image.Width;
                height = image.Height;
                pixels = image.Data;
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public byte[] EncodeToJPG()
        {
            using (MemoryStream stream = new MemoryStream())
            {
                new ImageWriter().WriteJpg(pixels, width, height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, stream, 75);
                return stream.ToArray();
            }
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }

        /// <summary>Refuses a rect that runs past the texture, as the engine does.</summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            if (rect.x < 0 || rect.y < 0 || rect.x + rect.width > texture.width || rect.y + rect.height > texture.height)
                throw new ArgumentException("Could not create sprite (" + rect + ") from a texture of " + texture.width + "x" + texture.height);
            return new Sprite { texture = texture, rect = rect };
        }
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
        public override string ToString() { return x + ", " + y + ", " + width + ", " + height; }
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero { get { return new Vector2(0, 0); } }
        public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        /// <summary>
        /// Uses the default float formatting, while Unity prints each component with a fixed number
        /// of decimals.
        /// </summary>
        public override string ToString() { return "(" + x + ", " + y + ", " + z + ")"; }
    }

    /// <summary>Immediate-mode GUI: a label is kept in Player.GuiLabels for the start to show.</summary>
    public static class GUILayout
    {
        /// <summary>
        /// Returns the position it was given and draws nothing, unlike Unity, which draws a scroll
        /// view and returns the position as the user has scrolled it.
        /// </summary>
        public static Vector2 BeginScrollView(Vector2 scrollPosition) { return scrollPosition; }
        public static void Label(string text) { Player.GuiLabels.Add(text); }
        public static void EndScrollView() { }
    }

    public enum KeyCode { None = 0 }
}
