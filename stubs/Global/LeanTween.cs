// Stand-in for LeanTween (Dented Pixel tween asset, global namespace): moves objects over scaled time with easing, stepped once per frame.
using System.Collections.Generic;
using UnityEngine;

public static class LeanTween {
    static readonly List<LTDescr> tweens = new List<LTDescr>();

    static LeanTween() {
        Host.LateFrame += Update;
        Host.Resetting += () => { tweens.Clear(); };
    }

    public static LTDescr move(GameObject gameObject, Vector3 to, float time) {
        return Add(new LTDescr { gameObject = gameObject, kind = LTDescr.Kind.Move, from = gameObject.transform.position, to = to, time = time });
    }

    // Tweens the RectTransform's anchoredPosition.
    public static LTDescr move(RectTransform rectTransform, Vector3 to, float time) {
        Vector2 a = rectTransform.anchoredPosition;
        return Add(new LTDescr { gameObject = rectTransform.gameObject, rect = rectTransform, kind = LTDescr.Kind.MoveAnchored,
            from = new Vector3(a.x, a.y, 0f), to = to, time = time });
    }

    public static LTDescr moveX(GameObject gameObject, float to, float time) {
        Vector3 p = gameObject.transform.position;
        return Add(new LTDescr { gameObject = gameObject, kind = LTDescr.Kind.MoveX, from = p, to = new Vector3(to, p.y, p.z), time = time });
    }

    // Stops the object's tweens where they are; onComplete is not called.
    public static void cancel(GameObject gameObject) {
        tweens.RemoveAll(d => ReferenceEquals(d.gameObject, gameObject));
    }

    static LTDescr Add(LTDescr d) {
        tweens.Add(d);
        return d;
    }

    static void Update() {
        float dt = Time.deltaTime;
        foreach (LTDescr d in tweens.ToArray()) {
            if (!tweens.Contains(d)) continue;  // cancelled by an earlier onComplete
            if (d.gameObject == null || (d.kind == LTDescr.Kind.MoveAnchored && d.rect == null)) {
                tweens.Remove(d);
                continue;
            }
            if (d.Step(dt)) {
                tweens.Remove(d);
                if (d.onComplete != null) d.onComplete();
            }
        }
    }
}
