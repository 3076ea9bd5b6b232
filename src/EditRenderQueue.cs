using UnityEngine;

/// <summary>
/// 设置依点轨迹层级.
/// </summary>
public class EditRenderQueue : MonoBehaviour {

	/// <summary>
	/// The line's first material uses this render queue. 3001 is one above the standard Transparent
	/// queue of 3000, so the line draws after those objects.
	/// </summary>
	public int renderQueue = 3001 ;
	// Use this for initialization
	void Start () {
		//获得材质数组
		Material[] mats = GetComponent<LineRenderer>().materials;

		//改变材质的渲染队列
		mats[0].renderQueue = renderQueue;
	}
	
}
