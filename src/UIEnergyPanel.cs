/*
 * Shows floating "+N" energy labels, spawned from an object pool, near creeps that gain resources.
 */
using UnityEngine;

public class UIEnergyPanel : MonoBehaviour
{

	public GameObject uiEnergy;
	public float distance = 0.6f;

	void Awake ()
	{
	 // Gives the pool one instance up front.
	 ObjectPoolManager.New (uiEnergy, 1);	
	}

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	void OnEnable ()
	{
		UnitCreep.onGainResourceE += onCreepGainResourceE;
	}

	void OnDisable ()
	{
		UnitCreep.onGainResourceE -= onCreepGainResourceE;
	}

	void onCreepGainResourceE (GainResourcePos grp)
	{
		// Spawns one label for each positive entry; zero and negative gains are skipped.
		foreach (int gain in grp.value) {
			if (gain > 0)
				AddEnergy (grp.pos, gain);
		}
	}

	public void AddEnergy (Vector3 targetPos, int energyVal)
	{
		Vector3 pos = Camera.main.WorldToScreenPoint (targetPos);
		// Offset is in screen pixels, so the default 0.6 barely moves the label.
		pos.y += distance;
		pos.z = 0;
		targetPos = UINGUI.uiCam.ScreenToWorldPoint (pos);
		GameObject energy = ObjectPoolManager.Spawn (uiEnergy, targetPos, Quaternion.identity);
		energy.transform.parent = transform;
		// Local scale is reset to the prefab's after parenting under the panel.
		energy.transform.localScale = new Vector3 (uiEnergy.transform.localScale.x, uiEnergy.transform.localScale.y, uiEnergy.transform.localScale.z);
		UILabel value = energy.GetComponentInChildren<UILabel> ();
		value.text = "+" + energyVal.ToString ();
	}
}
