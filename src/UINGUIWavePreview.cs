/*
 * Previews the next wave. At start it makes enough unit items for the wave with the most
 * sub-waves, laid out in a two-column grid. Each time a wave starts spawning, it fills in counts
 * and icons for the upcoming wave, hides the unused items and resizes the backgrounds; when there
 * is no next wave, the whole panel is hidden.
 */
using UnityEngine;
using System.Collections.Generic;

public class UINGUIWavePreview : MonoBehaviour {

	public	GameObject	previewObj;
	
	private	GameObject	thisObj;
	
	// Use this for initialization
	void Awake () {
		thisObj=gameObject;
		
		//fit the element 
		UIAnchor[] uiAnchors=thisObj.GetComponentsInChildren<UIAnchor>();
		for(int i=0;i<uiAnchors.Length;i++){
			uiAnchors[i].enabled=true;
		}
	}

	public	List<NGUIRscItem> unitItems=new List<NGUIRscItem>();
	private List<UISprite>		spPreviewBG =new List<UISprite>();

	void Start(){
		InitWaveInfo();
		
		UpdateWaveInfo(0);
	}
	
	void InitWaveInfo(){
		
		spPreviewBG.Add( previewObj.GetComponent<UISprite>() );
		
		UISprite[] sprites=previewObj.GetComponentsInChildren<UISprite>();
		for(int i=0;i<sprites.Length;i++){
			// The backgrounds to resize are the preview object's own sprite plus any child sprites
			// named Background.
			if(sprites[i].name=="Background")spPreviewBG.Add(sprites[i]);
		}

		int maxUnit=0;
		Wave[] allWaves=SpawnManager.GetAllWaves();
		foreach(Wave wave in allWaves){
			if(wave.subWaves.Length>maxUnit)maxUnit=wave.subWaves.Length;
		}
		
		Vector3 pos=new Vector3(0,0,0);
		int numPerRow=2;
		int curCol=0;int curRow=0;
		
		for(int j=0;j<maxUnit;j++){
			if(j==0){
				unitItems[j].Init();
			}
			else{
				// Columns are 80 apart and rows 30 apart, so j = 3 lands at column 1, row 1, at
				// (80, -30).
				pos=new Vector3(curCol*80, (-curRow*30), 0);
				unitItems.Add(unitItems[0].CloneItem("UnitItem"+(j+1), pos));
			}
			curCol++;
			if(curCol==numPerRow){
				curCol=0;
				curRow++;
			}
		}
	}
	
	void OnEnable(){
		SpawnManager.onWaveStartSpawnE +=UpdateWaveInfo;
	}
	
	void OnDisable(){
		SpawnManager.onWaveStartSpawnE -=UpdateWaveInfo;
	}
		
	void UpdateWaveInfo (int waveID){
		Wave wave = SpawnManager.GetNextWave();
		int subUnitCount=0;
				
		if(wave!=null){
			for(int i=0;i<unitItems.Count;i++){
				NGUIRscItem uiItem = unitItems[i];
				if(i<wave.subWaves.Length){
					Utility.SetActive(uiItem.rootObj, true);
					uiItem.label.text=wave.subWaves[i].count.ToString();
					// If the atlas has no sprite by that name, the icon keeps its previous sprite.
					if(uiItem.icon.atlas.GetSprite(wave.subWaves[i].GetUnitComponent().iconName) !=null){
						uiItem.icon.spriteName=wave.subWaves[i].GetUnitComponent().iconName;
					}
					subUnitCount++;
				}
				else{
					Utility.SetActive(uiItem.rootObj, false);
				}
			}
		}
		else{
			Utility.SetActive(thisObj, false);
		}
		
		// When there is no next wave, subUnitCount stays 0, so the backgrounds still shrink to the
		// one-unit size.
		int widthPerElement=(subUnitCount<2) ?125:148;
		
		for(int i=0;i<spPreviewBG.Count;i++){
			spPreviewBG[i].width=widthPerElement;
			// The height gets 30 per row after the first, using integer division: 5 units give (5
			// - 1) / 2 = 2 extra rows, so 65 + 60 = 125, and 0 units give -1 / 2 = 0, so 65.
			spPreviewBG[i].height=65 + Mathf.Max(0 , (int)Mathf.Floor( (subUnitCount-1)/2 ))*30 ;
		}
	}

	// Update is called once per frame
	void Update () {
	}
}
