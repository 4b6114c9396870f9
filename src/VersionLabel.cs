/*
 * Draws a version label near the bottom centre of the screen and keeps the label object alive
 * across scene loads.
 */
using UnityEngine;

public class VersionLabel : MonoBehaviour {
	
	/// <summary>
	/// Destroys itself when more than one label exists once it has been marked to persist.
	/// </summary>
	void Start () {
		//公共使用区域，不摧毁
		DontDestroyOnLoad(gameObject);
		//保证版本号对象一直存在，只存在一份
		VersionLabel[] labels = FindObjectsOfType(typeof(VersionLabel)) as VersionLabel[];
		//如果版本号对象有2个以上则摧毁自己
		if(labels.Length > 1) Destroy(gameObject);
	}
	void Update () {

	}
    
	void OnGUI() {
		//深度,让游戏界面物体在最前面
		GUI.depth =0;

		/*new Rect(位置x,位置y,长度x,长度z) 相当于横在0，0的横纵轴的上面,位置为长度xz相对于0，0坐标移动的位置， 长度xz为显示在游戏上的显示范围*/

		GUI.Label(new Rect(Screen.width / 2 - 105, Screen.height - 24, 450, 25),"TDTK version2.2 Demo by J.Doe");
	}
}
