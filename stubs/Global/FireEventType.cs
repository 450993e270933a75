// Stand-in for the Kochava SDK's FireEventType enum (global namespace): only the names the game uses.
public enum FireEventType {
    ADVIEW,
    VideoView,
    Tutorial_Complete
}
