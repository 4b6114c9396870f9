// Stand-in for the Unity engine's UnityEngine.UI namespace: src imports it but uses none of its types.
namespace UnityEngine.UI
{
	// A namespace reaches other assemblies only through a type in it.
	internal class Placeholder { }
}
