// Stand-in for UnityEngine.SpriteRenderer (Unity engine): the sprite, tint and flip of a 2D object.
namespace UnityEngine {
    public class SpriteRenderer : Renderer {
        Sprite spriteValue;
        Color colorValue = Color.white;
        bool flipXValue;

        public Sprite sprite {
            get { return spriteValue; }
            set { spriteValue = value; }
        }

        public Color color {
            get { return colorValue; }
            set { colorValue = value; }
        }

        public bool flipX {
            get { return flipXValue; }
            set { flipXValue = value; }
        }
    }
}
