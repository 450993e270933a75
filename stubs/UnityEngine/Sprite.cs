// Stand-in for UnityEngine.Sprite (Unity engine): an art asset; here a named blank placeholder.
namespace UnityEngine {
    public class Sprite : Object {
        // Host: a placeholder sprite with the asset's name.
        public Sprite(string name) {
            this.name = name;
        }
    }
}
