// Stand-in for Unity's built-in components. Nothing is drawn or heard: each keeps the state the game sets and
// reads back (an Animator its parameters, last played state and the timed events of its clips, an AudioSource
// whether it plays, a Camera its orthographic mapping between world and a 1280x720 screen).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public string sortingLayerName = "Default";
        public int sortingOrder;
    }

    public class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
    }

    public class LineRenderer : Renderer
    {
        public Vector3[] positions = new Vector3[2];
        public Color startColor = Color.white;
        public Color endColor = Color.white;

        public void SetPosition(int index, Vector3 position)
        {
            if (index >= positions.Length) Array.Resize(ref positions, index + 1);
            positions[index] = position;
        }

        public void SetColors(Color start, Color end) { startColor = start; endColor = end; }
    }

    public class TextMesh : Component
    {
        public string text = string.Empty;
    }

    public class ParticleSystem : Component
    {
        public bool emissionEnabled = true;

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
    }

    public enum AnimatorUpdateMode { Normal, UnscaledTime }

    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        public float speed = 1f;
        public AnimatorUpdateMode updateMode;
        /// <summary>Stand-in only: the state last played.</summary>
        public string currentState = string.Empty;
        private Dictionary<string, int> m_Ints = new Dictionary<string, int>();
        private Dictionary<string, bool> m_Bools = new Dictionary<string, bool>();
        private HashSet<string> m_Triggers = new HashSet<string>();

        /// <summary>Stand-in only: what the controller's clips do at given times, which has no other form here.
        /// Entries "name@seconds=Function" or "name@seconds=Function:arg" (an int, float or string arg) send an
        /// animation event to the behaviours of this object, or when none of them has the function, to those of
        /// its children (standing in for the state behaviours that reached the character's current state);
        /// "name@seconds=+path" / "=-path" turn the child at that path on or off (an animated active flag).
        /// Entries are separated by ';'. They start when the animator enters name: Play(name), SetTrigger(name),
        /// SetBool(name, true) turning it on, or for the empty name (the default state) being enabled. Play of any
        /// state, or entering another of the names, drops the ones still pending. The time runs with speed, and
        /// with the time scale unless updateMode is UnscaledTime.</summary>
        public string events = string.Empty;
        private readonly List<KeyValuePair<float, string>> m_Pending = new List<KeyValuePair<float, string>>();
        private float m_ClipTime;

        public void Play(string stateName)
        {
            currentState = stateName;
            m_Pending.Clear();
            Enter(stateName);
        }
        public void SetBool(string name, bool value)
        {
            bool was = GetBool(name);
            m_Bools[name] = value;
            if (value && !was) Enter(name);
        }
        public bool GetBool(string name) => m_Bools.TryGetValue(name, out bool v) && v;
        public void SetInteger(string name, int value) { m_Ints[name] = value; }
        public void SetTrigger(string name) { m_Triggers.Add(name); Enter(name); }

        private void Enter(string name)
        {
            if (string.IsNullOrEmpty(events)) return;
            bool listed = false;
            foreach (string entry in events.Split(';'))
            {
                int at = entry.IndexOf('@'), eq = entry.IndexOf('=');
                if (at < 0 || eq < at || entry.Substring(0, at).Trim() != name) continue;
                if (!listed) { m_Pending.Clear(); m_ClipTime = 0f; listed = true; }
                float t = float.Parse(entry.Substring(at + 1, eq - at - 1), System.Globalization.CultureInfo.InvariantCulture);
                m_Pending.Add(new KeyValuePair<float, string>(t, entry.Substring(eq + 1).Trim()));
            }
        }

        private void OnEnable()
        {
            m_Pending.Clear();
            Enter(string.Empty);
        }

        /// <summary>As Unity does when the object is disabled: the parameters go back to their defaults and the
        /// state to the default one.</summary>
        private void OnDisable()
        {
            m_Pending.Clear();
            m_Ints.Clear();
            m_Bools.Clear();
            m_Triggers.Clear();
            currentState = string.Empty;
        }

        private void Update()
        {
            if (m_Pending.Count == 0) return;
            m_ClipTime += (updateMode == AnimatorUpdateMode.UnscaledTime ? Time.unscaledDeltaTime : Time.deltaTime) * speed;
            foreach (KeyValuePair<float, string> e in m_Pending.ToArray())
            {
                if (e.Key > m_ClipTime || !m_Pending.Remove(e)) continue;
                string what = e.Value;
                if (what[0] == '+' || what[0] == '-')
                {
                    Transform child = transform.Find(what.Substring(1));
                    if (child != null) child.gameObject.SetActive(what[0] == '+');
                    continue;
                }
                int colon = what.IndexOf(':');
                object arg = null;
                if (colon >= 0)
                {
                    string raw = what.Substring(colon + 1);
                    what = what.Substring(0, colon);
                    if (int.TryParse(raw, out int i)) arg = i;
                    else if (float.TryParse(raw, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float f)) arg = f;
                    else arg = raw;
                }
                if (!Lifecycle.SendMessage(gameObject, what, arg))
                    foreach (Transform child in transform) child.gameObject.BroadcastMessage(what, arg, SendMessageOptions.DontRequireReceiver);
            }
        }

        public void ResetTrigger(string name) { m_Triggers.Remove(name); }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        public bool playOnAwake = true;
        public bool bypassReverbZones;
        private bool m_Playing;
        private float m_StartTime;

        public bool isPlaying => m_Playing && clip != null && (loop || Time.unscaledTime - m_StartTime < clip.length);

        public void Play() { m_Playing = true; m_StartTime = Time.unscaledTime; }
        public void Stop() { m_Playing = false; }
        public void Pause() { m_Playing = false; }
        public void PlayOneShot(AudioClip oneShot, float volumeScale = 1f) { }

        private void OnEnable()
        {
            if (playOnAwake && clip != null) Play();
        }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 3.6f;
        public int cullingMask = -1;

        /// <summary>The first active camera tagged MainCamera, else the first active camera.</summary>
        public static Camera main
        {
            get
            {
                Camera any = null;
                foreach (Camera c in Object.FindObjectsOfType<Camera>())
                {
                    if (!c.isActiveAndEnabled) continue;
                    if (c.gameObject.CompareTag("MainCamera")) return c;
                    if (any == null) any = c;
                }
                return any;
            }
        }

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
    }
}
