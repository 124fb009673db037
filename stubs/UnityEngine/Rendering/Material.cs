// Stand-in for Unity's Material and Shader: state only. A material keeps its shader and its colour and float properties by
// name (color is "_Color"; a colour never set reads white, a float 0); Shader.Find names a shader, SetGlobalMatrix keeps it.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        Dictionary<string, Color> colors = new Dictionary<string, Color>();
        Dictionary<string, float> floats = new Dictionary<string, float>();
        internal Renderer owner;

        internal Material() { }

        public Material(Material source)
        {
            if (source == null) return;
            name = source.name;
            shader = source.shader;
            CopyPropertiesFromMaterial(source);
        }

        public Shader shader { get; set; }
        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }

        public Color GetColor(string propertyName) { return colors.TryGetValue(propertyName, out Color c) ? c : Color.white; }
        public void SetColor(string propertyName, Color value) { colors[propertyName] = value; }
        public float GetFloat(string propertyName) { return floats.TryGetValue(propertyName, out float f) ? f : 0f; }
        public void SetFloat(string propertyName, float value) { floats[propertyName] = value; }

        public void CopyPropertiesFromMaterial(Material mat)
        {
            colors = new Dictionary<string, Color>(mat.colors);
            floats = new Dictionary<string, float>(mat.floats);
        }
    }

    public sealed class Shader : Object
    {
        static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();
        internal static readonly Dictionary<string, Matrix4x4> globalMatrices = new Dictionary<string, Matrix4x4>();

        Shader() { }

        public static Shader Find(string name)
        {
            if (!shaders.TryGetValue(name, out Shader s)) shaders[name] = s = new Shader { name = name };
            return s;
        }

        public static void SetGlobalMatrix(string name, Matrix4x4 value) { globalMatrices[name] = value; }
    }
}
