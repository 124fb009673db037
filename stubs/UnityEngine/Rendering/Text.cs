// Stand-in for Unity's TextMesh, GUIStyle and GUI (immediate-mode labels): state only, nothing is drawn.
namespace UnityEngine
{
    public class TextMesh : Component
    {
        public string text = "";
    }

    public class GUIStyle { }

    public static class GUI
    {
        public static Color color { get; set; } = Color.white;
        public static void Label(Rect position, string text) { }
        public static void Label(Rect position, string text, GUIStyle style) { }
    }
}
