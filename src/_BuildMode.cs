public enum _BuildMode {
	PointNBuild, DragNDrop, NodePointSet
}
