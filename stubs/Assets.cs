// Stand-in for the game engine (Unity): art and sound as blank named placeholders, renderers, the
// camera, render settings and audio sources (each play is printed as a line).
namespace UnityEngine
{
    public class Texture : Object
    {
        public Texture(string name) { this.name = name; }
    }

    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    public class Material : Object
    {
        public Color color = Color.white;
        public Texture mainTexture;

        public Material(string name) { this.name = name; }
    }

    public class AudioClip : Object
    {
        public float length;

        public AudioClip(string name, float length) { this.name = name; this.length = length; }
    }

    public class MeshRenderer : Component
    {
        public Material material;
    }

    public class Camera : Behaviour
    {
        public Color backgroundColor;

        /// <summary>The first active camera tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject go in Engine.objects)
                {
                    if (go.tag == "MainCamera" && go.activeInHierarchy && go.GetComponent<Camera>() != null) return go.GetComponent<Camera>();
                }
                return null;
            }
        }

        /// <summary>Plain: 100 pixels a unit from the camera, across a 1080 x 1920 screen.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 d = position - transform.position;
            return new Vector3(540f + d.x * 100f, 960f + d.y * 100f, d.z);
        }
    }

    public static class RenderSettings
    {
        public static Color fogColor;
    }

    public class AudioListener : Behaviour { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        private double _until = -1;

        public bool isPlaying { get { return Engine.time < _until && isActiveAndEnabled; } }

        public void Play()
        {
            if (Sound(clip)) _until = Engine.time + clip.length;
        }

        public void PlayOneShot(AudioClip shot)
        {
            if (Sound(shot)) _until = System.Math.Max(_until, Engine.time + shot.length);
        }

        public void Stop() { _until = -1; }

        private bool Sound(AudioClip c)
        {
            if (c == null || !isActiveAndEnabled) return false;
            Engine.Output("sound " + name + ": " + c.name);
            return true;
        }
    }
}
