// Stands in for UnityEngine.UI.ScrollRect and GridLayoutGroup (Unity UI): the scroll view keeps its
// position and velocity (nothing scrolls by itself); the grid keeps its layout settings.
namespace UnityEngine.UI
{
    public class ScrollRect : EventSystems.UIBehaviour
    {
        public Vector2 velocity { get; set; }
        public float verticalNormalizedPosition { get; set; }
        public void StopMovement() => velocity = Vector2.zero;
    }

    public abstract class LayoutGroup : EventSystems.UIBehaviour
    {
        public RectOffset padding { get; set; } = new RectOffset();
    }

    public class GridLayoutGroup : LayoutGroup
    {
        public Vector2 cellSize { get; set; } = new Vector2(100f, 100f);
        public Vector2 spacing { get; set; }
        public int constraintCount { get; set; } = 2;
    }
}
