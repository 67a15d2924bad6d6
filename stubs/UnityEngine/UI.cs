/*
 * Stand-in for Unity's UI package (UnityEngine.UI): the widgets that the game's scripts set and
 * read, as plain holders. A button's handler is a public method of a script, which the host calls
 * as a tap would.
 */
namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
        public int fontSize;
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
    }

    public class Button : Behaviour
    {
        /// <summary>The button's own Image, set by the scene.</summary>
        public Image image;
        public bool interactable = true;
    }

    public class Slider : Behaviour
    {
        public float value;
        public float maxValue = 1;
    }
}
