// Engine stand-in, not Unity: the object model that the game's scripts call (Object, GameObject,
// Component, Behaviour, MonoBehaviour, Transform, RectTransform). It draws nothing and simulates no
// physics; Host runs the life cycle (Awake, OnEnable, Start, Update, OnGUI) frame by frame.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        /// <summary>Removes the object at the end of the frame in which the delay has passed.</summary>
        public static void Destroy(Object obj, float t = 0f)
        {
            Host.Destroy(obj, t);
        }

        /// <summary>A copy of the object with its children and its components' field values.</summary>
        public static GameObject Instantiate(GameObject original)
        {
            return Host.Clone(original, null);
        }

        public override string ToString()
        {
            return name;
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        internal bool active = true;
        internal readonly List<Component> components = new List<Component>();

        /// <summary>A RectTransform among the types makes the object's transform one, as in Unity.</summary>
        public GameObject(string name = "GameObject", params System.Type[] types)
        {
            this.name = name;
            Attach(types.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform());
            Host.roots.Add(transform);
        }

        public Transform transform
        {
            get { return (Transform)components[0]; }
        }

        public bool activeSelf
        {
            get { return active; }
        }

        public bool activeInHierarchy
        {
            get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            active = value;
            if (!was && activeInHierarchy)
            {
                Host.Wake(this);
            }
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = Attach(new T());
            if (component is MonoBehaviour behaviour && activeInHierarchy)
            {
                Host.Awaken(behaviour);
            }
            return component;
        }

        internal T Attach<T>(T component) where T : Component
        {
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        /// <summary>Calls the method by name, private ones too, on every script of the object.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            if (!Host.Send(this, methodName, value))
            {
                Debug.Log("SendMessage " + methodName + " has no receiver!");
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public string tag
        {
            get { return gameObject.tag; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        internal Component Copy()
        {
            return (Component)MemberwiseClone();
        }

        /// <summary>What the host's show and screen print of this component.</summary>
        internal virtual string State()
        {
            return GetType().Name;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;

        internal override string State()
        {
            return GetType().Name + (enabled ? "" : " (disabled)");
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public void Invoke(string methodName, float time)
        {
            Host.Schedule(this, methodName, time);
        }

        public void CancelInvoke(string methodName)
        {
            Host.CancelInvoke(this, methodName);
        }

        /// <summary>Runs to the first yield at once; a WaitForSeconds or null resumes it later.</summary>
        public void StartCoroutine(IEnumerator routine)
        {
            Host.Resume(this, routine);
        }

        /// <summary>The script's name and its public numbers, flags and strings.</summary>
        internal override string State()
        {
            return base.State() + string.Concat(GetType().GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)
                .Where(f => f.FieldType.IsPrimitive || f.FieldType == typeof(string)).Select(f => " " + f.Name + "=" + f.GetValue(this)));
        }
    }

    /// <summary>position is the parent's position plus localPosition: no rotation or scale is applied.</summary>
    public class Transform : Component
    {
        Transform parentTransform;
        Vector3 angles;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);

        /// <summary>Kept between 0 and 360, as Unity reports them.</summary>
        public Vector3 localEulerAngles
        {
            get { return angles; }
            set { angles = new Vector3(Wrap(value.x), Wrap(value.y), Wrap(value.z)); }
        }

        static float Wrap(float degrees)
        {
            return (degrees % 360f + 360f) % 360f;
        }

        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
            set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
        }

        /// <summary>Setting the parent keeps the world position.</summary>
        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                Vector3 world = position;
                (parentTransform == null ? Host.roots : parentTransform.children).Remove(this);
                parentTransform = value;
                (value == null ? Host.roots : value.children).Add(this);
                position = world;
            }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }
    }

    public class RectTransform : Transform
    {
    }
}
