/*
 * When AnimatorPlayEnd runs, it sets each immature seed to status 2, shows that status's texture
 * and advances the seed, then raises onRipeningAgentE and returns the parent object to the pool.
 */
using UnityEngine;
using System.Collections.Generic;

public class RipeningAgent : MonoBehaviour
{
	public delegate void RipeningAgentHandler ();
	public static event RipeningAgentHandler onRipeningAgentE;

	public void AnimatorPlayEnd() {
		List<UnitSeed> allSeed = GameControl.GetAllSeed ();
		for (int i = 0; i < allSeed.Count; i ++) {
			if(!allSeed[i].IsMature) {
				allSeed[i].currentStatus = 2;
				allSeed[i].SeedSprite.renderer.material.mainTexture = allSeed[i].StatusSprites[allSeed[i].currentStatus];
				allSeed[i].EnterNextStatus();
			}
		}

		if(onRipeningAgentE != null) {
			onRipeningAgentE ();
		}
		ObjectPoolManager.Unspawn(transform.parent.gameObject);
	}

}
