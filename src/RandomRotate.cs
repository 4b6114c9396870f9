/*
 * Makes the object sway about one local axis: a coroutine picks a new random target angle and turn
 * speed every three to five seconds, and Update eases the local rotation toward that target each
 * frame.
 */
using UnityEngine;
using System.Collections;

public class RandomRotate : MonoBehaviour {
	public	_Axis			rotateAxis;
	private Quaternion		targetRot;									//ramdomly rotate demon head
	private float			rotateSpeed;
	
	public float			min=-30;
	public float			max=30;
	
	void Start() {
		StartCoroutine(RotateRoutine());
	}
	
	IEnumerator RotateRoutine(){
		yield return new WaitForSeconds(Random.Range(1f,5f));
		
		while(true){
			// This is the integer overload of Random.Range, whose upper bound is exclusive, so the
			// speed is 3, 4 or 5.
			rotateSpeed=Random.Range(3, 6);
			
			float val=Random.Range(min, max);
			if(rotateAxis==_Axis.X){
				targetRot=Quaternion.Euler(val, 0, 0);
			}else if(rotateAxis==_Axis.Y){
				targetRot=Quaternion.Euler(0, val, 0);
			}else if(rotateAxis==_Axis.Z){
				targetRot=Quaternion.Euler(0, 0, val);
			}
			
			yield return new WaitForSeconds(Random.Range(3f, 5f));
		}
	}
	
	void Update() {
		transform.localRotation=Quaternion.Slerp(transform.localRotation, targetRot, Time.deltaTime*rotateSpeed);
	}
}
