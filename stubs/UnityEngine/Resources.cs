// Stand-in for UnityEngine.Resources (Unity engine): assets registered by the host under their Resources paths.
using System.Collections.Generic;

namespace UnityEngine {
    public static class Resources {
        internal static List<KeyValuePair<string, Object>> s_Assets = new List<KeyValuePair<string, Object>>();

        public static Object Load(string path) {
            foreach (var p in s_Assets) if (p.Key == path) return p.Value;
            return null;
        }

        /// <summary>
        /// A path that names one asset gives an empty array here, while Unity returns that asset.
        /// </summary>
        public static Object[] LoadAll(string path) {
            string prefix = path.EndsWith("/") ? path : path + "/";
            var list = new List<Object>();
            foreach (var p in s_Assets) if (p.Key.StartsWith(prefix)) list.Add(p.Value);
            return list.ToArray();
        }
    }
}
