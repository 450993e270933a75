// Stand-in for LeanTween's LTDescr (Dented Pixel tween asset, global namespace): one running tween; stepped by LeanTween.
using System;
using UnityEngine;

public class LTDescr {
    internal enum Kind { Move, MoveX, MoveAnchored }

    public Action onComplete;

    internal GameObject gameObject;
    internal RectTransform rect;
    internal Kind kind;
    internal Vector3 from;
    internal Vector3 to;
    internal float time;
    internal float passed;
    internal LeanTweenType ease = LeanTweenType.linear;

    public LTDescr setEase(LeanTweenType easeType) {
        ease = easeType;
        return this;
    }

    // Advances by dt; returns true when the tween has reached its end (target set exactly).
    internal bool Step(float dt) {
        passed += dt;
        bool done = time <= 0f || passed >= time;
        float t = done ? 1f : Ease(passed / time);
        Apply(done ? to : new Vector3(from.x + (to.x - from.x) * t, from.y + (to.y - from.y) * t, from.z + (to.z - from.z) * t));
        return done;
    }

    void Apply(Vector3 v) {
        switch (kind) {
            case Kind.Move:
                gameObject.transform.position = v;
                break;
            case Kind.MoveX:
                Vector3 p = gameObject.transform.position;
                gameObject.transform.position = new Vector3(v.x, p.y, p.z);
                break;
            case Kind.MoveAnchored:
                rect.anchoredPosition = new Vector2(v.x, v.y);
                break;
        }
    }

    float Ease(float t) {
        switch (ease) {
            case LeanTweenType.easeOutSine: return (float)Math.Sin(t * Math.PI / 2);
            case LeanTweenType.easeInSine: return 1f - (float)Math.Cos(t * Math.PI / 2);
            case LeanTweenType.easeOutExpo: return 1f - (float)Math.Pow(2, -10 * t);
            // Other ease types run linear in this stub, unlike LeanTween, which implements each of
            // them.
            default: return t;
        }
    }
}
