// Stand-in for the Kochava SDK's FireEventParameters (global namespace): the standard event's type and level.
public class FireEventParameters {
    public FireEventType eventType;
    public string level;

    public FireEventParameters(FireEventType eventType) {
        this.eventType = eventType;
    }
}
