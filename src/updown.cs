/*
 * Makes the object hop on chao(): a random upward speed from Start, gravity applied each
 * FixedUpdate, and a snap back to its start once falling fast enough.
 */
using UnityEngine;

public class updown : MonoBehaviour {

	Transform t;
	Vector3 v;
	bool chaozhe=false;
	Vector3 oldPos;

	float g=9.8f;
	Vector3 v0;

	public void chao()
	{
		v=v0;
		chaozhe=true;
	}

	// Use this for initialization
	void Start () {
		t=transform;
		oldPos=t.position;

		v0=new Vector3(0,Random.Range(150,250)/100f,0);
	}
	
	void FixedUpdate () {
		if(v.y<=-v0.y+9.8*0.005*6)
		{
			chaozhe=false;
			t.position=oldPos;
		}

		if(chaozhe)
		{
			float a=g*Time.fixedDeltaTime;
			v-=new Vector3(0,a,0);
			t.position+=v*Time.fixedDeltaTime;
		}



	}
}
