using System.Collections.Generic;
using UnityEngine;

public class PathTD : MonoBehaviour {

	public Transform[] waypoints;

	public List<PathSection> GetPath() { throw new System.NotImplementedException("Battle"); }
}
