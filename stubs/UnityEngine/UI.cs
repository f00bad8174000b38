// Stand-in for the Unity engine (not the engine's own code): UI components and events. Nothing is drawn;
// the host wires buttons and dropdowns to the scripts' handlers through their UnityEvents.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => listeners.Add(call);

        public void Invoke()
        {
            foreach (var call in listeners.ToArray()) call();
        }
    }

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) => listeners.Add(call);

        public void Invoke(T0 arg0)
        {
            foreach (var call in listeners.ToArray()) call(arg0);
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour
    {
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;
    using UnityEngine.EventSystems;

    public class Graphic : UIBehaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        float m_fill = 1f;

        public float fillAmount { get => m_fill; set => m_fill = Mathf.Clamp(value, 0f, 1f); }
    }

    public class Slider : UIBehaviour
    {
        public float minValue = 0f, maxValue = 1f;
        float m_value;

        /// <summary>
        /// Setting the value raises no event here. Unity's Slider fires onValueChanged when the
        /// value changes.
        /// </summary>
        public float value { get => m_value; set => m_value = Mathf.Clamp(value, minValue, maxValue); }
    }

    public class Button : UIBehaviour
    {
        public UnityEvent onClick { get; } = new UnityEvent();
    }

    public class Dropdown : UIBehaviour
    {
        public class OptionData
        {
            public string text;

            public OptionData(string text) => this.text = text;
        }

        int m_value;
        public List<OptionData> options = new List<OptionData>();

        public UnityEvent<int> onValueChanged { get; } = new UnityEvent<int>();

        /// <summary>Kept within the options; a change raises onValueChanged.</summary>
        public int value
        {
            get => m_value;
            set
            {
                value = (int)Mathf.Clamp(value, 0, options.Count - 1);
                if (value == m_value) return;
                m_value = value;
                onValueChanged.Invoke(value);
            }
        }
    }
}
