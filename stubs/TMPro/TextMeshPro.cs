// Stand-in for TextMesh Pro (TMPro): TMP_Text and the 3D TextMeshPro component keep their text and colour
// (the colour is Graphic's); nothing is drawn.
using UnityEngine.UI;

namespace TMPro
{
    public abstract class TMP_Text : MaskableGraphic
    {
        public string text = "";
    }

    public class TextMeshPro : TMP_Text { }
}
