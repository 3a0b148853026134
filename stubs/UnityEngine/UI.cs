// Stand-in for Unity's UI (UnityEngine.UI): widgets hold their values and raise their events;
// layout and drawing do nothing.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public abstract class Graphic : Behaviour
    {
        public bool IsDestroyed() { return destroyed; }

        public Color color { get; set; } = Color.white;
        public bool raycastTarget { get; set; } = true;
    }

    public class Text : Graphic
    {
        public string text { get; set; } = "";
    }

    public class Image : Graphic
    {
        private Sprite overridden;

        public Sprite sprite { get; set; }

        /// <summary>Shown in place of sprite while set; reads as sprite when not.</summary>
        public Sprite overrideSprite { get { return overridden ?? sprite; } set { overridden = value; } }
        public float fillAmount { get; set; } = 1;

        public void SetNativeSize() { }
    }

    public class RawImage : Graphic
    {
        public Texture texture { get; set; }
    }

    public class Selectable : Behaviour
    {
        public bool interactable { get; set; } = true;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick { get; private set; } = new ButtonClickedEvent();
    }

    public class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool> { }

        internal bool on;

        public ToggleEvent onValueChanged { get; private set; } = new ToggleEvent();

        public bool isOn
        {
            get { return on; }
            set
            {
                if (on != value)
                {
                    on = value;
                    onValueChanged.Invoke(value);
                }
            }
        }
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float> { }

        private float current;

        public SliderEvent onValueChanged { get; private set; } = new SliderEvent();
        /// <summary>
        /// Changing minValue or maxValue here leaves value as it is, unlike Unity's Slider, which
        /// clamps the current value again to the new range; in this stub only the value setter
        /// clamps.
        /// </summary>
        public float minValue { get; set; }
        public float maxValue { get; set; } = 1;

        public float value
        {
            get { return current; }
            set
            {
                float clamped = System.Math.Min(maxValue, System.Math.Max(minValue, value));
                if (current != clamped)
                {
                    current = clamped;
                    onValueChanged.Invoke(clamped);
                }
            }
        }
    }

    public class ScrollRect : Behaviour { }

    public class InputField : Selectable
    {
        public class OnChangeEvent : UnityEvent<string> { }

        public class SubmitEvent : UnityEvent<string> { }

        private string current = "";

        public OnChangeEvent onValueChanged { get; private set; } = new OnChangeEvent();
        public SubmitEvent onEndEdit { get; private set; } = new SubmitEvent();

        public string text
        {
            get { return current; }
            set
            {
                value = value ?? "";
                if (current != value)
                {
                    current = value;
                    onValueChanged.Invoke(value);
                }
            }
        }
    }

    public class Dropdown : Selectable
    {
        public class OptionData
        {
            public OptionData(string text) { this.text = text; }

            public string text { get; set; }
        }

        public class DropdownEvent : UnityEvent<int> { }

        private int current;

        public List<OptionData> options { get; set; } = new List<OptionData>();
        public DropdownEvent onValueChanged { get; private set; } = new DropdownEvent();

        public int value
        {
            get { return current; }
            set
            {
                // Any index is stored here, even one past the end of options, unlike Unity's
                // Dropdown, which clamps value into the range of its options.
                if (current != value)
                {
                    current = value;
                    onValueChanged.Invoke(value);
                }
            }
        }

        public void AddOptions(List<string> texts)
        {
            texts.ForEach(t => options.Add(new OptionData(t)));
        }
    }

    public static class LayoutRebuilder
    {
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot) { }
    }
}
