// Stand-in for the Unity engine's built-in components: camera, audio, particles, animator, line renderer, 2D physics bodies and colliders, textures.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    /// <summary>
    /// An orthographic camera; the main camera is the running one tagged "MainCamera".
    /// </summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        float aspectValue = -1f;

        public float aspect
        {
            get { return aspectValue > 0 ? aspectValue : (float)Screen.width / Screen.height; }
            set { aspectValue = value; }
        }

        public static Camera main
        {
            get
            {
                foreach (GameObject go in EngineLoop.Objects())
                {
                    if (go.tag == "MainCamera" && go.IsRunning)
                    {
                        Camera camera = go.GetComponent<Camera>();
                        // The Camera's own enabled flag is not checked; Unity skips a disabled
                        // Camera here.
                        if (camera != null)
                        {
                            return camera;
                        }
                    }
                }
                return null;
            }
        }

        // Screen pixels (0,0 bottom left) to world units; z is the camera's z plus the given z.
        public Vector3 ScreenToWorldPoint(Vector3 point)
        {
            // Only the camera's position is used, so its rotation is ignored, unlike Unity.
            Vector3 p = transform.position;
            float halfHeight = orthographicSize;
            float halfWidth = orthographicSize * aspect;
            return new Vector3(
                p.x + (point.x / Screen.width * 2f - 1f) * halfWidth,
                p.y + (point.y / Screen.height * 2f - 1f) * halfHeight,
                p.z + point.z);
        }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public bool isPlaying { get; private set; }

        public void Play()
        {
            // Clip length is not tracked, so isPlaying stays true until Stop or disabling; in
            // Unity it turns false when the clip ends.
            isPlaying = enabled && gameObject.activeInHierarchy;
        }

        public void Stop()
        {
            isPlaying = false;
        }

        internal override void OnEnabledChanged()
        {
            if (!enabled)
            {
                isPlaying = false;
            }
        }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play()
        {
            // Stays true for good; in Unity a system that is not looping stops once its duration
            // ends and its particles die out.
            isPlaying = true;
        }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public int playedState { get; private set; } = -1;

        public void SetBool(string name, bool value)
        {
            bools[name] = value;
        }

        public bool GetBool(string name)
        {
            return bools.TryGetValue(name, out bool value) && value;
        }

        public void Play(int stateNameHash, int layer, float normalizedTime)
        {
            playedState = stateNameHash;
        }
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class SpriteRenderer : Renderer
    {
        public Color color { get; set; } = Color.white;
    }

    public class LineRenderer : Renderer
    {
        Vector3[] positions = new Vector3[2];

        public void SetPosition(int index, Vector3 position)
        {
            positions[index] = position;
        }
    }

    [Flags]
    public enum RigidbodyConstraints2D
    {
        None = 0,
        FreezePositionX = 1,
        FreezePositionY = 2,
        FreezePosition = 3,
        FreezeRotation = 4,
        FreezeAll = 7
    }

    public enum ForceMode2D
    {
        Force,
        Impulse
    }

    /// <summary>
    /// No simulation: the body keeps what it is given, and a force adds to its velocity.
    /// </summary>
    public class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
        public RigidbodyConstraints2D constraints { get; set; }

        public void AddForce(Vector2 force)
        {
            AddForce(force, ForceMode2D.Force);
        }

        public void AddForce(Vector2 force, ForceMode2D mode)
        {
            // Both modes add the force straight to velocity, ignoring mass, time step and
            // constraints; Unity divides by mass and, for Force, also scales by the step.
            velocity += force;
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
    }

    public class Collision2D
    {
        public Collision2D(Collider2D collider)
        {
            this.collider = collider;
        }

        public Collider2D collider { get; private set; }
        public GameObject gameObject { get { return collider.gameObject; } }
    }

    public enum TextureFormat
    {
        RGB24
    }

    public class Texture2D : Object
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) { }

        public int width { get; internal set; }
        public int height { get; internal set; }

        // There is no renderer, so the screen reads as black.
        public void ReadPixels(Rect source, int destX, int destY) { }

        public void Apply() { }

        public byte[] EncodeToPNG()
        {
            var raw = new MemoryStream();
            using (var z = new ZLibStream(raw, CompressionLevel.Fastest, true))
            {
                // Only zero rows are written, so the PNG is black at the texture's size whatever
                // was read.
                byte[] row = new byte[1 + width * 3];
                for (int y = 0; y < height; y++)
                {
                    z.Write(row, 0, row.Length);
                }
            }
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            var header = new byte[13];
            BigEndian(header, 0, width);
            BigEndian(header, 4, height);
            header[8] = 8;
            header[9] = 2;
            Chunk(png, "IHDR", header);
            Chunk(png, "IDAT", raw.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void BigEndian(byte[] b, int at, int v)
        {
            b[at] = (byte)(v >> 24);
            b[at + 1] = (byte)(v >> 16);
            b[at + 2] = (byte)(v >> 8);
            b[at + 3] = (byte)v;
        }

        static void Chunk(Stream s, string type, byte[] data)
        {
            var head = new byte[8];
            BigEndian(head, 0, data.Length);
            for (int i = 0; i < 4; i++)
            {
                head[4 + i] = (byte)type[i];
            }
            s.Write(head, 0, 8);
            s.Write(data, 0, data.Length);
            uint crc = 0xFFFFFFFF;
            for (int i = 4; i < 8 + data.Length; i++)
            {
                crc ^= i < 8 ? head[i] : data[i - 8];
                for (int k = 0; k < 8; k++)
                {
                    crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
                }
            }
            var tail = new byte[4];
            BigEndian(tail, 0, (int)~crc);
            s.Write(tail, 0, 4);
        }
    }
}
