/*
 * Plays a clock-shaped waiting animation and, after a set delay, reports completion and advances
 * the tutorial. Awake loads and attaches the clock prefab, Start finds its parts and starts the
 * eye tweens, and Update turns the hands and sways the body each frame until the minute hand has
 * made a full turn. Separately, every time the object is enabled a coroutine waits duration
 * seconds, raises onCompleteE, then calls Tutorial.instance.NextTutorial.
 */
using UnityEngine;
using System.Collections;

public class CompleteWait : MonoBehaviour {
	public delegate void onCompleteHandler ();
	public event onCompleteHandler onCompleteE;

	public static CompleteWait 	instance;

	public float 		duration;

	GameObject 			effect;

	Transform			hourPointer;
	Transform			minutePointer;
	Transform 			clockBody;
	Transform 			leftEye;
	Transform 			rightEye;
	Transform 			leftWave;
	Transform 			rightWave;

	private float hourRz;
	private float minuteRz;
	private float MaxclockBodyRz;
	private float currentclockBodyRz;
	private bool isPositiveOrientation;
	private bool isMinuteR;

	void Awake () 
	{
		instance = this;
		GameObject tutorialStage = Resources.Load("Prefabs/Animator/Tutorial/ClockWait") as GameObject;
		effect = Instantiate(tutorialStage) as GameObject;
		effect.name = "ClockWait";
		effect.transform.parent = this.transform;
		effect.transform.localPosition = Vector3.zero;
		effect.transform.localScale = new Vector2 (100 , 100);
		tutorialStage = null;
		Resources.UnloadUnusedAssets();
	}

	void Start () {
		hourPointer = effect.transform.FindChild("HourPointer");
		minutePointer = effect.transform.FindChild("MinutePointer");
		clockBody = effect.transform.FindChild("ClockBody");
		// rotation.z is a quaternion component, which Abs puts in 0..1, so both hands start
		// counting from within one degree of zero.
		hourRz = Mathf.Abs(hourPointer.rotation.z);
		minuteRz = Mathf.Abs(minutePointer.rotation.z);

		// The body's tilt in degrees, from -180 to 180; it sways between minus and plus its size.
		currentclockBodyRz = clockBody.rotation.eulerAngles.z;
		if (currentclockBodyRz > 180)
			currentclockBodyRz -= 360;
		MaxclockBodyRz = Mathf.Abs(currentclockBodyRz);
		// A level body gets a sway size of 2 degrees; since the size is then never 0,
		// isPositiveOrientation always starts true and the first swing is clockwise.
		if (MaxclockBodyRz == 0)
		{
			MaxclockBodyRz = 2;
		}
		if (MaxclockBodyRz > 0)
		{
			isPositiveOrientation = true;
		}

		leftEye = effect.transform.FindChild("LeftEye/eyes");
		rightEye = effect.transform.FindChild("RightEye/eyes");
		leftWave= effect.transform.FindChild("LeftWave");
		rightWave = effect.transform.FindChild("RightWave");

		iTween.MoveTo(leftEye.gameObject,iTween.Hash("x",0.18f,"time",0.3f,"islocal",true , "looptype" , iTween.LoopType.pingPong));
		iTween.MoveTo(rightEye.gameObject,iTween.Hash("x",0.18f,"time",0.3f,"islocal",true , "looptype" , iTween.LoopType.pingPong));
	}

	void Update () {
		// Once Stop has run, the hands and body freeze for good, while the completion timer keeps
		// running on its own.
		if (isMinuteR)
			return;
		
		if (hourPointer != null)
		{
			hourRz -= 1;
			if (hourRz <= 0)
			{
				hourRz = 360 - Mathf.Abs(hourRz);
			}
			hourPointer.rotation = Quaternion.Euler(new Vector3(0,0,hourRz));
		}
		if (minutePointer != null)
		{
			// The minute hand turns 8 degrees a frame; from 0 it reaches -360 after 45 frames,
			// wraps and calls Stop.
			minuteRz -= 8;
			if (minuteRz <= -360)
			{
				minuteRz = 360 - Mathf.Abs(minuteRz);
				Stop();
			}
			minutePointer.rotation = Quaternion.Euler(new Vector3(0,0,minuteRz));
		}
		if (clockBody != null)
		{
			if (!isPositiveOrientation)
			{
				CounterClockwise();
			}
			else
			{
				Clockwise();
			}
		}	
	}

	void Stop()
	{
		isMinuteR = true;
		iTween t = leftEye.GetComponent<iTween>();
		Destroy(t);
		t = rightEye.GetComponent<iTween>();
		Destroy(t);

		leftWave.gameObject.SetActive(false);
		rightWave.gameObject.SetActive(false);
	}

	void Clockwise()
	{
		if ( currentclockBodyRz > -MaxclockBodyRz)
		{
			// Steps 0.3 degrees a frame until it passes -MaxclockBodyRz; with size 2 it goes 0,
			// -0.3 ... -2.1, then the direction flips.
			currentclockBodyRz -= 0.3f;
			clockBody.rotation = Quaternion.Euler(0,0,currentclockBodyRz);
		}
		else
		{
			isPositiveOrientation = false;
		}	
	}

	void CounterClockwise()
	{
		if (currentclockBodyRz < MaxclockBodyRz)
		{
			currentclockBodyRz += 0.3f;
			clockBody.rotation = Quaternion.Euler(0,0,currentclockBodyRz);
		}
		else
		{
			isPositiveOrientation = true;
		}
	}

	void OnEnable () 
	{
		StartCoroutine(Complete());
	}

	IEnumerator Complete () 
	{
		yield return new WaitForSeconds(duration);

		// Listeners run before the tutorial advances, so they can do their cleanup first.
		if (onCompleteE != null)
		{
			onCompleteE();
		}

		effect = null;

		Tutorial.instance.NextTutorial();
	}

	void OnDisable () {
	
	}
}
