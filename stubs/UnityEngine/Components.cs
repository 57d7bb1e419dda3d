// Stand-in for the Unity engine's rendering, audio and asset types, kept as plain state where the
// engine would render, play or emit: Renderer, Material, ParticleEmitter, Camera, TextMesh,
// AudioSource, GUITexture, GUIText, textures and lightmap settings.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public RequireComponent(Type type) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute { }

    public class Texture : Object { }

    public class Texture2D : Texture { }

    public class TextAsset : Object
    {
        public string text;
    }

    public class AudioClip : Object { }

    public class GUISkin : Object { }

    public class Material : Object
    {
        public Color color = Color.white;
        public int renderQueue = 2000;
        public Vector2 mainTextureOffset;

        internal Material Copy() { return (Material)MemberwiseClone(); }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material = new Material();
        public int lightmapIndex = -1;
        public Vector4 lightmapScaleOffset = new Vector4(1, 1, 0, 0);
    }

    public class ParticleEmitter : Component
    {
        public bool emit = true;
        public float minSize = 0.5f, maxSize = 1f, maxEnergy = 1f;
        /// <summary>How often Emit and ClearParticles were called, for the host to read.</summary>
        public int emitted, cleared;

        public void Emit() { emitted++; }
        public void ClearParticles() { cleared++; }
    }

    public class Camera : Behaviour { }

    public class TextMesh : Component
    {
        public string text = string.Empty;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool isPlaying { get; private set; }

        /// <summary>The clips PlayClipAtPoint played, for the host to read.</summary>
        public static readonly List<AudioClip> played = new List<AudioClip>();

        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { played.Add(clip); }
    }

    public class GUIElement : Behaviour { }

    public class GUITexture : GUIElement
    {
        public Texture texture;
        public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
        public Rect pixelInset;

        /// <summary>The viewport position times the screen plus the pixel inset, widened by the
        /// local scale times the screen.</summary>
        public Rect GetScreenRect()
        {
            Vector3 p = transform.position, s = transform.localScale;
            return new Rect(p.x * Screen.width + pixelInset.x - s.x * Screen.width * 0.5f,
                p.y * Screen.height + pixelInset.y - s.y * Screen.height * 0.5f,
                pixelInset.width + s.x * Screen.width, pixelInset.height + s.y * Screen.height);
        }

        public bool HitTest(Vector3 screenPosition) { return GetScreenRect().Contains(screenPosition); }
    }

    public class GUIText : GUIElement
    {
        public string text = string.Empty;
        public Material material = new Material();

        /// <summary>A box around the text's viewport position: 10 pixels a letter wide (at least
        /// 40), 30 high.</summary>
        public bool HitTest(Vector3 screenPosition)
        {
            Vector3 p = transform.position;
            float halfWidth = Math.Max(20f, text.Length * 5f);
            return new Rect(p.x * Screen.width - halfWidth, p.y * Screen.height - 15f, halfWidth * 2f, 30f).Contains(screenPosition);
        }
    }

    public enum LightmapsMode { Single, Dual, Directional }

    public class LightmapData
    {
        public Texture2D lightmapFar;
        public Texture2D lightmapNear;
    }

    public static class LightmapSettings
    {
        public static LightmapData[] lightmaps = new LightmapData[0];
        public static LightmapsMode lightmapsMode;
    }

    public static class RenderSettings
    {
        public static Color ambientLight;
    }
}
