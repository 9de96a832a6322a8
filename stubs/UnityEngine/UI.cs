// Stand-in for the Unity engine, not Unity: the UI components that the scripts use.
namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
    }

    public class Image : Component
    {
    }
}
