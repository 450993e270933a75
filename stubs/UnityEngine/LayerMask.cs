// Stand-in for UnityEngine.LayerMask (Unity engine): NameToLayer over the project's layer names.
namespace UnityEngine {
    public struct LayerMask {
        // Unity's built-in layers plus the project's "Resolutions" layer.
        static readonly string[] layers = {
            "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null,
            null, null, "Resolutions"
        };

        // -1 for an unknown name.
        public static int NameToLayer(string layerName) {
            for (int i = 0; i < layers.Length; i++)
                if (layers[i] != null && layers[i] == layerName) return i;
            return -1;
        }
    }
}
