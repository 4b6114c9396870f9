/*
 * Runs a timed aura that locks the armor of nearby towers. OnEnable calls Init to start the timer
 * and spawn ragEffect, then starts SupportRagRoutine. While not stunned, that routine scans every
 * 0.2 seconds for towers on the tower layer within effRange and locks each one's armor with
 * LockType.Spicy for the effect duration. Update sets isRun false once Time.time passes duration,
 * which ends the loop and returns the object to the pool. listRag carries tracked towers from pass
 * to pass, so each tower keeps one follow effect whose DeactivatorTime is extended on every pass.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Rag : AbilityBase
{
	[HideInInspector]
	public Transform thisT;
	public GameObject ragEffect;
	public GameObject targetEffect;

    public float defenseDuration =1f;
	private float duration;
	public float effRange = 2f;

	private bool isRun;
	private float tagTime;
	/// <summary>
	/// Holds the towers found on the last pass; any entry not found again is dropped on the next
	/// pass.
	/// </summary>
	private List<UnitAbility> listRag = new List<UnitAbility>();

	void Awake ()
	{
		ability = this;
		thisT = transform;
	}

	void Start ()
	{

	}

	void Update ()
	{
		if (Time.timeScale == 0)
			return;
		// While paused, the time left is stored once in tagTime and duration is reset to now plus
		// that amount each frame, so 1.5 s left stays 1.5 s until the game resumes.
		if (Time.time < duration) {
			if (GameControl.IsPause ()) {
				if (tagTime == 0)
					tagTime = duration - Time.time;
				duration = Time.time + tagTime;
			} else if (tagTime != 0)
				tagTime = 0f;
		} else
			isRun = false;
	}

	void OnEnable ()
	{
		Init ();
		StartCoroutine (SupportRagRoutine ());
    }


	void Init ()
	{
		isRun = true;
		duration = defenseDuration;
		duration = Time.time + defenseDuration;
		if (listRag.Count > 0)
			listRag.Clear ();
		GameObject go = (GameObject)Instantiate (ragEffect);
		go.transform.position = thisT.position;
	}

	IEnumerator SupportRagRoutine ()
	{
		LayerMask maskTower = 1 << LayerManager.LayerTower ();
		// Uses 0.25 s when there is no target effect; otherwise it matches the effect's
		// DeactivatorTime lifetime.
		float effectDuration = 0.25f;
		if (targetEffect != null) {
			DeactivatorTime dt = targetEffect.GetComponent<DeactivatorTime> ();
			effectDuration = dt.duration;
		}

		UnitTower ut;
		while (isRun) {
			if (!IsStunned) {
				Collider[] cols = Physics.OverlapSphere (thisT.position, effRange, maskTower);
				// Clears every mark so that only towers found in this pass stay marked.
				listRag.ForEach (delegate(UnitAbility T) {
					T.isShow = false;
				});
				for (int i = 0; i < cols.Length; i++) {
					ut = cols [i].gameObject.GetComponent<UnitTower> ();
					float dis = Vector3.Distance (thisT.position, ut.transform.position);
					if (dis > effRange)
						continue;
					// Matches by tower ID so a tower that is already tracked keeps its existing
					// effect.
					UnitAbility rag = listRag.Find (delegate(UnitAbility T) {
						return T.tower.GetTowerID () == ut.GetTowerID ();
					});
					if (rag == null) {
						GameObject effect = InitEffact ();
						listRag.Add (new UnitAbility () { tower = ut, isShow = true, effect = effect });
					} else {
						rag.isShow = true;
					}
				}		
				for (int i = 0; i < listRag.Count; i++) {
					if (listRag [i].isShow) {
						if (targetEffect != null) {
							if (listRag [i].effect == null) {
								GameObject effect = InitEffact ();
								listRag [i].effect = effect;
							}
							DeactivatorTime sd = listRag [i].effect.GetComponent<DeactivatorTime> ();
							sd.AddTime (effectDuration);
							listRag [i].effect.transform.position = listRag [i].tower.thisT.position;
                        }
                        listRag[i].tower.LockArmor(LockType.Spicy, effectDuration);
                    } else {
						listRag.Remove (listRag [i]);
						// Steps back because Remove shifts the later entries down one place.
						i--;
                    }
				}
				yield return new WaitForSeconds (0.2f);
			} else
				yield return null;
		}
		ObjectPoolManager.Unspawn (gameObject);
    }

	GameObject InitEffact ()
	{
		if (targetEffect == null)
			return null;
		GameObject go = (GameObject)Instantiate (targetEffect);
		go.transform.position = thisT.position;
		return go;
	}
}
