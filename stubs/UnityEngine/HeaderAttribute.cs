// Stand-in for UnityEngine.HeaderAttribute (Unity engine): an Inspector heading; no effect here.
using System;

namespace UnityEngine {
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class HeaderAttribute : Attribute {
        public HeaderAttribute(string header) {
        }
    }
}
