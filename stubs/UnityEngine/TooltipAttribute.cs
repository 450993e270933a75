// Stand-in for UnityEngine.TooltipAttribute (Unity engine): an Inspector tooltip; no effect here.
using System;

namespace UnityEngine {
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class TooltipAttribute : Attribute {
        public TooltipAttribute(string tooltip) {
        }
    }
}
