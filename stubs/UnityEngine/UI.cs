// Stand-in for Unity's UI controls (UnityEngine.UI): the values the scripts set, nothing drawn.
namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
    }

    public class Slider : Component
    {
        public float maxValue = 1;
        public float value;
    }

    public class Image : Component
    {
        public Sprite sprite;
    }

    public class Button : Component
    {
        public bool interactable = true;
    }
}
