/*
 * Plain record for one chain link: coordinates, attack count, eight flags.
 */
using UnityEngine;

/// <summary>
/// 对消除链的某一节点的描述
/// </summary>
public class StackNode {
	public int i;
	public int j;
	public int i1;
	public int j1;
	public int attackNum;
	public int[] flags = new int[8];
}
