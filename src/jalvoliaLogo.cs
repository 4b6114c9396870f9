/*
 * Starts loading the "Main" scene asynchronously as soon as this object starts.
 */
using UnityEngine;
using System.Collections;
using EasyGameLib;
using LitJson;

public class jalvoliaLogo : MonoBehaviour
{
	void Start()
	{
		StartCoroutine(StartSplash());
	}

	IEnumerator StartSplash()
	{
		Application.LoadLevelAsync("Main");
		yield return null;
	}
}
