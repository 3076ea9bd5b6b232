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

	/// <summary>
	/// The cell the boss throws its monster on: the plain element with the most linkable
	/// neighbours of its colour (the key cell of the player's chains), one of the best at random.
	/// With no plain element left it gives (0,0), which the throw then skips.
	/// </summary>
	public _KeyNode getKeyNode(Node[,] nodes)
	{
		List<KeyNode> keyNodeList = new List<KeyNode>();
		int maxAttack = -1;
		for (int i = 0; i < 7; i++)
		{
			for (int j = 0; j < 7; j++)
			{
				if (!isPlainElement(nodes[i, j]) || nodes[i, j].isLocked)
				{
					continue;
				}
				KeyNode keyNode = new KeyNode();
				keyNode.x = i;
				keyNode.y = j;
				keyNode.attackNum = getLinkNodes(nodes, nodes[i, j], nodes[i, j].colorType).Count;
				if (keyNode.attackNum > maxAttack)
				{
					maxAttack = keyNode.attackNum;
					keyNodeList.Clear();
				}
				if (keyNode.attackNum == maxAttack)
				{
					keyNodeList.Add(keyNode);
				}
			}
		}
		_KeyNode findNode = new _KeyNode();
		if (keyNodeList.Count > 0)
		{
			KeyNode keyNode = keyNodeList[Tools.getRandom(keyNodeList.Count) - 1];
			findNode.x = keyNode.x;
			findNode.y = keyNode.y;
		}
		return findNode;
	}

	/// <summary>
	/// A chain of three linkable cells in drag order (same colour, or the universal colour 6,
	/// neighbours not parted by a wall), starting on a cell a drag may start on; empty if the
	/// board has none. A surround monster stands for the element it wraps.
	/// </summary>
	public List<Node> getTipsNode(Node[,] nodes)
	{
		List<Node> tipsList = new List<Node>();
		for (int i = 0; i < 7; i++)
		{
			for (int j = 0; j < 7; j++)
			{
				Node first = nodes[i, j];
				if (!isLinkable(first) || first.colorType > 5)
				{
					continue;
				}
				Node inner = first.GetType() == typeof(Element) ? first : first.innerNode;
				if (inner == null || inner.skillStyle == 1)
				{
					continue;
				}
				foreach (Node second in getLinkNodes(nodes, first, first.colorType))
				{
					foreach (Node third in getLinkNodes(nodes, second, first.colorType))
					{
						if (third != first)
						{
							tipsList.Add(first);
							tipsList.Add(second);
							tipsList.Add(third);
							return tipsList;
						}
					}
				}
			}
		}
		return tipsList;
	}

	/// <summary>
	/// The plain elements (colours 1 to 5, no skill ball), row by row from the top, each row
	/// walked the other way from the one above, so that neighbours in the list are neighbours on
	/// the board.
	/// </summary>
	public List<Node> getElementList(Node[,] nodes)
	{
		List<Node> elementList = new List<Node>();
		for (int i = 6; i >= 0; i--)
		{
			for (int k = 0; k < 7; k++)
			{
				int j = i % 2 == 0 ? k : 6 - k;
				if (isPlainElement(nodes[i, j]))
				{
					elementList.Add(nodes[i, j]);
				}
			}
		}
		return elementList;
	}

	/// <summary>
	/// One monster turn. The undying ones grow and throw skulls, each spider (multiEat) moves onto
	/// a neighbouring element and eats it, and one web (arroundEat) spreads onto a neighbouring
	/// element. The turn goes on to the refill, at once or, when a spider moves, from its
	/// monsterEatEndcallback.
	/// </summary>
	public void monsterAIOperate(List<Node> noDeadList, List<Node> multiEatList, List<Node> arroundEatList, bool isArroundEat = true, bool isMultiEat = false, bool isNoDead = true)
	{
		bool isEating = false;
		if (isNoDead)
		{
			foreach (Node monster in noDeadList)
			{
				monster.addMengmengStep();
			}
		}
		if (isMultiEat)
		{
			foreach (Node monster in multiEatList)
			{
				Node food = getRandomFood(monster);
				if (food != null)
				{
					monster.eat(food);
					isEating = true;
				}
			}
		}
		if (isArroundEat)
		{
			List<Node> webList = new List<Node>();
			foreach (Node monster in arroundEatList)
			{
				if (getRandomFood(monster) != null)
				{
					webList.Add(monster);
				}
			}
			if (webList.Count > 0)
			{
				Node web = webList[Tools.getRandom(webList.Count) - 1];
				web.eat(getRandomFood(web));
			}
		}
		if (isEating)
		{
			Scene.getInstance().changeState(STAGE.ATTACK_STAGE, 1);
		}
		else
		{
			Scene.getInstance().changeState(STAGE.PREPAER_STAGE1, 1);
		}
	}

	private bool isPlainElement(Node node)
	{
		return !node.isEmpty && node.GetType() == typeof(Element) && node.isElement() && node.skillStyle == 0;
	}

	private bool isLinkable(Node node)
	{
		return !node.isEmpty && !node.isMoving && node.canBeSelected && node.colorType > 0;
	}

	/// <summary>
	/// The linkable neighbours (eight directions, no wall between) of the colour given or of
	/// the universal colour 6.
	/// </summary>
	private List<Node> getLinkNodes(Node[,] nodes, Node center, int colorType)
	{
		List<Node> linkList = new List<Node>();
		foreach (Node node in getNeighbours(nodes, center))
		{
			if (isLinkable(node) && (node.colorType == colorType || node.colorType == (int)ColorType.Universal))
			{
				linkList.Add(node);
			}
		}
		return linkList;
	}

	private List<Node> getNeighbours(Node[,] nodes, Node center)
	{
		List<Node> neighbourList = new List<Node>();
		for (int i = center.x - 1; i <= center.x + 1; i++)
		{
			for (int j = center.y - 1; j <= center.y + 1; j++)
			{
				if (i >= 0 && i < 7 && j >= 0 && j < 7 && !Scene.getInstance().isBlocked(center.x, center.y, i, j))
				{
					neighbourList.Add(nodes[i, j]);
				}
			}
		}
		return neighbourList;
	}

	/// <summary>
	/// A neighbouring unlocked plain element for a monster to eat, at random; null if none.
	/// </summary>
	private Node getRandomFood(Node monster)
	{
		List<Node> foodList = new List<Node>();
		foreach (Node node in getNeighbours(Scene.nodeDatas, monster))
		{
			if (isPlainElement(node) && !node.isLocked)
			{
				foodList.Add(node);
			}
		}
		if (foodList.Count == 0)
		{
			return null;
		}
		return foodList[Tools.getRandom(foodList.Count) - 1];
	}
}
