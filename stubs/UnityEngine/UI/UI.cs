// Stand-in for Unity's UI (UnityEngine.UI: Graphic, Text, Image, Selectable, Button, Toggle,
// InputField, Dropdown): the widgets keep their values and raise their events; nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool> { }

        public ToggleEvent onValueChanged = new ToggleEvent();

        bool on;

        // Setting a new value raises onValueChanged with it.
        public bool isOn
        {
            get { return on; }
            set
            {
                if (on == value) return;
                on = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class InputField : Selectable
    {
        public class SubmitEvent : UnityEvent<string> { }
        public class OnChangeEvent : UnityEvent<string> { }

        // Raised when an edit ends (the host ends a typed edit with it).
        public SubmitEvent onEndEdit = new SubmitEvent();
        public OnChangeEvent onValueChanged = new OnChangeEvent();

        string current = "";

        // Setting a new text raises onValueChanged with it.
        public string text
        {
            get { return current; }
            set
            {
                string v = value ?? "";
                if (current == v) return;
                current = v;
                onValueChanged.Invoke(v);
            }
        }
    }

    public class Dropdown : Selectable
    {
        public class OptionData
        {
            public string text;
            public Sprite image;

            public OptionData() { }

            public OptionData(string text) { this.text = text; }
        }

        public class DropdownEvent : UnityEvent<int> { }

        public DropdownEvent onValueChanged = new DropdownEvent();

        // The Text that shows the chosen option (assigned by the page or the host).
        public Text captionText;

        public List<OptionData> options = new List<OptionData>();

        int chosen;

        // The chosen option's index. Setting another one clamps it to the options, shows it in
        // captionText and raises onValueChanged.
        public int value
        {
            get { return chosen; }
            set
            {
                if (value == chosen || options.Count == 0) return;
                chosen = Math.Clamp(value, 0, options.Count - 1);
                RefreshShownValue();
                onValueChanged.Invoke(chosen);
            }
        }

        public void RefreshShownValue()
        {
            if (captionText != null)
                captionText.text = chosen < options.Count ? options[chosen].text : "";
        }
    }
}
