/// <summary>
/// X is zero, the value any unset _Axis field holds.
/// </summary>
public enum _Axis {
	X, Y, Z
}
