// Stand-in for the Unity engine: a plain replacement that lets the game's scripts run here. Not Unity.
// Sound, animation, camera, materials and texts: they keep what is set on them and draw nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; set; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        bool playing;
        float startedAt;

        public bool isPlaying => playing && (clip == null || loop || Time.time < startedAt + clip.length);

        public void Play() { playing = true; startedAt = Time.time; }
        public void Stop() { playing = false; }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> values = new Dictionary<string, bool>();

        public void SetBool(string name, bool value) { values[name] = value; }
        public void SetTrigger(string name) { values[name] = true; }
        public bool GetBool(string name) => values.TryGetValue(name, out bool value) && value;
    }

    public class Camera : Behaviour
    {
        // Looks along +z with a 60 degree vertical view.
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 d = position - transform.position;
            // This stub always uses a fixed 60 degree vertical view and ignores the camera's
            // rotation, unlike Unity, which uses the camera's own field of view and orientation.
            float scale = Screen.height / 2f / (float)Math.Tan(Math.PI / 6) / d.z;
            return new Vector3(Screen.width / 2f + d.x * scale, Screen.height / 2f + d.y * scale, d.z);
        }
    }

    public class MeshRenderer : Component
    {
        public bool enabled = true;
        public Material material;
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public void SetFloat(string name, float value) { values[name] = value; }
        public void SetInt(string name, int value) { values[name] = value; }
        public void SetVector(string name, Vector3 value) { values[name] = value; }
        public float GetFloat(string name) => values.TryGetValue(name, out object v) ? (float)v : 0;
        public int GetInt(string name) => values.TryGetValue(name, out object v) ? (int)v : 0;
        public Vector3 GetVector(string name) => values.TryGetValue(name, out object v) ? (Vector3)v : Vector3.zero;
    }

    public class RenderTexture : Object { }

    public static class Graphics
    {
        /// <summary>
        /// Does nothing in this stub. Unity's Blit draws source into dest through the material's
        /// shader, so nothing here ever reads what a screen-effect material holds.
        /// </summary>
        public static void Blit(RenderTexture source, RenderTexture dest, Material mat) { }
    }

    public class TextMesh : Component
    {
        public string text;
    }

    public class GUIText : Behaviour
    {
        public string text;
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
    }

    public class Button : Behaviour { }

    public class InputField : Behaviour
    {
        public string text = "";
    }
}

namespace UnityEngine.PostProcessing
{
    public class PostProcessingBehaviour : MonoBehaviour { }
}
