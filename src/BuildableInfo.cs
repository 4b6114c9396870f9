/*
 * A serializable build-spot record: whether the spot can be built on, its platform, its position
 * and which towers it offers.
 */
using UnityEngine;
using System.Collections.Generic;


[System.Serializable]
public class BuildableInfo  {
	
	public bool buildable;
	
	public PlatformTD platform;
	
	public Vector3 	position=Vector3.zero;
	
	public  List<TowerAvailability> towerAvaiList=new List<TowerAvailability>();
	
	
	public void BuildSpotInto(){}
	
	public void BuildSpotInto(Vector3 pos){
		position=pos;
	}
	
	/// <summary>
	/// The caller's list object is stored as it is, so later changes to that list show up here.
	/// </summary>
	public void BuildSpotInto(Vector3 pos, List<TowerAvailability> list){
		position=pos;
		towerAvaiList=list;
	}
}
