/*
 * Replaces the system cursor with a 30-pixel texture drawn at the mouse. Each frame, Update picks
 * the texture from what lies under the mouse: the pointer over UI or over unlisted layers, hostile
 * over either creep layer while a tower is selected, and friendly over towers. OnGUI then draws
 * the chosen texture, and OnDisable shows the system cursor again.
 */
using UnityEngine;

[AddComponentMenu("TDTK/UI/CursorManager")]
public class CursorManager : MonoBehaviour {
	public Texture pointer;
	public Texture hostile;
	public Texture friendly;
	
	private Texture currentTexture;
	
	
	void Start () {
		Screen.showCursor=false;
		currentTexture=pointer;
	}
	
	void OnDisable () {
		Screen.showCursor=true;
	}
	
	
	void Update () {
		Vector3 pos=Input.mousePosition;
		if(UIRectTDTK.IsCursorOnUI(pos)){
			currentTexture=pointer;
			
		}else{
			Ray ray = Camera.main.ScreenPointToRay (pos);
			RaycastHit rayCastHit;
			
			// If the ray hits nothing, the texture from the previous frame stays.
			if(Physics.Raycast(ray,out rayCastHit, Mathf.Infinity)){
				if(rayCastHit.collider.gameObject.layer==LayerManager.LayerCreep()){
					// With no tower selected, the texture is left unchanged rather than reset to
					// the pointer.
					if(GameControl.selectedTower!=null) currentTexture=hostile;
				}else if(rayCastHit.collider.gameObject.layer==LayerManager.LayerCreepF()){
					if(GameControl.selectedTower!=null) currentTexture=hostile;
				}else if(rayCastHit.collider.gameObject.layer==LayerManager.LayerTower()){
					currentTexture=friendly;
				}else{
					currentTexture=pointer;
				}
			}
		}
	}
	
	
	void OnGUI(){		
		GUI.depth=0;
		Vector3 mousePos=Input.mousePosition;		
		
		// Input.mousePosition measures y upward from the bottom, while GUI y runs downward.
		mousePos.y=Screen.height-mousePos.y;
		
		// Offsetting by 15 centres the 30x30 rect on the mouse.
		GUI.DrawTexture(new Rect(mousePos.x-15, mousePos.y-15, 30,30), currentTexture, ScaleMode.ScaleToFit, true, 0);
		
	}
	
}
