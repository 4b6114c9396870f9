/*
 * Serves resources through the instance Awake sets; GetResourceList needs Awake first.
 */
using UnityEngine;

public class ResourceManager : MonoBehaviour {

	public Resource[] resources = new Resource[] { new Resource() };

	private static ResourceManager instance;

	void Awake() { instance = this; }

	public static Resource[] GetResourceList() { return instance.resources; }
}
