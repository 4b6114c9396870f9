/*
 * A timed shield turns on player life defense when Use is called. It stays on until either it has
 * counted DefenseNumber GameControl.OnLifeDefense events or Duration seconds of unpaused time have
 * passed, whichever comes first. Start subscribes to that event and OnDestroy unsubscribes.
 */
using UnityEngine;

public class Shield: MonoBehaviour
{	
	public int DefenseNumber;	//防御数
	public int Duration;	//持续时间
	
	private int currentNumber;	//当前使用次数
	private float timeIncrement;	//时间计时器

	private bool isUse;

	//场景加载完成时
	void Start()
	{
		// The shield starts hidden, but the event subscription below stays live, so OnLifeDefense
		// must ignore events while isUse is false.
		gameObject.SetActive(false);

		GameControl.OnLifeDefense += OnLifeDefense;
	}

	void OnDestroy()
	{
		GameControl.OnLifeDefense -= OnLifeDefense;
	}

	//使用时
	public void Use()
	{
		GameControl.SetPlayerLifeDefense(true);

		gameObject.SetActive(true);

		currentNumber = 0;
		timeIncrement = 0;

		isUse = true;
	}

	void Update()
	{
		if (isUse)	//技能激活效果
		{
			if (GameControl.IsPause())
			{
				return;
			}

			timeIncrement += Time.deltaTime;

			if (timeIncrement >= Duration)
			{
				Stop();
			}
		}
	}

	//停止方法
	void Stop()
	{
		if (gameObject != null && gameObject.activeSelf)
		{
			gameObject.SetActive(false);
		}

		GameControl.SetPlayerLifeDefense(false);
		
		isUse = false;
	}

	//生命受到保护事件
	void OnLifeDefense()
	{
		//技能使用时
		if (!isUse)
		{
			return;
		}

		currentNumber++;

		// With DefenseNumber 3, the third protection event stops the shield; with 0 or less, the
		// first one does.
		if (currentNumber >= DefenseNumber)
		{
			Stop();
		}
	}
	
}
