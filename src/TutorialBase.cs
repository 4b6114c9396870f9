using UnityEngine;

/// <summary>
/// Tutorial基类.
/// </summary>
public class TutorialBase :MonoBehaviour
{
	
		protected bool isSkip;
		protected TutorialType tutorialType;
		/// <summary>
		/// 显示.
		/// </summary>
		public virtual void Show ()
		{
				gameObject.SetActive (true);
		}
		/// <summary>
		/// 设置教程的类型
		/// </summary>
		public void SetTutorialType (string type)
		{
				// Enum.Parse is case-sensitive and throws if the string names no TutorialType.
				tutorialType = (TutorialType)System.Enum.Parse (typeof(TutorialType), type);
		}
	
		/// <summary>
		/// 隐藏.
		/// </summary>
		public virtual void Hide ()
		{
				gameObject.SetActive (false);

		}
	
		/// <summary>
		/// 点击跳过.
		/// </summary>
		public void Skip ()
		{
				// Only sets a flag, and subclasses poll it in their coroutines.
				isSkip = true;
		}

}
