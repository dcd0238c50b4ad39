// Stands in for Odin Inspector's attributes (Sirenix.OdinInspector): inspector-only markers, no behaviour.
using System;

namespace Sirenix.OdinInspector
{
    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public class FoldoutGroupAttribute : Attribute
    {
        public string GroupName;
        public FoldoutGroupAttribute(string groupName) { GroupName = groupName; }
    }

    [AttributeUsage(AttributeTargets.All)]
    public class ShowInInspectorAttribute : Attribute
    {
    }
}
