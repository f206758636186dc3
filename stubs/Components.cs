// Engine stand-in, not Unity: the built-in components and assets that the game's scripts call.
// Nothing is rendered or simulated: a Rigidbody only keeps the velocity that forces and the host set,
// an AudioSource prints the clip it plays, and GUI keeps the labels of the last frame for the host.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        /// <summary>The active camera tagged "MainCamera".</summary>
        public static Camera main
        {
            get { return Host.Objects().Where(o => o.activeInHierarchy && o.tag == "MainCamera").Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null); }
        }

        internal override string State()
        {
            return base.State() + " size " + orthographicSize.ToString("F2");
        }
    }

    public enum ForceMode
    {
        Force,
        Acceleration,
        Impulse,
        VelocityChange
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;
        public float mass = 1f;

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            velocity += Change(force, mode);
        }

        public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
        {
            angularVelocity += Change(torque, mode);
        }

        /// <summary>Force and Acceleration act for one fixed step; Impulse and Force divide by the mass.</summary>
        Vector3 Change(Vector3 amount, ForceMode mode)
        {
            float step = mode == ForceMode.Force || mode == ForceMode.Acceleration ? Time.fixedDeltaTime : 1f;
            return amount * (mode == ForceMode.Force || mode == ForceMode.Impulse ? step / mass : step);
        }

        internal override string State()
        {
            return "Rigidbody velocity " + velocity + " spin " + angularVelocity;
        }
    }

    /// <summary>A disabled collider takes part in no trigger or collision event.</summary>
    public class Collider : Behaviour
    {
    }

    public class BoxCollider : Collider
    {
    }

    public class MeshCollider : Collider
    {
    }

    public class Collision
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }
    }

    public class Renderer : Behaviour
    {
        public Material material;

        internal override string State()
        {
            return base.State() + (material == null ? "" : " material " + material.name + " " + material.color + (material.mainTexture == null ? "" : " texture " + material.mainTexture.name));
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SpriteRenderer : Renderer
    {
    }

    public class Material : Object
    {
        public Color color = Color.white;
        public Texture mainTexture;
    }

    public class Texture : Object
    {
    }

    public class Sprite : Object
    {
        public Texture texture;
    }

    public class TextMesh : Component
    {
        public string text = "";

        internal override string State()
        {
            return "TextMesh '" + text + "'";
        }
    }

    public class Animator : Behaviour
    {
        readonly SortedDictionary<string, bool> bools = new SortedDictionary<string, bool>();

        public void SetBool(string name, bool value)
        {
            bools[name] = value;
        }

        internal override string State()
        {
            return base.State() + string.Concat(bools.Select(b => " " + b.Key + "=" + b.Value));
        }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip)
        {
            Host.output("sound " + clip.name);
        }
    }

    public enum TextAnchor
    {
        UpperLeft,
        MiddleCenter
    }

    public class GUIStyleState
    {
        public Color textColor;
    }

    public class GUIStyle
    {
        public GUIStyleState normal = new GUIStyleState();
        public TextAnchor alignment;
        public int fontSize;

        public GUIStyle()
        {
        }

        public GUIStyle(GUIStyle other)
        {
            normal.textColor = other.normal.textColor;
            alignment = other.alignment;
            fontSize = other.fontSize;
        }
    }

    public class GUISkin
    {
        public GUIStyle label = new GUIStyle();
    }

    /// <summary>Draws nothing: a label is kept, with the colour it is drawn in, until the next frame.</summary>
    public static class GUI
    {
        public delegate void WindowFunction(int id);

        public static GUISkin skin = new GUISkin();
        public static Color color = Color.white;
        internal static readonly List<string> labels = new List<string>();

        public static Rect Window(int id, Rect clientRect, WindowFunction func, string text)
        {
            func(id);
            return clientRect;
        }

        public static void Label(Rect position, string text, GUIStyle style)
        {
            labels.Add("GUI label '" + text + "' " + color);
        }

        public static void DragWindow(Rect position)
        {
        }
    }
}
