/// <summary>
/// Left is zero, the value any unset _Orientation field holds.
/// </summary>
public enum _Orientation {
	Left, Right, Down, Up
}
