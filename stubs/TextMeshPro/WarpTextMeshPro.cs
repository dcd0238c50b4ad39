// Stands in for WarpTextMeshPro, a TextMesh Pro add-on script that bends a text along a curve: it keeps
// the curve scale; nothing is drawn.
using UnityEngine;

namespace TMPro
{
    public class WarpTextMeshPro : MonoBehaviour
    {
        public float CurveScale = 1.0f;
    }
}
