// Stand-in for Unity's Light and RenderSettings: state only.
namespace UnityEngine
{
    public class Light : Behaviour
    {
        public Color color = Color.white;
    }

    public static class RenderSettings
    {
        public static Material skybox { get; set; }
        public static Color ambientLight { get; set; }
        public static Color fogColor { get; set; }
        public static float fogEndDistance { get; set; } = 300f;
    }
}
