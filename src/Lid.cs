/*
 * While enabled, it applies an area armor lock to nearby towers for a limited time. On enable it
 * spawns a lid effect at its position and sets a deadline defenseDuration seconds ahead. A
 * coroutine then scans every 0.2 s for towers within effRange and keeps one listRag entry per
 * tower. Each tower still in range has its armor locked with LockType.Pepper and a follow effect
 * kept on it. Update pushes the deadline forward while the game is paused, so paused time does not
 * count. Once the deadline passes, isRun ends the loop and the object goes back to the pool.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Lid: AbilityBase
{
	[HideInInspector]
	public Transform thisT;

	public float defenseDuration= 1f;
	public GameObject lidEffect;

	public float effRange = 2f;
	public GameObject targetEffect;

	float duration = 0;
	bool isRun = false;
	float tagTime = 0;
	bool isCreateEffect = false;
	
	List<UnitAbility> listRag = new List<UnitAbility>();

	void Awake()
	{		
		ability=this;	
		thisT=transform;
	}

	void Start()
	{}
	
	void Update()
	{
		if (Time.timeScale == 0f)
		{
			return;
		}
		// Freezing the remaining time: with 0.6 s left when the pause starts, tagTime records 0.6
		// once and the deadline is reset to now plus 0.6 on every paused frame.
		if (Time.time < duration)
		{
			if (GameControl.IsPause())
			{
				if (tagTime == 0)
				{
					tagTime = duration - Time.time;
				}
				duration = Time.time + tagTime;
			}
			else
			{
				if (tagTime != 0)
				{
					tagTime = 0;
				}
			}
		}
		else
		{
			isRun = false;
		}
	}

	void OnEnable()
	{
		Init();
	
		StartCoroutine(LidRoutine());
	}

	void Init()
	{
		isRun = true;
		isCreateEffect = false;
	
		duration = Time.time + defenseDuration;	
		if (listRag.Count > 0)
		{
			listRag.Clear();
		}
	
		GameObject goLid = Instantiate(lidEffect) as GameObject;
		goLid.transform.position = thisT.position;
	}

	IEnumerator LidRoutine()
	{
		LayerMask maskTower = 1 << LayerManager.LayerTower();
		// The lock time and the effect time added per tick come from the target effect's own
		// DeactivatorTime duration; the fallback is 0.3 s.
		float effectDuration = 0.3f;
		if (targetEffect != null)
		{
			DeactivatorTime dt = targetEffect.GetComponent<DeactivatorTime>();
			effectDuration = dt.duration;
		}		
		while (isRun)
		{
			if (!IsStunned)
			{
				Collider[] cols = Physics.OverlapSphere(thisT.position, effRange, maskTower);
				// Every entry is marked not shown, and towers found again are marked back. Entries
				// left unmarked are dropped in the second loop.
				listRag.ForEach(T =>
				{
					T.isShow = false; 
				});		

				for (int i = 0; i < cols.Length; i++)
				{
					UnitTower ut = cols[i].gameObject.GetComponent<UnitTower>();
				
					float dis = Vector3.Distance(thisT.position, ut.transform.position);
					if (dis > effRange)
						continue;

					UnitAbility lid = listRag.Find(T =>
					{          
						return T.tower.GetTowerID() == ut.GetTowerID();
					});
					if (lid == null)
					{
						GameObject effect = InitEffact();
						
						listRag.Add(new UnitAbility
						{
							tower = ut,
							isShow = true,
							effect = effect
						});
					}
					else
					{
						lid.isShow = true;
					}
				}

				for (int i = 0; i < listRag.Count; i++)
				{
					if (listRag[i].isShow)
					{
						if (targetEffect != null)
						{
							if (listRag[i].effect == null)
							{
								GameObject effect = InitEffact();
								listRag[i].effect = effect;
							}
				
							DeactivatorTime sd = listRag[i].effect.GetComponent<DeactivatorTime>();
							sd.AddTime(effectDuration);
							listRag[i].effect.transform.position = listRag[i].tower.thisT.position;
						}
						
						listRag[i].tower.LockArmor(LockType.Pepper, effectDuration);
					}
					else
					{
						listRag.Remove(listRag[i]);
						// This step back keeps the element that shifts into this index from being
						// skipped.
						i--;
					}		
				}		
				yield return new WaitForSeconds(0.2f);
			}
			else
			{
				// While stunned, scanning stops and the coroutine only waits a frame, but Update
				// can still end the run.
				yield return null;
			}
		}
		ObjectPoolManager.Unspawn(this.gameObject);
	}

	GameObject InitEffact()
	{
		if (targetEffect == null)
		{
			return null;
		}
		GameObject go = Instantiate(targetEffect) as GameObject;
		go.transform.position = thisT.position;
		return go;
	}
}
