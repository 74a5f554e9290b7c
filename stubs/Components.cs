// Stand-in for the engine's built-in components (Camera, Light, Renderer, Material, AudioSource,
// Animator, GUIText): they keep their values for the game's scripts and the host; nothing is drawn
// or heard. Not the real engine.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        public static Camera main
        {
            get
            {
                foreach (GameObject go in EngineHost.objects)
                    if (go.activeInHierarchy && go.CompareTag("MainCamera") && go.GetComponent(typeof(Camera)) is Camera c && c.enabled) return c;
                return null;
            }
        }
        // Orthographic projection over the whole screen: the screen centre is the camera's position.
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float aspect = (float)Screen.width / Screen.height;
            float vx = position.x / Screen.width * 2 - 1, vy = position.y / Screen.height * 2 - 1;
            return transform.position + transform.rotation * new Vector3(vx * orthographicSize * aspect, vy * orthographicSize, position.z);
        }
        public Ray ScreenPointToRay(Vector3 position)
        {
            return new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, 0)), transform.forward);
        }
    }

    public class Light : Behaviour { }

    public class Material : Object
    {
        public Material(string name) { this.name = name; }
    }

    public class Renderer : Component
    {
        [SerializeField] internal bool m_Enabled = true;
        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        public Material sharedMaterial;
    }

    public class MeshRenderer : Renderer { }

    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; Debug.Log("Sound " + gameObject.name); }
    }

    public struct AnimatorStateInfo
    {
        public int shortNameHash;
        public int fullPathHash;
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        AnimatorStateInfo state;

        // FNV-1a over the UTF-16 code units: the same value in every run.
        public static int StringToHash(string name)
        {
            uint h = 2166136261;
            foreach (char c in name) { h ^= c; h *= 16777619; }
            return (int)h;
        }
        public void SetBool(string name, bool value) { parameters[name] = value; }
        public void SetFloat(string name, float value) { parameters[name] = value; }
        public void SetTrigger(string name) { parameters[name] = true; }
        public bool GetBool(string name) { return parameters.TryGetValue(name, out object v) && v is bool b && b; }

        // The controller asset is not here: the host plays the states as the controller would.
        public void Play(string stateName)
        {
            string full = stateName.Contains(".") ? stateName : "Base Layer." + stateName;
            state = new AnimatorStateInfo { shortNameHash = StringToHash(full.Substring(full.LastIndexOf('.') + 1)), fullPathHash = StringToHash(full) };
        }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return state; }
    }

    public class GUIText : Behaviour
    {
        public string text = string.Empty;
        public Color color = Color.white;
        public int fontSize;

        // The text's rectangle on the screen: its viewport position times the screen size is the
        // upper-left corner; the size follows the text and the font size.
        public bool HitTest(Vector3 screenPosition)
        {
            if (!enabled || !gameObject.activeInHierarchy) return false;
            int size = fontSize > 0 ? fontSize : 16;
            string[] lines = (text ?? string.Empty).Split('\n');
            int longest = 0;
            foreach (string l in lines) longest = Math.Max(longest, l.Length);
            Vector3 p = transform.position;
            float left = p.x * Screen.width, top = p.y * Screen.height;
            float width = longest * size * 0.6f, height = lines.Length * size;
            return screenPosition.x >= left && screenPosition.x <= left + width && screenPosition.y <= top && screenPosition.y >= top - height;
        }
    }
}
