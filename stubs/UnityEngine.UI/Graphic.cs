// Stands in for UnityEngine.UI.Graphic, MaskableGraphic, Image, RawImage and Text (Unity UI): they
// keep their sprite, texture, text, colour and material; nothing is drawn.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Graphic : UIBehaviour
    {
        static Material s_DefaultMaterial;
        Material m_Material;

        public virtual Color color { get; set; } = Color.white;
        public RectTransform rectTransform => transform as RectTransform;
        /// <summary>
        /// One plain material is shared by every graphic here, whereas Unity returns the canvas's
        /// default UI material.
        /// </summary>
        public virtual Material defaultMaterial => s_DefaultMaterial ??= new Material { name = "Default UI Material" };
        public virtual Material material { get => m_Material ?? defaultMaterial; set => m_Material = value; }
    }

    public class MaskableGraphic : Graphic
    {
        public virtual void RecalculateMasking() { }
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite { get; set; }
        public float fillAmount { get => m_FillAmount; set => m_FillAmount = Mathf.Clamp01(value); }
        float m_FillAmount = 1f;
        public bool preserveAspect { get; set; }
    }

    public class RawImage : MaskableGraphic
    {
        public Texture texture { get; set; }
    }

    public class Text : MaskableGraphic
    {
        public virtual string text { get; set; } = "";
    }
}
