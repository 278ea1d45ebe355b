// Stand-in for Unity's audio, animation and rendering (Unity is not rebuilt here): nothing is
// drawn or heard. An AudioSource plays for its clip's length of game time and prints
// "♪ <object name>"; an Animator keeps the parameters set on it; sprites and textures are blank
// placeholders with a size.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        public float length { get; internal set; }
    }

    public class AudioSource : Behaviour
    {
        private double playingUntil;
        public AudioClip clip { get; set; }
        public bool playOnAwake { get; set; } = true;
        public bool isPlaying => playingUntil > Host.now;

        public void Play()
        {
            if (!enabled || !gameObject.activeInHierarchy) return;
            playingUntil = Host.now + (clip ? clip.length : 0);
            Host.Output("♪ " + name);
        }

        public void Stop() => playingUntil = 0;
    }

    public class Animator : Behaviour
    {
        private Dictionary<string, object> parameters = new Dictionary<string, object>();
        public void SetBool(string name, bool value) => parameters[name] = value;
        public void SetInteger(string name, int value) => parameters[name] = value;
        public bool GetBool(string name) => parameters.TryGetValue(name, out var v) && (bool)v;
        public int GetInteger(string name) => parameters.TryGetValue(name, out var v) ? (int)v : 0;
    }

    public sealed class Sprite : Object
    {
        internal Vector2 size;
    }

    public sealed class Texture2D : Object
    {
        public Texture2D(int width, int height) { }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite { get; set; }

        // The sprite's size times the object's scale.
        public Bounds bounds => new Bounds
        {
            size = sprite ? new Vector3(sprite.size.x * transform.localScale.x, sprite.size.y * transform.localScale.y, 0) : new Vector3(0, 0, 0)
        };
    }

    public enum CursorMode { Auto, ForceSoftware }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode) => Host.Cursor = texture;
    }
}
