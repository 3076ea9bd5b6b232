/*
 * Places level markers on a 3D map, either from saved data or by hand. With editMode off, Awake
 * builds markers from point.json and pointFb.json, one JSON object per CRLF-separated line, and
 * Update's onAction starts a level when a marker is clicked. With editMode on, Awake adds mesh
 * colliders to the map pieces and opens point2.json. Each left click in writeNode then places or
 * removes a marker and appends a line to that file, which OnDestroy closes. editMode is read in
 * Awake, Update and OnDestroy, so it must already hold its value when Awake runs.
 */
using System;
using System.IO;
using UnityEngine;
using LitJson;

/// <summary>
/// 创建依点.
/// </summary>
public class CreatePoint : MonoBehaviour
{
    /// <summary>
    /// Gates onAction. Start sets it, and it is cleared once a clicked level is accepted; while it
    /// is false, clicks do nothing here.
    /// </summary>
    public bool pointHasFocus;

    public GameObject ActivePoint;
    /// <summary>
    /// 未开放的点.
    /// </summary>
    public GameObject UnActivePoint;
    /// <summary>
    /// 当前进度点.
    /// </summary>
    public GameObject CurrentPoint;

    public GameObject FBPoint;

    public Vector3 mScale;
    /// <summary>
    /// 根据点击的位置计算Rotatie.
    /// </summary>
    private Vector3 mRotate;
    private GameObject parent;

    /// <summary>
    /// Last marker number used in edit mode. Awake resets it to 0 after loading, so each edit
    /// session names new markers from MyNode_1.
    /// </summary>
    public int numOfPoints;

    public bool editMode;

    private StreamWriter sw;

    public Vector3 mWorldCoor;

    /// <summary>
    /// One marker as a line of JSON. Positions and Euler angles in degrees are local to the object
    /// named parentName, and name ends in _N with the level number. Edit mode writes isShow false
    /// for removed markers; createNode does not read isShow.
    /// </summary>
    [System.Serializable]
    public class mTransform
    {
        public string name { get; set; }
        public bool isShow { get; set; }
        public double mPosX { get; set; }
        public double mPosY { get; set; }
        public double mPosZ { get; set; }
        public double mRotX { get; set; }
        public double mRotY { get; set; }
        public double mRotZ { get; set; }
        public string parentName { get; set; }
    }

    void Awake()
    {
        if (editMode)
        {
            //为三维地图添加碰撞体
            Transform ground = GameObject.Find("3DGround").transform;
            // Walks exactly three levels below 3DGround and gives each third-level object a
            // MeshCollider, so the raycasts in writeNode can hit the map surface.
            for (int i = 0; i < ground.childCount; i++)
            {
                Transform continent = ground.GetChild(i);
                for (int j = 0; j < continent.childCount; j++)
                {
                    Transform nation = continent.GetChild(j);
                    for (int k = 0; k < nation.childCount; k++)
                    {
                        Transform road = nation.GetChild(k);
                        road.gameObject.AddComponent("MeshCollider");
                    }
                }
            }

            sw = new StreamWriter(Application.streamingAssetsPath + "/point2.json", false);
            // CRLF line ends match the separator that createNodesWithFile splits on, so a file
            // written here can be read back line by line.
            sw.NewLine = "\r\n";
        }
        else
        {
            createNodesWithFile("point.json");
            createNodesWithFile("pointFb.json",true);
        }
        numOfPoints = 0;

    }

    void Start()
    {
        this.pointHasFocus = true;
    }

    private void createNodesWithFile(string path,bool isFb = false)
    {
        string value = DataSource.getJsonFromZipFile(path);
        // RemoveEmptyEntries drops blank lines, such as the one after the final CRLF, so each
        // remaining entry is one JSON object.
        string[] lines = value.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
        foreach (string line in lines)
        {
            createNode(line,isFb);
        }
    }

