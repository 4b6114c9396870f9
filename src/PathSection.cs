/*
 * One point of a path: a waypoint's world position, filled by PathTD.GetPath.
 */
using UnityEngine;

public class PathSection {

	public Vector3 pos;
}
