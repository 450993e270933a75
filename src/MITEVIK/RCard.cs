/*
 * Plain data component for a card: its rarity, name, text, artwork and four stats. The four magnet
 * sprites are public but hidden from the inspector.
 */
using UnityEngine;

namespace MITEVIK
{
    public class RCard : MonoBehaviour
    {
        public Rarity rarity;
        public string cardName;
        public string snippet;
       
        public Sprite avatar;
        public Sprite background;
        public Sprite type;
        public Stats stat1;
        public Stats stat2;
        public Stats stat3;
        public Stats stat4;
        [HideInInspector] public Sprite magnet1;
        [HideInInspector] public Sprite magnet2;
        [HideInInspector] public Sprite magnet3;
        [HideInInspector] public Sprite magnet4;
    }
}
