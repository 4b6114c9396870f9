using UnityEngine;

[AddComponentMenu("TDTK/InGameObject/TurretObject")]

public class TurretObject : MonoBehaviour {
	
	/// <summary>
	/// One entry per barrel; an attack may be created at any of them.
	/// </summary>
	public Transform[] shootPoint;							//position where the attack/beum/get is generated
	public Transform barrelPivotPoint;						//the rotate partbarrel that rotate on this axis
	
	public GameObject  fireAniObj;					//object to display muzzle flash, etc...
	public AnimationClip  fireAnimation;			//to play recoil animation etc...
	/// <summary>
	/// Hidden from the inspector, so it has to be assigned from code.
	/// </summary>
	[HideInInspector] public Animation aniBody;			//to play shoot, etc...
}
