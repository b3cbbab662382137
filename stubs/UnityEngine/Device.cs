// Engine stand-in (not Unity): camera, screen, audio, animation, renderers and the Android device.
// Nothing renders or plays here: these keep state, and the device reports what it was asked.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using StbImageWriteSharp;

namespace UnityEngine
{
    public static class Screen
    {
        /// <summary>
        /// Fixed at 960×640 and writable here, unlike Unity, where Screen.width and height are
        /// read-only and follow the real screen.
        /// </summary>
        public static int width = 960;
        public static int height = 640;
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public float fov { get { return fieldOfView; } set { fieldOfView = value; } }
        public float aspect { get { return (float)Screen.width / Screen.height; } }

        /// <summary>A ray from the camera (looking along +z) through the screen point.</summary>
        public Ray ScreenPointToRay(Vector3 position)
        {
            // The ray starts at the camera's position and ignores its rotation, unlike Unity,
            // which uses the camera's orientation.
            float tan = (float)Math.Tan(fieldOfView * Math.PI / 360.0);
            float x = (position.x / Screen.width * 2 - 1) * tan * aspect;
            float y = (position.y / Screen.height * 2 - 1) * tan;
            return new Ray(transform.position, new Vector3(x, y, 1));
        }
    }

    public static class GUI
    {
        public static Color color = Color.white;
        /// <summary>
        /// Draws nothing, unlike Unity's GUI.DrawTexture.
        /// </summary>
        public static void DrawTexture(Rect position, Texture image) { }
    }

    public class Texture : Object
    {
        public int width, height;
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }

        /// <summary>A real PNG of the (blank) pixels.</summary>
        public byte[] EncodeToPNG()
        {
            using (MemoryStream stream = new MemoryStream())
            {
                // Encodes all-zero pixels of the texture's size, unlike Unity, which encodes the
                // texture's actual contents.
                new ImageWriter().WritePng(new byte[width * height * 4], width, height, ColorComponents.RedGreenBlueAlpha, stream);
                return stream.ToArray();
            }
        }
    }

    public class GUITexture : Behaviour
    {
        public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
        public Texture texture;
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1f;
        public bool mute;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// isPlaying becomes true even without a clip and stays true until Stop, unlike Unity,
        /// which clears it when playback ends.
        /// </summary>
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public class Animation : Behaviour
    {
        readonly Dictionary<string, AnimationClip> _clips = new Dictionary<string, AnimationClip>();
        public AnimationClip clip;
        public bool playAutomatically = true;
        /// <summary>The clip last played (the stand-in does not animate).</summary>
        public string playing;

        public void AddClip(AnimationClip clip, string newName) { _clips[newName] = clip; }
        public int GetClipCount() { return _clips.Count; }
        public bool Play() { if (clip == null) return false; playing = clip.name; return true; }
        public bool Play(string animation) { if (!_clips.ContainsKey(animation)) return false; playing = animation; return true; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }
    public class Projector : Behaviour { }

    public enum FullScreenMovieControlMode { Full, Minimal, CancelOnInput, Hidden }

    public static class Handheld
    {
        public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode)
        {
            // No movie plays; the path is only reported, and true is returned at once.
            Host.Report("PlayFullScreenMovie " + path);
            return true;
        }
    }

    public class AndroidJavaObject : IDisposable
    {
        readonly string _className;
        public AndroidJavaObject(string className) { _className = className; }

        /// <summary>Records the call; GetCurrentLanguage answers DEVICE_LANGUAGE (default English).</summary>
        public void Call(string methodName, params object[] args) { Call<object>(methodName, args); }

        public T Call<T>(string methodName, params object[] args)
        {
            Host.Report(_className + "." + methodName + "(" + string.Join(", ", args.Select(a => "\"" + a + "\"")) + ")");
            if (methodName == "GetCurrentLanguage")
            {
                string language = Environment.GetEnvironmentVariable("DEVICE_LANGUAGE");
                return (T)(object)(string.IsNullOrEmpty(language) ? "English" : language);
            }
            return default(T);
        }

        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }

        /// <summary>"currentActivity" is the device's activity.</summary>
        public T GetStatic<T>(string fieldName) where T : AndroidJavaObject
        {
            // Any field name yields a new object labelled with that name; no static field is read,
            // unlike Unity's GetStatic.
            return (T)new AndroidJavaObject(fieldName);
        }
    }
}
