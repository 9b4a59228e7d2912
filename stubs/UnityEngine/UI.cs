/*
 * Stands in for Unity's UI (UnityEngine.UI), its events (UnityEngine.Events) and pointer clicks
 * (UnityEngine.EventSystems): only state and listeners, as nothing is drawn here.
 */
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => listeners.Add(call);

        public void RemoveAllListeners() => listeners.Clear();

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray())
            {
                call();
            }
        }
    }

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) => listeners.Add(call);

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in listeners.ToArray())
            {
                call(arg0);
            }
        }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
    }

    public class Button : Behaviour
    {
        public UnityEvent onClick = new UnityEvent();
    }

    public class Slider : Behaviour
    {
        float current;

        /// <summary>
        /// These are plain fields here, so changing a bound leaves value where it was, where
        /// Unity's slider clamps its value to the new range at once.
        /// </summary>
        public float minValue;
        public float maxValue = 1;
        public bool wholeNumbers;

        public UnityEvent<float> onValueChanged = new UnityEvent<float>();

        /// <summary>A value is kept within the range, rounded for whole numbers; a new one calls
        /// onValueChanged, as Unity's slider does.</summary>
        public float value
        {
            get => current;
            set
            {
                float kept = Math.Clamp(value, minValue, maxValue);
                if (wholeNumbers)
                {
                    kept = MathF.Round(kept);
                }
                if (kept != current)
                {
                    current = kept;
                    onValueChanged.Invoke(kept);
                }
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public GameObject selectedObject { get; set; }
    }

    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }
}