    private void createNode(string jsonLine, bool isFb = false)
    {
        mTransform m = new mTransform();
        m = JsonMapper.ToObject<mTransform>(jsonLine);
        GameObject node;

        if (isFb)
        {
            // The level is the text after the first underscore, e.g. FB_3 gives 3. The node is
            // then renamed FB_3 so that onAction's FB_ branch can find it.
            int _level = int.Parse(m.name.Substring(m.name.IndexOf("_") + 1));

            node = (GameObject)GameObject.Instantiate(FBPoint);
            node.transform.parent = GameObject.Find(m.parentName).transform;
            node.transform.localPosition = new Vector3((float)m.mPosX, (float)m.mPosY, (float)m.mPosZ);
            node.transform.localEulerAngles = new Vector3((float)m.mRotX, (float)m.mRotY, (float)m.mRotZ);
            node.transform.localScale = mScale;
            node.transform.name = "FB_" + _level;

            node.transform.FindChild("3DText").GetComponent<TextMesh>().text = " FB";
            Vector3 pos = node.transform.position;
            // Pushes the marker 0.01 units along its own forward axis after its local pose is set.
            // The CurrentPoint child is put at this same point.
            pos += node.transform.forward*0.01f;
            node.transform.position = pos;
            // FB markers always get a CurrentPoint child, with no local rotation.
            GameObject curPoint = (GameObject)GameObject.Instantiate(CurrentPoint);
            curPoint.transform.parent = node.transform;
            curPoint.transform.localEulerAngles = Vector3.zero;
            curPoint.transform.position = pos;
        }
        else
        {
            int level = int.Parse(m.name.Substring(m.name.IndexOf("_") + 1));
            // Levels up to the current maximum get the active prefab and their number as label;
            // higher ones get the inactive prefab with an empty label. With a maximum of 5, levels
            // 1 to 5 are active and 6 onward inactive, and only level 5 also gets the CurrentPoint
            // child below.
            if (level <= LocalData.getInstance().getCurrentMaxLevel())
            {
                node = (GameObject) GameObject.Instantiate(ActivePoint);
                node.transform.parent = GameObject.Find(m.parentName).transform;
                node.transform.localPosition = new Vector3((float) m.mPosX, (float) m.mPosY, (float) m.mPosZ);
                node.transform.localEulerAngles = new Vector3((float) m.mRotX, (float) m.mRotY, (float) m.mRotZ);
                node.transform.localScale = mScale;
                node.transform.name = m.name;

                node.transform.FindChild("3DText").GetComponent<TextMesh>().text = " " + level.ToString();
            }
            else
            {
                node = (GameObject) GameObject.Instantiate(UnActivePoint);
                node.transform.parent = GameObject.Find(m.parentName).transform;
                node.transform.localPosition = new Vector3((float) m.mPosX, (float) m.mPosY, (float) m.mPosZ);
                node.transform.localEulerAngles = new Vector3((float) m.mRotX, (float) m.mRotY, (float) m.mRotZ);
                node.transform.localScale = mScale;
                node.transform.name = m.name;

                node.transform.FindChild("3DText").GetComponent<TextMesh>().text = string.Empty;
            }

            Vector3 pos = node.transform.position;
            pos += node.transform.forward*0.01f;
            node.transform.position = pos;

            if (level == LocalData.getInstance().getCurrentMaxLevel())
            {
                GameObject curPoint = (GameObject) GameObject.Instantiate(CurrentPoint);
                curPoint.transform.parent = node.transform;
                curPoint.transform.localEulerAngles = Vector3.zero;
                curPoint.transform.position = pos;
            }
        }
    }
	/// <summary>
	/// Acts on left button release. The number after the last underscore of the hit name is the
	/// level, e.g. MyNode_12 gives 12. Only when the panel controller accepts it are SceneRotate's
	/// focus and pointHasFocus turned off and isFB set to match the marker kind.
	/// </summary>
	private void onAction () {
        if (pointHasFocus)
        {
            if (Input.GetMouseButtonUp(0))
            {
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                RaycastHit hit;

                if (Physics.Raycast(ray, out hit))
                {
                    if (hit.transform.name.Contains("MyNode_"))
                    {
                        string lastStr = hit.transform.name;
                        string str = lastStr.Substring(lastStr.LastIndexOf('_') + 1);
                        int curLevel = int.Parse(str);
                        if (XYUIMainPanelControler.getInstance().initLevelData(curLevel))
                        {
                            XYTalkingData.getInstance().updateLevel(4);
                            XYParameterControler.isFB = false;
                            gameObject.GetComponent<SceneRotate>().HasFocus = false;
                            pointHasFocus = false;
                        }
                    }
                    else if (Physics.Raycast(ray, out hit) && hit.transform.name.Contains("FB_"))
                    {
                        string lastStr = hit.transform.name;
                        string str = lastStr.Substring(lastStr.LastIndexOf('_') + 1);
                        int curLevel = int.Parse(str);
                        if (XYUIMainPanelControler.getInstance().initFbLevelData(curLevel))
                        {
                            XYParameterControler.isFB = true;
                            gameObject.GetComponent<SceneRotate>().HasFocus = false;
                            pointHasFocus = false;
                        }
                    }
                }
            }
        }
	}
    private void writeNode()
    {
        if (Input.GetMouseButtonDown(0))
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;

            if (Physics.Raycast(ray, out hit))
            {
                #region 计算Rotatie
                mWorldCoor = hit.point;
                float Y = mWorldCoor.y;
                float Z = mWorldCoor.z;
                // mRotate is an X rotation from the hit point's Y and Z: in every quadrant the
                // result equals minus atan2(Y, Z) in degrees, wrapped to 0–360. For Y = 1, Z = 1,
                // atan gives 45° and the rotation is 315; for Y = −1, Z = 1 it is 45. When Y or Z
                // is exactly 0 no branch runs, and the previous mRotate (zero at first) is reused.
                if (Y != 0 && Z != 0)
                {
                    if (Y > 0 && Z > 0)
                    {
                        float result = Mathf.Atan(Y / Z);
                        float jiaodu = result / Mathf.PI * 180;
                        mRotate = new Vector3(360 - jiaodu, 0, 0);
                    }
                    else if (Y > 0 && Z < 0)
                    {
                        float result = Mathf.Atan(Y / -Z);
                        float jiaodu = result / Mathf.PI * 180;
                        mRotate = new Vector3(180 + jiaodu, 0, 0);
                    }
                    else if (Y < 0 && Z > 0)
                    {
                        float result = Mathf.Atan(-Y / Z);
                        float jiaodu = result / Mathf.PI * 180;
                        mRotate = new Vector3(jiaodu, 0, 0);
                    }
                    else if (Y < 0 && Z < 0)
                    {
                        float result = Mathf.Atan(-Y / -Z);
                        float jiaodu = result / Mathf.PI * 180;
                        mRotate = new Vector3(180 - jiaodu, 0, 0);
                    }
                }
                #endregion

                Debug.Log(hit.transform.name);

                // Clicking an existing marker removes it and writes a line with only its name, its
                // parent and isShow false; position and rotation stay at their default 0.
                if (hit.transform.name.Contains("MyNode_"))
                {
                    mTransform t = new mTransform();
                    t.parentName = hit.transform.parent.name;
                    t.name = hit.transform.name;
                    t.isShow = false;
                    string jsonData = JsonMapper.ToJson(t);
                    sw.WriteLine(jsonData);
                    Destroy(hit.transform.gameObject);
                    // The count goes down only when the newest marker is removed, so a new marker never
                    // takes the name of one that still stands.
                    if (t.name == "MyNode_" + numOfPoints)
                    {
                        numOfPoints--;
                    }
                    Debug.Log(jsonData);
                }
                else
                {
                    // Created at the hit point with a world rotation, then parented to the hit
                    // object. Unity keeps the world pose on reparenting, so the local values
                    // written below are relative to that object.
                    GameObject activePoint = (GameObject)GameObject.Instantiate(ActivePoint, mWorldCoor, Quaternion.identity);
                    activePoint.transform.Rotate(mRotate);
                    activePoint.transform.localScale = mScale;
                    activePoint.transform.parent = hit.transform;
                    // Counted up before naming, so the first marker is MyNode_1 with label 1.
                    numOfPoints++;
                    activePoint.transform.name = "MyNode_" + numOfPoints;

                    activePoint.transform.FindChild("3DText").GetComponent<TextMesh>().text = " " + numOfPoints.ToString();

                    mTransform t = new mTransform();
                    t.name = activePoint.transform.name;
                    t.isShow = true;
                    t.mPosX = activePoint.transform.localPosition.x;
                    t.mPosY = activePoint.transform.localPosition.y;
                    t.mPosZ = activePoint.transform.localPosition.z;
                    t.mRotX = activePoint.transform.localEulerAngles.x;
                    t.mRotY = activePoint.transform.localEulerAngles.y;
                    t.mRotZ = activePoint.transform.localEulerAngles.z;
                    t.parentName = activePoint.transform.parent.name;
                    string jsonData = JsonMapper.ToJson(t);
                    sw.WriteLine(jsonData);
                    Debug.Log(jsonData);
                }
            }
        }
    }
	// Update is called once per frame
    void Update()
    {
        if (editMode)
        {
            writeNode();
        }
        else
        {
            onAction();
        }
    }

    /// <summary>
    /// The writer is only opened in edit mode, so only then is it closed.
    /// </summary>
    void OnDestroy()
    {
        if (editMode)
        {
            sw.Close();
        }
    }
}
