/// <summary>
/// Mouse buttons as Input.GetMouseButton* numbers them.
/// </summary>
public enum MouseButton {
	LEFTMOUSEBUTTON = 0,
}
