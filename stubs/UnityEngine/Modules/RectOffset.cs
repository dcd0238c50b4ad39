// Stands in for UnityEngine.RectOffset (Unity engine GUI module): the four edge offsets of a layout.
namespace UnityEngine
{
    public class RectOffset
    {
        public int left { get; set; }
        public int right { get; set; }
        public int top { get; set; }
        public int bottom { get; set; }
    }
}
