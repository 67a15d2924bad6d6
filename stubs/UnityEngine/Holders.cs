/*
 * Stand-in for Unity's assets, renderers, sound, particles and camera: plain holders of what the
 * game's scripts set and read. The art and sound are missing, so sprites and clips are blank
 * placeholders, and nothing is drawn or played.
 */
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }

    public class Sprite : Object { }

    public class Material : Object { }

    public class AudioClip : Object { }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
    }

    public class TextMesh : Component
    {
        public string text;
        public Color color = Color.white;
    }

    /// <summary>Nothing is animated: a panel shows as soon as it is active.</summary>
    public class Animator : Behaviour
    {
        public void SetBool(string name, bool value) { }
    }

    public class AudioSource : Behaviour
    {
        public bool mute;

        public void PlayOneShot(AudioClip clip, float volumeScale = 1) { }
    }

    public class ParticleSystem : Component
    {
        public bool enableEmission = true;
        /// <summary>Host: whether Play has been called.</summary>
        public bool isPlaying;

        public void Play(bool withChildren) => isPlaying = true;
    }

    /// <summary>An orthographic camera.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        /// <summary>The first active camera tagged "MainCamera".</summary>
        public static Camera main => Engine.FindAll<Camera>().Find(c => c.tag == "MainCamera");

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float height = orthographicSize * 2, width = height * Screen.width / Screen.height;
            Vector3 centre = transform.position;
            return new Vector3(centre.x + (position.x / Screen.width - 0.5f) * width,
                centre.y + (position.y / Screen.height - 0.5f) * height, centre.z + position.z);
        }
    }
}
