/// <summary>
/// Available is zero, the value any unset _TileStatus field holds.
/// </summary>
public enum _TileStatus {
	Available, Blocked, Unavailable, NoPlatform
}
