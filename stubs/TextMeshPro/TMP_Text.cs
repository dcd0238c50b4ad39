// Stands in for TextMesh Pro's TMP_Text, TextMeshProUGUI and ShaderUtilities (TMPro): texts keep their
// text, colour, size and their own font material; nothing is drawn.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_Text : MaskableGraphic
    {
        Material m_FontMaterial;

        public virtual string text { get; set; } = "";
        public float fontSize { get; set; } = 36f;

        // Like TextMesh Pro, the first read makes this text's own instance of its font material.
        public virtual Material fontMaterial
        {
            get => m_FontMaterial ??= new Material(Shader.Find("TextMeshPro/Mobile/Distance Field")) { name = "TMP Font Material (Instance)" };
            set => m_FontMaterial = value;
        }

        public void SetText(string sourceText) => text = sourceText;
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }

    public static class ShaderUtilities
    {
        // TextMesh Pro's shader property ids; the Material stand-in keys its values by property name.
        public static string ID_OutlineColor = "_OutlineColor";
    }
}
