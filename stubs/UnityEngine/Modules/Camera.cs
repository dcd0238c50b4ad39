// Stands in for UnityEngine.Camera (Unity engine core module): draws nothing, but keeps its settings
// and converts between world, screen and viewport points with real projection maths.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        Rect m_Rect = new Rect(0f, 0f, 1f, 1f);

        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public int cullingMask { get; set; } = -1;
        public RenderTexture targetTexture { get; set; }

        // The enabled camera tagged "MainCamera"; of several, the one loaded last (a match's over the stadium's).
        public static Camera main
        {
            get
            {
                Camera main = null;
                foreach (Camera c in FindObjectsOfType<Camera>())
                    if (c.CompareTag("MainCamera")) main = c;
                return main;
            }
        }

        float TargetWidth => targetTexture != null ? targetTexture.width : Screen.width;
        float TargetHeight => targetTexture != null ? targetTexture.height : Screen.height;

        // Viewport rectangle, normalized (0..1) on the render target.
        public Rect rect { get => m_Rect; set => m_Rect = value; }

        public Rect pixelRect
        {
            get => new Rect(m_Rect.x * TargetWidth, m_Rect.y * TargetHeight, m_Rect.width * TargetWidth, m_Rect.height * TargetHeight);
            set => m_Rect = new Rect(value.x / TargetWidth, value.y / TargetHeight, value.width / TargetWidth, value.height / TargetHeight);
        }

        /// <summary>
        /// Read-only here and always the pixel rectangle's width over height, or 1 when that height
        /// is zero (1920 by 1080 gives about 1.78). Unity's Camera.aspect can also be assigned to
        /// override that ratio.
        /// </summary>
        public float aspect => pixelRect.height > 0f ? pixelRect.width / pixelRect.height : 1f;

        // Half height of the view at camera-space depth z.
        float HalfHeight(float z) => orthographic ? orthographicSize : Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * z;

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float hh = HalfHeight(local.z);
            float hw = hh * aspect;
            return new Vector3(0.5f + local.x / (2f * hw), 0.5f + local.y / (2f * hh), local.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float hh = HalfHeight(position.z);
            float hw = hh * aspect;
            var local = new Vector3((position.x - 0.5f) * 2f * hw, (position.y - 0.5f) * 2f * hh, position.z);
            return transform.position + transform.rotation * local;
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            Rect p = pixelRect;
            return new Vector3(p.x + v.x * p.width, p.y + v.y * p.height, v.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Rect p = pixelRect;
            return ViewportToWorldPoint(new Vector3((position.x - p.x) / p.width, (position.y - p.y) / p.height, position.z));
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 near = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
            Vector3 far = ScreenToWorldPoint(new Vector3(position.x, position.y, farClipPlane));
            return new Ray(near, far - near);
        }
    }
}
