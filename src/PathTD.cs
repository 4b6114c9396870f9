using System.Collections.Generic;
using UnityEngine;

public class PathTD : MonoBehaviour {

	public Transform[] waypoints;

	[System.NonSerialized] private List<PathSection> path;

	/// <summary>
	/// One section per waypoint, at its position when first asked (the map is placed by then).
	/// </summary>
	public List<PathSection> GetPath() {
		if (path == null) {
			path = new List<PathSection>();
			foreach (Transform wp in waypoints) path.Add(new PathSection() { pos = wp.position });
		}
		return path;
	}
}
