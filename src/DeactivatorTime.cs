/*
 * Destroys its game object duration seconds after each enable. The deadline is held still while
 * the game is paused, and AddTime pushes it back once per call.
 */
using UnityEngine;
using System.Collections;

public class DeactivatorTime : MonoBehaviour {


	public float duration=1;
	
	private float addTime;
	
	void  Start () {
	}
	
	
	void Update () {
	}
	
	
	
	
	
	void OnEnable (){
		StartCoroutine( DeactivateltaTime());
	}
	
	IEnumerator  DeactivateltaTime (){
		float TagTime = 0.0f;
		float pauseTime = Time.time + duration;
		while(Time.time <= pauseTime) {
			if(addTime!=0){
				pauseTime+=addTime;
				addTime=0;
			}
			if(GameControl.IsPause()){
				// On the first paused frame the remaining time is saved. Each paused frame then
				// sets the deadline to now plus that time, so paused time is not counted.
				if(TagTime==0)TagTime=pauseTime-Time.time;	
				pauseTime = Time.time + TagTime;
			}else if(TagTime!=0){
				TagTime=0;	
			}
			yield return null;
			
		}
		Destroy(gameObject);
	}
	public void AddTime(float timeDuration){
		addTime=timeDuration;	
	}
}
