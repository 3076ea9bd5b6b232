/*
 * Looks up the MonoInvokeBlock component on first access, caches it, and forwards InvokeBlock
 * calls to it; RequireComponent makes Unity add one.
 */
using UnityEngine;
using System;

[RequireComponent(typeof(MonoInvokeBlock))]
public class XYMonoComponent : MonoInvokeBlock{

	private MonoInvokeBlock _mnInvokeBlock;
	public MonoInvokeBlock mnInvokeBlock {
		get {
			if(_mnInvokeBlock == null)
			{
				_mnInvokeBlock = this.GetComponent<MonoInvokeBlock>();
			}
			return _mnInvokeBlock;
		}
	}
	
	public void InvokeBlock(float waitTime, Action a)
	{
		mnInvokeBlock.InvokeBlock(waitTime,a);
	}
}
