using UnityEngine;

/// <summary>
/// A wall on the board between two cells. "wallh" at [x, y] lies on the low side of row x,
/// "wallv" at [x, y] on the low side of column y. It is empty until made and again once its
/// blood runs out.
/// </summary>
public class Wall
{
	public GameObject wall;
	public bool isEmpty{get;set;}
	public int blood{get;set;}
	public int x{get;set;}
	public int y{get;set;}

	public Wall()
	{
		isEmpty = true;
	}

	public void initWithData(Transform layerNode, long id, int x, int y, string type)
	{
		DataWall data = DataSource.wallMap[id];
		this.x = x;
		this.y = y;
		blood = data.blood;
		isEmpty = false;
		wall = new GameObject(type + "_" + x + "_" + y);
		wall.transform.parent = layerNode;
		if (type == GameConst.WallH)
		{
			wall.transform.localPosition = new Vector3(y * 90f, x * 90f - 45f, 0);
		}
		else
		{
			wall.transform.localPosition = new Vector3(y * 90f - 45f, x * 90f, 0);
		}
		wall.transform.localScale = Vector3.one;
		wall.AddComponent<UI2DSprite>().sprite2D = ResControler.getInstance().getSprite(data.atlas, data.icon);
	}

	/// <summary>
	/// Takes the hit from the wall's blood; at 0 the wall is destroyed. Returns the blood left.
	/// </summary>
	public int hurt(int hurt)
	{
		if (isEmpty)
		{
			return -1;
		}
		blood -= hurt;
		if (blood <= 0)
		{
			blood = 0;
			isEmpty = true;
			Object.Destroy(wall);
		}
		return blood;
	}
}
