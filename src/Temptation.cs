/*
 * A lure pushes back each non-boss UnitCreep inside range once, for duration seconds of unpaused
 * time, and then destroys itself. Use places the body on one side based on the nearest grid cell,
 * shows the object, stores the target mask and starts EndSpawn, which runs Attack on every
 * unpaused frame.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class Temptation : MonoBehaviour
{
	private LayerMask maskTarget;		//目标遮罩
	private Transform tfBody;			//美术部分

	public float duration = 2;			//持续时间
	public float retreatDistance = 1;	//后退距离
	public float range = 1f;			//施法半径
	/// <summary>
	/// Creeps already pushed back, so each creep retreats at most once per lure.
	/// </summary>
	private List<UnitCreep> attackList = new List<UnitCreep>();

	void Start()
	{
		tfBody = transform.FindChild("body");

		gameObject.SetActive(false);
	}

	//开始引诱
	public void Use(LayerMask mask)
	{
		NodeCell cell = RouteNode.GetNearestNode(transform.position, BuildManager.buildManager.node.GetNodeGraph());
		if (cell != null)
		{
			if (cell.ColumnIndex > 3)		//水平坐标大于3时，说明在右边的网格范围内
			{
				tfBody.localPosition = new Vector3(-0.53f, 0, 0.43f);
			}
			else
			{
				tfBody.localPosition = new Vector3(0.53f, 0, 0.43f);
			}
		}
		gameObject.SetActive(true);

		maskTarget = mask;
		StartCoroutine(EndSpawn());
	}

	IEnumerator EndSpawn()
	{
		float tagTime = 0f;
		float endTime = Time.time + duration;

		while (Time.time < endTime)
		{
			if (GameControl.IsPause())
			{
				// The remaining time is stored on the first paused frame, and endTime keeps
				// sliding forward while paused. For example, 1.5 s left at pause still leaves 1.5
				// s after resuming.
				if (tagTime == 0)
				{
					tagTime = endTime - Time.time;
				}
				endTime = Time.time + tagTime;
			}
			else
			{
				if (tagTime != 0)
				{
					tagTime = 0;
				}

				Attack();
			}
			yield return null;
		}

		Destroy(transform.gameObject);
	}

	//攻击后退目标
	void Attack()
	{
		Collider[] colliders = Physics.OverlapSphere(transform.position, range, maskTarget);
		if (colliders != null && colliders.Length > 0)	//检测到目标
		{
			for (int i = 0; i < colliders.Length; i++)
			{
				UnitCreep creep = colliders[i].gameObject.GetComponent<UnitCreep>();

				if (creep == null)		//不是小怪，则跳过
				{
					continue;
				}
				if (creep.isBoss)		//Boss怪物不施行
				{
					continue;
				}
				if (!attackList.Contains(creep))	//如果该小怪不曾被施行过，则执行后退
				{
					creep.Retreat(retreatDistance);
					attackList.Add(creep);
				}
			}
		}
	}

	//绘制以transform.position点为圆心的半径为range的黄色圆圈的方法
	void OnDrawGizmos()
	{
		if (range > 0.0f)
		{
			float deltaTheta = 0.1f;
			if (deltaTheta < 0.0001f)
			{
				deltaTheta = 0.0001f;
			}
			Matrix4x4 oldMatrix = Gizmos.matrix;
			// Points are computed in local space, so the circle follows the object's position,
			// rotation and scale.
			Gizmos.matrix = this.transform.localToWorldMatrix;

			Color col = Gizmos.color;
			Gizmos.color = Color.yellow;
			Vector3 oldPos = Vector3.zero;
			Vector3 firstPos = Vector3.zero;

			//从0到2pi画圆
			for (float theta = 0.0f; theta < 2.0f * Mathf.PI; theta += deltaTheta)
			{
				float x = range * Mathf.Cos(theta);
				float y = range * Mathf.Sin(theta);
				Vector3 pos = new Vector3(x, 0, y);
				//记录圆的起始位置
				if (theta == 0.0f)
					firstPos = pos;
				else
					Gizmos.DrawLine(oldPos, pos);
				oldPos = pos;
			}
			// The loop stops short of 2π, so this line closes the gap between the last point and
			// the first.
			Gizmos.DrawLine(oldPos, firstPos);

			Gizmos.color = col;
			Gizmos.matrix = oldMatrix;
		}
	}
}
