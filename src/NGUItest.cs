/*
 * Plays a one-shot effect: Play starts the child particle system, shows the optional number
 * display, sends the object along a named iTween path over two seconds with sine easing, and
 * starts the move scale tween.
 */
using UnityEngine;

public class NGUItest : MonoBehaviour {

	public	Transform	targetTransform;

	public	TweenScale moveScaleTweens;
	public	TweenScale jumpOutScaleTweens;
	
	public	iTweenEvent moveTweenEvent;
	
	public	string			itePathName;
	
	public GameObject nums;
	
	public	void SetTarget(Transform t){
		
		// Takes the current scale as the tween start, so playing it scales back to unit size.
		moveScaleTweens.from=moveScaleTweens.transform.localScale;
		moveScaleTweens.to=new Vector3(1,1,1);
	}
		
	public	void Play(){
		ParticleSystem ps = GetComponentInChildren<ParticleSystem>();
		ps.Play();
		
		if( nums != null ) {
			nums.SetActive(true);
		}
		
		moveTweenEvent.Values["path"]=itePathName;
		moveTweenEvent.Values["easetype"]=iTween.EaseType.easeInOutSine;
		moveTweenEvent.Values["time"]=2f;
		moveTweenEvent.Play();
		
		moveScaleTweens.PlayForward();
	}
	
	public	void PlayPts(){
		jumpOutScaleTweens.PlayForward();
	}
	
	public	void Des(){
		Destroy(gameObject);
	}
}
