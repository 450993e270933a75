/*
 * Switches a portrait Image between expression sprites chosen by name.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace MITEVIK {
  public class Richard : MonoBehaviour {
    public Image img;
    public Sprite[] expressions;
    public AudioClip[] sounds;

    static private Dictionary<string, int> qd;

    /// <summary>
    /// Matching ignores case, and an unrecognized name leaves the sprite unchanged. Each case casts
    /// an ExpressionType value to an index, so the expressions array must be ordered to match those
    /// values.
    /// </summary>
    public void expressionIs(string tExpression)
    {
      switch (tExpression.ToLower())
      {
        case "default":
          img.sprite = expressions[(int)ExpressionType.DEFAULT];
          break;
        case "embarrassed":
          img.sprite = expressions[(int)ExpressionType.EMBARRASSED];
          break;
        case "evil":
          img.sprite = expressions[(int)ExpressionType.EVIL];
          break;
        case "excited":
          img.sprite = expressions[(int)ExpressionType.EXCITED];
          break;
      }
    }
  }
}
