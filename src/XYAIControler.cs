using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The board's own logic: the hint chain, the plain elements, the boss's target cell and the
/// board monsters' moves.
/// </summary>
public class XYAIControler {

	private static XYAIControler _instance;

	public static XYAIControler getInstance()
	{
		if (_instance == null)
		{
			_instance = new XYAIControler();
		}
		return _instance;
	}

	public _KeyNode getKeyNode(Node[,] nodes)
	{
		return null;
	}

	public List<Node> getTipsNode(Node[,] nodes)
	{
		return new List<Node>();
	}

	public List<Node> getElementList(Node[,] nodes)
	{
		return new List<Node>();
	}

	public void monsterAIOperate(List<Node> noDeadList, List<Node> multiEatList, List<Node> arroundEatList, bool isNoDead = true, bool isMultiEat = true, bool isArroundEat = true)
	{
	}
}
