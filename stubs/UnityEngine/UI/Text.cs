// A stand-in for the Unity engine: a UI text holds its string; nothing is rendered.
namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
    }
}
