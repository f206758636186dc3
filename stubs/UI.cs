// Engine stand-in, not Unity: the UnityEngine.UI components that the game's scripts call. Nothing is
// drawn; the host's show and screen print their state, and its click runs a Button's listeners.
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Button : Behaviour
    {
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public class ButtonClickedEvent
        {
            readonly List<System.Action> listeners = new List<System.Action>();

            public int count
            {
                get { return listeners.Count; }
            }

            public void AddListener(System.Action call)
            {
                listeners.Add(call);
            }

            public void RemoveAllListeners()
            {
                listeners.Clear();
            }

            public void Invoke()
            {
                foreach (System.Action call in listeners.ToArray())
                {
                    call();
                }
            }
        }

        internal override string State()
        {
            return base.State() + " " + onClick.count + " listener(s)";
        }
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;

        internal override string State()
        {
            return base.State() + " " + sprite + " " + color;
        }
    }

    public class Text : Behaviour
    {
        public string text = "";

        internal override string State()
        {
            return base.State() + " '" + text.Replace("\n", "\\n") + "'";
        }
    }

    public class ScrollRect : Behaviour
    {
        public RectTransform content;
    }

    /// <summary>value stays between minValue and maxValue.</summary>
    public class Slider : Behaviour
    {
        float current;
        /// <summary>
        /// Changing minValue or maxValue here leaves the current value as it is, unlike Unity's
        /// Slider, which clamps value again to the new range.
        /// </summary>
        public float minValue, maxValue = 1f;

        public float value
        {
            get { return current; }
            set { current = Mathf.Clamp(value, minValue, maxValue); }
        }

        internal override string State()
        {
            return base.State() + " " + current.ToString("F2") + " of " + maxValue.ToString("F2");
        }
    }
}
