// Stand-in for the engine (UnityEngine.UI): the UI controls the scripts fill in, holding what they set.
namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = string.Empty;
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
    }

    public class Slider : Behaviour
    {
        public float value;
    }

    public class InputField : Behaviour
    {
        public bool isFocused;
        public void Select() { }
        public void ActivateInputField() { isFocused = true; }
    }
}
