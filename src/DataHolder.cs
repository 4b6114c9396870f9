using UnityEngine;

[System.Serializable]
public class SubWave{
	public GameObject unit;
	
	public float delay;
	
	public int count=1;
	public float interval=1;
	
	/// <summary>
	/// A value of -1 marks an override as unset, so the prefab's own value is kept.
	/// </summary>
	public float overrideHP=-1;
	public float overrideShield=-1;
	public float overrideMoveSpd=-1;
	public int overrideLifeCost=-1;
	public int overrideScoreCost=-1;
	/// <summary>
	/// Empty by default; MatchValue sizes it to the resource count, filling new slots with -1.
	/// </summary>
	public int[] overrideValue=new int[0];
	
	public string overrideScale=string.Empty;
	
	public PathTD path;
	
	public bool IsBossWave=false;
	public bool tippedForMoveSpd=false;
	
	
	[HideInInspector]public int totalUnitCount;
	[HideInInspector]public bool spawned=false;
	[HideInInspector]public Unit unitComponent;
	
	
	public int Energy=-1;//新增---------------
	
	/// <summary>
	/// Caches the Unit component on first call; later calls return the cache even if unit has
	/// changed since.
	/// </summary>
	public Unit GetUnitComponent(){
		if(unitComponent!=null) return unitComponent;
		if(unit!=null) unitComponent=unit.GetComponent<Unit>();
		return unitComponent;
	}
	public void SetUnitComponent(){
		if(unit!=null) unitComponent=unit.GetComponent<Unit>();
	}
	
	/// <summary>
	/// An empty array is resized to all zeros, not -1, so every new slot reads as a set override of
	/// 0; otherwise existing entries are kept, extra ones are dropped when shrinking, and new slots
	/// get -1.
	/// </summary>
	public void MatchValue(int length){
		if(overrideValue.Length==0){
			overrideValue=new int[length];
			return;
		}
		
		int[] newArray=new int[length];
		for(int i=0; i<newArray.Length; i++){
			if(i<overrideValue.Length) newArray[i]=overrideValue[i];
			else newArray[i]=-1;
		}
		overrideValue=newArray;
	}
	
	//return the total unit spawned upon destruction of the units in THIS subwave
	public int CalculateTotalUnit(){
		if(unit==null){
			Debug.Log("Warning, no creep has been assigned. Potential game-breaking error!!");
			return 0;
		}
		
		totalUnitCount=0;
		
		// Assumes the unit prefab carries a UnitCreep component.
		UnitCreep uc=unit.GetComponent<UnitCreep>();
		if(uc.spawnUponDestroyed!=null){
			totalUnitCount+=count * SpawnManager.GetUnitCountForSpawnUnitRecursively(uc.spawnUponDestroyed) * uc.spawnNumber;
		}
		
		return totalUnitCount;
	}
}



[System.Serializable]
public class Wave{
	public float waveInterval;									//the waiting time between this wave and the next
	
	public SubWave[] subWaves=new SubWave[1];
	
	
	[HideInInspector] public int totalUnitCount;				//the total unit count of all sub wave + unit they are going to spawn
	[HideInInspector] public int clearedUnitCount;				//the total unit in this wave that have been killed
	[HideInInspector] public int activeUnitCount;				//the total unit currently active
	
	[HideInInspector] public bool spawned=false;				//for the initialization of wave
	[HideInInspector] public bool cleared=false;				//for the detection of wave
	
	public int scoreGain=100;									//score gained for survival this wave
	public int[] resourceGain=new int[1];						//resource gained for survival this wave
	public bool bossWave=false;									//is this a boss wave
	[HideInInspector] public bool cleanWave=true;				//this wave is able to collect all left over resources, set to true in final version
	
	
	[HideInInspector] public int subWaveTotalCount=0;			//total subwave count
	
	[HideInInspector] public int waveID=-1;					//to be set in initialization
	
	//calculate from the wave's subwave
	//return the spawn durationin seconds
	public float CalculateSpawnDuration(){
		float dur=0;
		foreach(SubWave sw in subWaves){
			float thisDur=((float)sw.count*sw.interval)+sw.delay;
			if(thisDur>dur) dur=thisDur;
		}
		return dur;
	}
	
	//initialize total unit in wave count
	public int InitUnitCountStats(){
		totalUnitCount=0;
		foreach(SubWave sw in subWaves){
			totalUnitCount+=sw.CalculateTotalUnit();
		}
		return totalUnitCount;
	}
	
	//get remaining unit
	public int GetRemainingUnit(){ 
		return totalUnitCount-clearedUnitCount;
	}
}
