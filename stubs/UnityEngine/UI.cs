// A plain stand-in for the Unity engine's UI: texts, images, buttons and input fields as plain data.
namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = "";
        public TextGenerator cachedTextGenerator { get { return new TextGenerator { lineCount = text.Split('\n').Length }; } }
    }

    public class TextGenerator
    {
        public int lineCount;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1;
    }

    public class Button : Behaviour { }

    public class InputField : Behaviour
    {
        public bool interactable = true;
    }
}
