// Stand-in for UnityEngine.HideInInspector (Unity engine): hides a field in the Inspector; the field is still serialized.
using System;

namespace UnityEngine {
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute {
    }
}
