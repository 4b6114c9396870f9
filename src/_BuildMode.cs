public enum _BuildMode {
	PointNBuild, DragNDrop,
	// This game's tap-to-build (UINGUI's tap handler) is the point-n-build flow of the tower buttons.
	NodePointSet = PointNBuild
}
