// Stand-in for Unity's UI (not Unity's code): Text reports each change on standard output; Image
// and Slider keep their values.
using System;

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        string shown = "";

        public string text
        {
            get { return shown; }
            set
            {
                if (value == shown)
                    return;
                shown = value;
                Engine.Report("[text] " + name + ": " + value);
            }
        }
    }

    public class Image : Behaviour
    {
        float fill = 1.0f;
        public Color color = new Color(1, 1, 1);

        public float fillAmount { get { return fill; } set { fill = Mathf.Clamp01(value); } }
    }

    public class Slider : Behaviour
    {
        float current;
        // What the scene wires to the slider's move.
        public Action<float> onValueChanged;

        public float value
        {
            get { return current; }
            set
            {
                if (value == current)
                    return;
                current = value;
                onValueChanged?.Invoke(value);
            }
        }
    }
}
