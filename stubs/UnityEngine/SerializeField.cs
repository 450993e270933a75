// Stand-in for UnityEngine.SerializeField (Unity engine): marks a non-public field as serialized (copied by Instantiate).
using System;

namespace UnityEngine {
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute {
    }
}
