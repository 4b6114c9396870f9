/*
 * Rolls once along the road and damages each creep it touches. On enable it gathers the road cells
 * from the node graph and orders them by descending RoadId. It places itself on the first cell and
 * starts moving. On each unpaused, non-tutorial frame it moves toward the next cell, advancing
 * when it is within 0.05 units. Each creep that enters the trigger is recorded once and damaged
 * once. After the last cell it returns to the pool, and disabling clears the record of hit creeps.
 */
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using UnityEngine;

public class RollingPin : AbilityBase
{
	private Transform thisT;

	public float speed = 2;
	public float damage = 100;

	private List<NodeCell> cellRoute = new List<NodeCell>();

	private List<HurtInfo> hurtTarget = new List<HurtInfo>();

	protected int wpCounter = 1;

	void Awake()
	{
		thisT = transform;	
		ability = this;
		IsStunned = false;
	}

	void Start()
	{
	}

	void Update()
	{
	}

	void Hit()
	{
		for (int i = 0; i < hurtTarget.Count; i++)
		{
			if (hurtTarget[i] == null)
				continue;

			// A dotTick of 1 marks a creep not yet damaged, and raising it makes later Hit calls
			// skip that creep.
			if (hurtTarget[i].dotTick == 1)
			{
				hurtTarget[i].creep.ApplyDamage(damage, 0);
				hurtTarget[i].dotTick++;
			}
		}
	}

	void OnEnable()
	{
		NodeCell[] nodes = BuildManager.buildManager.node.GetNodeGraph();
		cellRoute = nodes.Where(T =>
		{
			return T.isRoad == true;
		}).ToList();
		cellRoute.Sort(delegate (NodeCell x, NodeCell y)
		{			
			// For RoadIds 1, 3, 2 the order becomes 3, 2, 1.
			return y.RoadId.CompareTo(x.RoadId);
		});

		thisT.position = cellRoute[0].pos;

		StartCoroutine(Roll());
	}

	void OnDisable()
	{
		if (hurtTarget.Count > 0)
		{
			hurtTarget.Clear();
		}
	}

	void OnTriggerEnter(Collider col)
	{		
		UnitCreep unit = col.transform.GetComponent<UnitCreep>();
		if (unit == null)
		{
			return;
		}

		// Creeps are matched by unit ID, so re-entering the trigger does not add a second entry.
		if (hurtTarget.Count(T => T.creep.GetUnitID() == unit.GetUnitID()) <= 0)
		{
			hurtTarget.Add(new HurtInfo
			{
				creep = unit,
				dotTick = 1,
				startTime = Time.time
			});
			Hit();
		}
	}

	void MoveWPMode()
	{
		if (wpCounter < cellRoute.Count)
		{
			if (MoveToPoint(cellRoute[wpCounter]))
			{
				wpCounter++;
			}
		}
	}

	public bool MoveToPoint(NodeCell cell)
	{
		thisT.LookAt(cell.pos);

		float dis = Vector3.Distance(cell.pos, thisT.position);
		if (dis < 0.05f)
		{
			return true;
		}
		Vector3 dir = (cell.pos - thisT.position).normalized;
		// Capping the step at the remaining distance keeps it from overshooting the cell.
		thisT.Translate(dir * Mathf.Min(dis, speed * Time.deltaTime), Space.World);
		return false;
	}

	IEnumerator Roll()
	{
		bool isRun = false;
		// The counter starts at 1 because cell 0 is the start position.
		wpCounter = 1;
		while (!isRun)
		{
			if (!GameControl.IsPause() && !GameControl.gameControl.IsTutorial && cellRoute != null)
			{
				if (wpCounter == cellRoute.Count)
				{
					isRun = true;
					break;
				}
				MoveWPMode();
			}
			yield return null;
		}
		ObjectPoolManager.Unspawn(gameObject);
	}
}
