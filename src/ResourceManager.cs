using UnityEngine;

public class ResourceManager : MonoBehaviour {

	public Resource[] resources;

	public static Resource[] GetResourceList() { throw new System.NotImplementedException("Battle"); }
}
