// Stands in for UnityEngine.Canvas, RenderMode and RectTransformUtility (Unity engine UI module):
// the canvas keeps its settings; RectTransformUtility maps screen points onto a RectTransform's
// plane with real maths.
namespace UnityEngine
{
    public enum RenderMode { ScreenSpaceOverlay = 0, ScreenSpaceCamera = 1, WorldSpace = 2 }

    [RequireComponent(typeof(RectTransform))]
    public class Canvas : Behaviour
    {
        public RenderMode renderMode { get; set; }
        public Camera worldCamera { get; set; }
        public float planeDistance { get; set; } = 100f;

        public static void ForceUpdateCanvases() { }
    }

    public class RectTransformUtility
    {
        // With no camera (an overlay canvas) screen points are world points on the canvas.
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = Vector2.zero;
            Vector3 world;
            if (cam == null)
                world = new Vector3(screenPoint.x, screenPoint.y, rect.position.z);
            else
            {
                Ray ray = cam.ScreenPointToRay(screenPoint);
                Vector3 normal = rect.rotation * Vector3.back;
                float denom = Vector3.Dot(ray.direction, normal);
                if (Mathf.Abs(denom) < 1e-6f) return false;
                float t = Vector3.Dot(rect.position - ray.origin, normal) / denom;
                if (t < 0f) return false;
                world = ray.GetPoint(t);
            }
            localPoint = rect.InverseTransformPoint(world);
            return true;
        }
    }
}
