/*
 * Stand-in for Unity's UI package (it is not Unity's code): the parts the scripts set and read.
 * Nothing is drawn; the host's "show" command prints them.
 */
namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text { get; set; } = "";
        public Color color { get; set; } = new Color(0, 0, 0);
    }

    public class Image : Behaviour
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = new Color(1, 1, 1);
    }

    public class Button : Behaviour { }

    public class Slider : Behaviour
    {
        private float current;
        public float minValue { get; set; }
        public float maxValue { get; set; } = 1f;
        // Kept within minValue..maxValue, as the engine's slider does.
        public float value
        {
            get { return current; }
            set { current = value < minValue ? minValue : value > maxValue ? maxValue : value; }
        }
    }
}
