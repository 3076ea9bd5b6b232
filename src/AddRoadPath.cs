/*
 * Lets a camera lay out a chain of path markers in the scene and save them as JSON lines. Each
 * frame, Update moves the camera from the input axes and then runs AddPathPoint. There a right
 * click either removes the clicked marker or places a new one at the raycast hit. Markers sit in a
 * singly linked list behind the empty headRoad node, with curRoad as its tail. OnGUI's Export
 * walks that list, and OnDrawGizmos draws it shifted by slugOffset.
 */
using UnityEngine;
using LitJson;
using System.IO;
using System.Collections.Generic;


public class AddRoadPath : MonoBehaviour
{
	private Vector3 mouseDownPos;
	private Vector3 mouseUpPos;
	/// <summary>
	/// Read at click time: true gives the new node step 0 and a Slug child, and false gives it step
	/// 1.
	/// </summary>
	public bool curNodeisSlug = false;
	public string fileName;
	/// <summary>
	/// Only ever grows, so marker names RoadPath_1, RoadPath_2 and so on stay distinct after
	/// deletions.
	/// </summary>
	private int count;
	public GameObject pathPointPrefab;
	public GameObject slugPointPrefab; 
	private StreamWriter sw;
	private mRoadPath lastRoadPath;

	[System.Serializable]
	private class mRoadPath
	{
		public int step;
		public GameObject roadPath;
		public mRoadPath nextNode;
	}
	/// <summary>
	/// Empty sentinel node that never holds a marker; real nodes begin at headRoad.nextNode.
	/// </summary>
	private mRoadPath headRoad;
	/// <summary>
	/// Tail of the list. Appends link after it, so it must move back when the last node is removed.
	/// </summary>
	private mRoadPath curRoad;


	private float cameraMoveSpeed = 1.0f;
	private float scrollSpeed = 50f;	

	private class mRoadPathData
	{
		public int step { get; set; }
		public double posX { get; set; }
		public double posY { get; set; }
		public double posZ { get; set; }
	}

	public bool debugMode = true;

	/// <summary>
	/// Written as the export's header row and added to positions only in the gizmo drawing; it does
	/// not move the marker transforms.
	/// </summary>
	public Vector3 slugOffset = new Vector3 ();

	void Start ()
	{
		// Replaces any inspector value with a prompt that has no .json in it, so Export only logs
		// an error until the name is changed.
		fileName = "Input the file name ";
		count = 0;
		slugPointPrefab = Resources.Load ("Slug", typeof(GameObject)) as GameObject;
		pathPointPrefab = Resources.Load ("RoadPath", typeof(GameObject)) as GameObject;

		headRoad = new mRoadPath ();
		curRoad = headRoad;

	}

	void Update ()
	{
		transform.Translate (Input.GetAxis ("Horizontal") * cameraMoveSpeed * Time.deltaTime, 
			Input.GetAxis ("Vertical") * cameraMoveSpeed * Time.deltaTime, 	
			Input.GetAxis ("Mouse ScrollWheel") * scrollSpeed * Time.deltaTime);


		AddPathPoint ();
	}

	public void OnGUI ()
	{
		if (GUI.Button (new Rect (0, 0, 50, 30), new GUIContent ("Export"))) {
			Debug.Log ("export success,fileName:" + fileName);
			if (fileName.Contains (".json")) {
				// false overwrites the file. Each WriteLine gives one standalone JSON object per
				// line rather than one array.
				sw = new StreamWriter (Tools.getFilePath (fileName), false);			
				mRoadPathData firstData = new mRoadPathData ();
				firstData.step = -1;
				firstData.posX = slugOffset.x;
				firstData.posY = slugOffset.y;
				firstData.posZ = slugOffset.z;			
				string firstJson = JsonMapper.ToJson (firstData);
				sw.WriteLine (firstJson);	

				mRoadPath tempHead = headRoad;
				while (tempHead.nextNode != null) {
					mRoadPathData data = new mRoadPathData ();	

					data.step = tempHead.nextNode.step;
					data.posX = tempHead.nextNode.roadPath.transform.position.x;
					data.posY = tempHead.nextNode.roadPath.transform.position.y;
					data.posZ = tempHead.nextNode.roadPath.transform.position.z;	
					tempHead = tempHead.nextNode;
					string json = JsonMapper.ToJson (data);
					sw.WriteLine (json);
				}
				sw.Close ();	
			} else {
				Debug.LogError ("错误的文件名格式,应为:Path_X.json");
			}

		}
	}

	public void OnDrawGizmos ()
	{
		if (debugMode) {
			//绘制路点
			if (headRoad != null) {
				mRoadPath tempHead = headRoad;
				List<Vector3> debugPaths = new List<Vector3> ();
				while (tempHead.nextNode != null) {
					Vector3 offsetPos = tempHead.nextNode.roadPath.transform.position;
					Vector3 tempPos = new Vector3 (offsetPos.x + slugOffset.x, offsetPos.y + slugOffset.y, offsetPos.z + slugOffset.z);
					debugPaths.Add (tempPos);
					tempHead = tempHead.nextNode;				
				}	
				if (debugPaths.Count > 1) {
					iTween.DrawPath (debugPaths.ToArray (), Color.cyan);
					iTween.DrawLine (debugPaths.ToArray (), Color.red);
				}

			}

		}
	}


	public void AddPathPoint ()
	{
		if (Input.GetMouseButtonDown (1)) {//加点
			Ray ray = GetComponent<Camera> ().ScreenPointToRay (Input.mousePosition);
			RaycastHit hit;
			if (Physics.Raycast (ray, out hit)) {
				//如果点中已有的路点,则移除该路点.
				if (headRoad.nextNode != null && hit.transform.name.Contains ("RoadPath_")) {
					mRoadPath tempRoad = headRoad;
					while (tempRoad.nextNode != null) {
						//有相同名称的node才删除
						if (tempRoad.nextNode.roadPath.transform.name == hit.transform.name) {
							Debug.Log ("delete node in slink11" + tempRoad.nextNode.roadPath.transform.name);
							Destroy (tempRoad.nextNode.roadPath.transform.gameObject);
							tempRoad.nextNode = tempRoad.nextNode.nextNode;

							// Removing the tail would leave curRoad on a node no longer in the
							// list, so it moves to the predecessor.
							if (tempRoad.nextNode == null) {
								curRoad = tempRoad;
							}
							return;
						}
						tempRoad = tempRoad.nextNode;
					}
					Debug.Log ("node last" + tempRoad.roadPath.transform.name);

					return;
				} else {//添加一个.
					GameObject roadpath = Instantiate (pathPointPrefab, Vector3.up, Quaternion.identity) as GameObject;

					roadpath.transform.position = hit.point;
					roadpath.transform.name = "RoadPath_" + (++count);
					mRoadPath tempRoad = new mRoadPath ();
					tempRoad.roadPath = roadpath;
					if (curNodeisSlug) {
						tempRoad.step = 0;
						GameObject slug = Instantiate (slugPointPrefab, Vector3.up, Quaternion.identity) as GameObject;
						slug.transform.parent = roadpath.transform;
						slug.transform.localPosition = Vector3.zero;
						slug.transform.localEulerAngles = new Vector3 (0, 90, 180);
					} else {
						tempRoad.step = 1;
					}

					tempRoad.nextNode = null;

					curRoad.nextNode = tempRoad;
					curRoad = curRoad.nextNode;  
				}

			}
		}
	}
}
