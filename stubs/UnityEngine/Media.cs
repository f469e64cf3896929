// Stand-in for Unity's sound, animation, effects and rendering. Clips and effects are blank
// placeholders with a length; every sound played is printed as "Sound: <clip name>"; a camera
// renders a blank image of the asked size, written as a real PNG.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    /// <summary>
    /// Sound, animation and effect components keep only an end time, checked against Time.time, to
    /// answer isPlaying, while Texture2D writes an all-black PNG by hand.
    /// </summary>
    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        float playingUntil = -1;

        public bool isPlaying { get { return loop && playingUntil == float.MaxValue || Time.time < playingUntil; } }

        public void Play()
        {
            if (clip == null) return;
            Console.WriteLine("Sound: " + clip.name);
            playingUntil = loop ? float.MaxValue : Time.time + clip.length;
        }

        public void PlayOneShot(AudioClip oneShot)
        {
            if (oneShot == null) return;
            Console.WriteLine("Sound: " + oneShot.name);
            playingUntil = Mathf.Max(playingUntil, Time.time + oneShot.length);
        }

        public void Stop() { playingUntil = -1; }
        public void Pause() { playingUntil = -1; }
    }

    public static class AudioListener
    {
        public static float volume = 1;
        public static bool pause;
    }

    public enum PlayMode { StopSameLayer, StopAll }

    public class AnimationState
    {
        public float length = Animation.clipLength;
    }

    /// <summary>Every clip name is a blank placeholder clip of clipLength seconds.</summary>
    public class Animation : Behaviour
    {
        public const float clipLength = 1f;
        public string clip = "default";
        float playingUntil = -1;
        string playing;

        /// <summary>
        /// Each lookup makes a fresh state, so settings made on it are lost and an unknown name
        /// still gives a state; Unity keeps one state per clip and gives null for a name it lacks.
        /// </summary>
        public AnimationState this[string clipName] { get { return new AnimationState(); } }
        public bool isPlaying { get { return Time.time < playingUntil; } }

        public bool Play() { return Play(clip); }

        public bool Play(string clipName)
        {
            playing = clipName;
            playingUntil = Time.time + clipLength;
            return true;
        }

        public void CrossFade(string clipName, float fadeLength = 0.3f, PlayMode mode = PlayMode.StopSameLayer)
        {
            if (playing != clipName || !isPlaying) Play(clipName);
        }

        /// <summary>
        /// Queuing, rewinding and sampling do nothing in this stub, unlike Unity, which acts on the
        /// clips.
        /// </summary>
        public void CrossFadeQueued(string clipName) { }
        public void Stop() { playingUntil = -1; }
        public void Rewind() { }
        public void Sample() { }
    }

    /// <summary>An effect plays for duration seconds.</summary>
    public class ParticleSystem : Component
    {
        public float duration = 1;
        public bool enableEmission = true;
        float playingUntil = -1;

        public bool isPlaying { get { return Time.time < playingUntil; } }
        public void Play(bool withChildren = true) { playingUntil = Time.time + duration; }
        public void Stop(bool withChildren = true) { playingUntil = -1; }
        public void Pause(bool withChildren = true) { playingUntil = -1; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public enum TextureFormat { RGB24 }

    public class Texture2D : Object
    {
        public int width, height;
        public Texture2D(int width, int height, TextureFormat format, bool mipmap) { this.width = width; this.height = height; }
        public void ReadPixels(Rect source, int destX, int destY) { }
        public void Apply() { }

        /// <summary>A real PNG of the texture's size, all black.</summary>
        public byte[] EncodeToPNG()
        {
            MemoryStream png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            byte[] header = new byte[13];
            Int(header, 0, width); Int(header, 4, height);
            header[8] = 8; header[9] = 2;
            Chunk(png, "IHDR", header);
            MemoryStream raw = new MemoryStream();
            using (ZLibStream z = new ZLibStream(raw, CompressionLevel.Fastest, true))
            {
                byte[] row = new byte[1 + width * 3];
                for (int y = 0; y < height; y++) z.Write(row, 0, row.Length);
            }
            Chunk(png, "IDAT", raw.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void Int(byte[] b, int at, int v) { b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v; }

        static void Chunk(Stream s, string type, byte[] data)
        {
            byte[] head = new byte[8];
            Int(head, 0, data.Length);
            for (int i = 0; i < 4; i++) head[4 + i] = (byte)type[i];
            s.Write(head, 0, 8);
            s.Write(data, 0, data.Length);
            uint crc = 0xffffffff;
            for (int i = 4; i < 8 + data.Length; i++)
            {
                crc ^= i < 8 ? head[i] : data[i - 8];
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xedb88320 ^ (crc >> 1) : crc >> 1;
            }
            byte[] tail = new byte[4];
            Int(tail, 0, (int)~crc);
            s.Write(tail, 0, 4);
        }
    }

    public class RenderTexture : Object
    {
        public static RenderTexture active;
        public RenderTexture(int width, int height, int depth) { }
    }

    /// <summary>A pinhole camera: projection only, nothing is drawn.</summary>
    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
        public Rect rect = new Rect(0, 0, 1, 1);
        public float orthographicSize = 5;
        public RenderTexture targetTexture;

        public static Camera main
        {
            get
            {
                foreach (Camera c in Engine.All<Camera>()) if (c.enabled && c.CompareTag("MainCamera")) return c;
                return null;
            }
        }

        float Focal { get { return Screen.height / 2f / (float)Math.Tan(fieldOfView * Math.PI / 360); } }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            // A point behind the camera comes back as (-1, -1, depth) here; Unity still projects
            // it, mirrored, with a negative depth.
            if (l.z <= 1e-4f) return new Vector3(-1, -1, l.z);
            return new Vector3(Screen.width / 2f + l.x / l.z * Focal, Screen.height / 2f + l.y / l.z * Focal, l.z);
        }

        public Ray ScreenPointToRay(Vector3 s)
        {
            Vector3 l = new Vector3((s.x - Screen.width / 2f) / Focal, (s.y - Screen.height / 2f) / Focal, 1);
            return new Ray(transform.position, transform.rotation * l);
        }

        public void Render() { }
    }

    public static class Gizmos
    {
        public static Color color;
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawCube(Vector3 center, Vector3 size) { }
    }
}
