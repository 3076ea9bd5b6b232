using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// Runs a block after a delay of game time.
/// </summary>
public class MonoInvokeBlock : MonoBehaviour {

	public void InvokeBlock(float waitTime, Action a)
	{
		StartCoroutine(invokeAfter(waitTime, a));
	}

	private IEnumerator invokeAfter(float waitTime, Action a)
	{
		yield return new WaitForSeconds(waitTime);
		a();
	}
}
