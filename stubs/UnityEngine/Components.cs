// Stand-in for Unity's built-in components. Nothing is drawn or heard: each keeps the state the game sets and
// reads back (an Animator its parameters and last played state, an AudioSource whether it plays, a Camera its
// orthographic mapping between world and a 1280x720 screen).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;
        public string sortingLayerName = "Default";
        public int sortingOrder;
        public Material material = new Material();
        public Material sharedMaterial { get => material; set => material = value; }
        public bool isVisible => enabled && gameObject.activeInHierarchy;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX;
        public bool flipY;
    }

    public class LineRenderer : Renderer
    {
        public Vector3[] positions = new Vector3[2];
        public Color startColor = Color.white;
        public Color endColor = Color.white;

        public int positionCount
        {
            get => positions.Length;
            set => Array.Resize(ref positions, value);
        }

        public void SetVertexCount(int count) => positionCount = count;

        public void SetPosition(int index, Vector3 position)
        {
            if (index >= positions.Length) Array.Resize(ref positions, index + 1);
            positions[index] = position;
        }

        public void SetColors(Color start, Color end) { startColor = start; endColor = end; }
    }

    public class MeshRenderer : Renderer { }

    public class TextMesh : Component
    {
        public string text = string.Empty;
        public Color color = Color.white;
        public int fontSize;
    }

    public class ParticleSystem : Component
    {
        public bool emissionEnabled = true;
        public bool playing = true;

        public struct EmissionModule
        {
            internal ParticleSystem m_System;
            public bool enabled
            {
                get => m_System.emissionEnabled;
                set => m_System.emissionEnabled = value;
            }
        }

        public EmissionModule emission => new EmissionModule { m_System = this };
        public bool isPlaying => playing;
        public void Play() { playing = true; }
        public void Stop() { playing = false; }
        public void Clear() { }
    }

    public enum AnimatorUpdateMode { Normal, AnimatePhysics, UnscaledTime }

    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        public float speed = 1f;
        public AnimatorUpdateMode updateMode;
        /// <summary>Stand-in only: the state last played.</summary>
        public string currentState = string.Empty;
        private Dictionary<string, float> m_Floats = new Dictionary<string, float>();
        private Dictionary<string, int> m_Ints = new Dictionary<string, int>();
        private Dictionary<string, bool> m_Bools = new Dictionary<string, bool>();
        private HashSet<string> m_Triggers = new HashSet<string>();

        public void Play(string stateName) { currentState = stateName; }
        public void Play(string stateName, int layer) { currentState = stateName; }
        public void Play(string stateName, int layer, float normalizedTime) { currentState = stateName; }
        public void SetBool(string name, bool value) { m_Bools[name] = value; }
        public bool GetBool(string name) => m_Bools.TryGetValue(name, out bool v) && v;
        public void SetInteger(string name, int value) { m_Ints[name] = value; }
        public int GetInteger(string name) => m_Ints.TryGetValue(name, out int v) ? v : 0;
        public void SetFloat(string name, float value) { m_Floats[name] = value; }
        public float GetFloat(string name) => m_Floats.TryGetValue(name, out float v) ? v : 0f;
        public void SetTrigger(string name) { m_Triggers.Add(name); }
        public void ResetTrigger(string name) { m_Triggers.Remove(name); }
        /// <summary>Stand-in only: whether a trigger is set and not yet reset.</summary>
        public bool IsTriggerSet(string name) => m_Triggers.Contains(name);
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public bool mute;
        public bool playOnAwake = true;
        public bool bypassReverbZones;
        private bool m_Playing;
        private float m_StartTime;

        public bool isPlaying => m_Playing && clip != null && (loop || Time.unscaledTime - m_StartTime < clip.length);

        public void Play() { m_Playing = true; m_StartTime = Time.unscaledTime; }
        public void Stop() { m_Playing = false; }
        public void Pause() { m_Playing = false; }
        public void UnPause() { if (clip != null) m_Playing = true; }
        public void PlayOneShot(AudioClip oneShot, float volumeScale = 1f) { }

        private void OnEnable()
        {
            if (playOnAwake && clip != null) Play();
        }
    }

    public class Camera : Behaviour
    {
        public bool orthographic = true;
        public float orthographicSize = 3.6f;
        public int cullingMask = -1;
        public float depth;
        public Color backgroundColor = Color.black;

        /// <summary>The first active camera tagged MainCamera, else the first active camera.</summary>
        public static Camera main
        {
            get
            {
                Camera any = null;
                foreach (Camera c in Object.FindObjectsOfType<Camera>())
                {
                    if (!c.isActiveAndEnabled) continue;
                    if (c.CompareTag("MainCamera")) return c;
                    if (any == null) any = c;
                }
                return any;
            }
        }

        public static Camera current => main;

        private float UnitsPerPixel => orthographicSize * 2f / Screen.height;

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = transform.InverseTransformPoint(position);
            return new Vector3(Screen.width / 2f + local.x / UnitsPerPixel, Screen.height / 2f + local.y / UnitsPerPixel, local.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 local = new Vector3((position.x - Screen.width / 2f) * UnitsPerPixel, (position.y - Screen.height / 2f) * UnitsPerPixel, position.z);
            return transform.TransformPoint(local);
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 s = WorldToScreenPoint(position);
            return new Vector3(s.x / Screen.width, s.y / Screen.height, s.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position) =>
            ScreenToWorldPoint(new Vector3(position.x * Screen.width, position.y * Screen.height, position.z));
    }
}
