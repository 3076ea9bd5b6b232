/*
 * Edits and previews flight paths, each a named ground object plus a list of world positions and
 * rotations, kept as JSON in paths.txt. Start loads the list. Without editMode it runs
 * showCoroutine at once, which moves one xianhePrefab instance along every path in a loop. With
 * editMode, OnGUI offers save, select, preview, add, exit and delete, while Update draws the
 * chosen path with a LineRenderer and adds points on left clicks. The STATE value decides which
 * buttons show and whether clicks add points.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using System.IO;

public class CreatePathPoint : MonoBehaviour {
	public  bool editMode;
	private enum STATE{
		NORMAL,PREVIEW,EDITOR
	}
	/// <summary>
	/// Position and rotation copied from a transform. The empty constructor lets JsonConvert create
	/// instances when reading.
	/// </summary>
	class PathPoint{
		public Vector3 p;
		public Quaternion r;
		public PathPoint()
		{}
		public PathPoint(Transform t)
		{
			this.p=t.position;
			this.r=t.rotation;
		}
	}
	class FlyPath{
		public string parentName;
		public IList<PathPoint> list=new List<PathPoint>();

	}
	private IList<FlyPath> paths=new List<FlyPath>();

	private GameObject line;
	private LineRenderer lineRenderer;
	
	private GameObject _go;
	/// <summary>
	/// Index into paths and guiPathNames; -1 means nothing is selected.
	/// </summary>
	private int curPathIndex;
	private CreatePathPoint.FlyPath curPath;
    string pathsJsonStr;
	private string[] guiPathNames;
	/// <summary>
	/// Time of the previous preview step, so each step moves by the real time elapsed since then.
	/// </summary>
	private float lastExcTime;
	/// <summary>
	/// Set by the stop button. showCoroutine checks it once per step and clears it on exit.
	/// </summary>
	private bool breakSig;
	private STATE state;
	void setState(STATE s)
	{
		this.state=s;
	}
	STATE getState()
	{
		return this.state;
	}
	/// <summary>
	/// 读取路径数据.
	/// </summary>
	void loadPathData()
	{
        pathsJsonStr = DataSource.getJsonFromZipFile("paths.txt");
		paths=JsonConvert.DeserializeObject<IList<FlyPath>>(pathsJsonStr);		
		guiPathNames=new string[paths.Count];
		for(int i=0;i<paths.Count;i++)
		{
			guiPathNames[i]=paths[i].parentName;
		}
	}
	/// <summary>
	/// 保存当前路径.
	/// </summary>
	void savePathData()
	{
		pathsJsonStr=JsonConvert.SerializeObject(paths);
		StreamWriter sw=new StreamWriter(Application.streamingAssetsPath+"/paths.txt",false);
		sw.WriteLine(pathsJsonStr);
		sw.Flush();
		sw.Close();
	}
	void cleanCurpath()
	{
		this.curPath=null;
		this.curPathIndex=-1;
	}
	/// <summary>
	/// 刷新路径数据.
	/// </summary>
	void refreshPathData()
	{
		// Round-trips paths through JSON, so the list afterwards holds new objects. A curPath kept
		// from before no longer points into it until OnGUI takes paths[curPathIndex] again.
		pathsJsonStr=JsonConvert.SerializeObject(paths);	
		paths=JsonConvert.DeserializeObject<IList<FlyPath>>(pathsJsonStr);		
		guiPathNames=new string[paths.Count];
		for(int i=0;i<paths.Count;i++)
		{
			guiPathNames[i]=paths[i].parentName;
		}
		lineRenderer.SetVertexCount (0);
	}
	IEnumerator showCoroutine()
	{
		int count = 0;
		// For each path, the index of the point that starts the segment being flown.
		int[] indexs=new int[paths.Count];
		GameObject[] _gos=new GameObject[paths.Count];
		for(int i=0;i<paths.Count;i++)
		{
			_gos[i]=(GameObject)GameObject.Instantiate(xianhePrefab);
			// Reads list[0], so each path needs at least one point here.
			_gos[i].transform.position=paths[i].list[0].p;
			_gos[i].SetActive(false);
		}
		lastExcTime=Time.time;
		setState(STATE.PREVIEW);//开始预览
		while(true)
		{
			float dealtTime=Time.time-lastExcTime;
			if(breakSig)
			{
				break;
			}
			count ++;
			for(int i=0;i<paths.Count;i++)
			{
				FlyPath fp=paths[i];
				// Every 100th step (about once a second or slower), a still unparented instance
				// looks up its ground object by name and is attached and shown once it is found.
				if(count%100==0 && _gos[i].transform.parent==null)
				{
					GameObject parent=GameObject.Find(fp.parentName);
					if(parent!=null)
					{
						_gos[i].transform.parent=parent.transform;
						_gos[i].SetActive(true);
					}
				}
				if(fp.list.Count<=1)
				{
					continue;
				}
				
				PathPoint pp=fp.list[indexs[i]];
				PathPoint ppnext=fp.list[indexs[i]+1];
				
				// Faces the next point, with up taken as the instance's position with X dropped,
				// i.e. pointing away from the world X axis.
				_gos[i].transform.rotation=Quaternion.LookRotation(ppnext.p-_gos[i].transform.position,new Vector3(0,_gos[i].transform.position.y,_gos[i].transform.position.z));
				_gos[i].transform.Translate(Vector3.forward*1*dealtTime);
				//计算与上一向量的夹角,如果超过90度,则已经过了该段,起始点应移到下一段当中.
				Vector3 curVec=ppnext.p-pp.p;
				Vector3 lastVec=ppnext.p-_gos[i].transform.position;
				// Once the instance passes the next point, the vector to that point turns against
				// the segment and the angle goes above 90°, which also counts as arrival.
				float angle=Mathf.Acos(Vector3.Dot(curVec.normalized,lastVec.normalized))*Mathf.Rad2Deg;
				if(Vector3.Distance(_gos[i].transform.position,ppnext.p)<0.1f || angle>90)
				{
					indexs[i]++;
					// With 3 points the segments start at 0 and 1. Passing point 2 gives index 2 ≥
					// 2, so it wraps to 0 and jumps back to the first point.
					if(indexs[i]>=fp.list.Count-1)
					{
						indexs[i]=0;							
						_gos[i].transform.position=fp.list[indexs[i]].p;
					}
					
					pp=fp.list[indexs[i]];
					ppnext=fp.list[indexs[i]+1];
					_gos[i].transform.rotation=Quaternion.LookRotation(ppnext.p-_gos[i].transform.position,new Vector3(0,_gos[i].transform.position.y,_gos[i].transform.position.z));
				}
				
			}
			lastExcTime=Time.time;
			yield return new WaitForSeconds(0.01f);
		}
		breakSig=false;
		for(int i=0;i<paths.Count;i++)
		{
			GameObject.Destroy(_gos[i]);
		}
		setState(STATE.NORMAL);//取消预览
	}


	private void Start () {
		loadPathData();
		if(!editMode)
		{			
			StartCoroutine("showCoroutine");
		}else{
			// _go is a helper transform for computing each point's pose; line carries the
			// LineRenderer that Update fills.
			_go = new GameObject ();
			line=new GameObject();
			line.AddComponent(typeof(LineRenderer));
			lineRenderer = (LineRenderer)line.GetComponent("LineRenderer");
			lineRenderer.SetWidth (0.02f,0.02f);
		}
			
	}
	private void Update () {
		if(!editMode)
		{
			return;
		}
		if(curPath!=null)
		{
			lineRenderer.SetVertexCount (curPath.list.Count);
			for(int i=0;i<curPath.list.Count;i++)
			{
				lineRenderer.SetPosition (i, curPath.list[i].p);
			}
		}else{
			lineRenderer.SetVertexCount (0);
		}

		if(Input.GetMouseButtonDown(0))
		{
			Ray ray=Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
			if(Physics.Raycast(ray,out hit))
			{
				if(!hit.transform.name.Contains("ground"))
				{
					return;
				}
				if(state==STATE.EDITOR && curPath==null)
				{ //添加第一个点
					FlyPath _curPath=new FlyPath();
					_go.transform.position=hit.point;
					// Up points away from the world X axis through the hit point, and the
					// translate lifts the point 1 unit along that direction.
					_go.transform.up=new Vector3(0,hit.point.y,hit.point.z);
					_go.transform.Translate(Vector3.up*1);
					
					_curPath.parentName=hit.transform.name;
					paths.Add(_curPath);
					curPath=_curPath;
					// Named by the index the point is about to take, e.g. the third point ends
					// with _2.
					_go.name=curPath.parentName+"_"+curPath.list.Count;
					curPath.list.Add(new PathPoint(_go.transform));
					refreshPathData();
					curPathIndex=paths.Count-1;
				}
				if(state==STATE.EDITOR && curPath!=null){ //加点
					_go.transform.position=hit.point;
					_go.transform.up=new Vector3(0,hit.point.y,hit.point.z);
					_go.transform.Translate(Vector3.up*1);
					
					_go.name=curPath.parentName+"_"+curPath.list.Count;
					curPath.list.Add(new PathPoint(_go.transform));
				}

			}
		}
	}
	public Object xianhePrefab;

	private void OnGUI () {
		if(!editMode)
		{
			return;
		}
		GUI.color=Color.blue;
		GUILayout.BeginHorizontal();
		GUILayout.BeginVertical();
		// The button is drawn every time, but saving only happens while there is at least one
		// path.
		if(GUILayout.Button("保存路径")  && paths.Count>0)
		{
			savePathData();
		} 
		if(STATE.NORMAL==state && guiPathNames!=null){
			this.curPathIndex=GUILayout.SelectionGrid(this.curPathIndex,guiPathNames,2);
		}
		if(paths.Count>0 && curPathIndex>=0)
		{
			if(curPath!=paths[curPathIndex]){//当路径已选择并发生改变,才重置编辑状态.
				setState(STATE.EDITOR);
			}
			
			curPath=paths[curPathIndex];
		}
		
		if(STATE.NORMAL==state && GUILayout.Button("预览"))
		{
			StartCoroutine("showCoroutine");
		}
		if(STATE.NORMAL==state && GUILayout.Button("添加路径"))
		{
			cleanCurpath();
			setState(STATE.EDITOR);
		}
		
		GUILayout.EndVertical();
		GUILayout.Space(400);
		GUILayout.BeginVertical();
		
		GUILayout.Label("当前路径:"+(curPath!=null?curPath.parentName:"空"));
		GUILayout.Label("当前状态:"+this.getState());
		if(state==STATE.EDITOR)
		{
			GUILayout.Label(curPath==null?"请添加起始点":"路点数:"+curPath.list.Count);
			if(GUILayout.Button("退出编辑"))
			{
				cleanCurpath();
				setState(STATE.NORMAL);
			}
		}
		if(guiPathNames!=null && curPath!=null && STATE.EDITOR==state && GUILayout.Button("删除路径"))
		{
			paths.Remove(curPath);
			cleanCurpath();
			savePathData();
			refreshPathData();
			setState(STATE.NORMAL);
		}
		if(state==STATE.PREVIEW && GUILayout.Button("停止预览"))
		{
			this.breakSig=true;
		}
		GUILayout.EndVertical();
		GUILayout.EndHorizontal();
	}
}
