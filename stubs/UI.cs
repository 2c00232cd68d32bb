// A plain stand-in for the Unity engine's UI and events: controls keep their values and fire their
// events as the scripts expect; nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public class UnityEvent
    {
        [SerializeField]
        private List<UnityAction> calls = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            calls.Add(call);
        }

        public void Invoke()
        {
            foreach (UnityAction call in calls.ToArray())
            {
                call();
            }
        }
    }

    [Serializable]
    public class UnityEvent<T0>
    {
        [SerializeField]
        private List<UnityAction<T0>> calls = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call)
        {
            calls.Add(call);
        }

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in calls.ToArray())
            {
                call(arg0);
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = string.Empty;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Button : Behaviour
    {
        public UnityEvent onClick = new UnityEvent();
    }

    public class InputField : Behaviour
    {
        public string text = string.Empty;
        public UnityEvent<string> onEndEdit = new UnityEvent<string>();
    }

    /// <summary>
    /// A control whose new value fires onValueChanged.
    /// </summary>
    public class ValueControl<T> : Behaviour
    {
        [SerializeField]
        private T current;
        public UnityEvent<T> onValueChanged = new UnityEvent<T>();

        protected T Get()
        {
            return current;
        }

        protected void Set(T value)
        {
            if (!EqualityComparer<T>.Default.Equals(current, value))
            {
                current = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class Toggle : ValueControl<bool>
    {
        public bool isOn
        {
            get { return Get(); }
            set { Set(value); }
        }
    }

    public class Slider : ValueControl<float>
    {
        public float value
        {
            get { return Get(); }
            // Any float is kept, unlike Unity's slider, which clamps to minValue and maxValue (0
            // to 1 by default).
            set { Set(value); }
        }
    }

    public class Dropdown : ValueControl<int>
    {
        [Serializable]
        public class OptionData
        {
            public string text;

            public OptionData()
            {
            }

            public OptionData(string text)
            {
                this.text = text;
            }
        }

        public List<OptionData> options = new List<OptionData>();
        public Text captionText;

        /// <summary>
        /// A new value, kept within the options, shows its option in the caption.
        /// </summary>
        public int value
        {
            get { return Get(); }
            set
            {
                value = Math.Max(0, Math.Min(value, options.Count - 1));
                if (value != Get())
                {
                    // A null captionText throws here when the value changes, unlike Unity's
                    // dropdown, which skips a missing caption.
                    captionText.text = options[value].text;
                }
                Set(value);
            }
        }
    }

    public class ScrollRect : Behaviour
    {
        public float horizontalNormalizedPosition;
    }
}
