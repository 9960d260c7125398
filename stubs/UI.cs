// Stand-in for Unity's UI package (UnityEngine.UI): the text, button and image components that the
// scripts set, with no drawing. Button.Select makes it the one selected button, as the event system does.
namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
        public override string ToString() => $"Text \"{text}\"";
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
        public override string ToString() => "Image sprite=" + sprite;
    }

    public class Button : Behaviour
    {
        static Button selected;
        public void Select() => selected = this;
        public bool IsSelected => selected == this;
        public override string ToString() => IsSelected ? "Button selected" : "Button";
    }
}
