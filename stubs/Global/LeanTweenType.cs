// Stand-in for LeanTween's LeanTweenType (Dented Pixel tween asset, global namespace): the easings the game uses plus the linear default.
public enum LeanTweenType {
    linear,
    easeOutSine,
    easeInSine,
    easeOutExpo
}
