/*
 * When the death effect finishes playing, its parent object goes back to the pool.
 */
using UnityEngine;

public class CreepDeathEffect : MonoBehaviour {

	//死亡特效播放结束事件
	void CreepDeathEnd(){
		ObjectPoolManager.Unspawn(transform.parent.gameObject);
	}
}
