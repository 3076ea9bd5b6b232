/*
 * Writes a five-layer transform hierarchy under this object to a comma-separated text file and
 * rebuilds it from that format. save visits each named layer child and up to three levels below
 * it, writing one line per transform with a dash prefix marking depth. import destroys the layer
 * children, reads lines from a streaming-assets file or from DataSource, and recreates GameObjects
 * in line order. Each line attaches to the last node created one level shallower, so parents must
 * come before their children. getCurrentElement is the tokenizer both import branches share to
 * peel fields off a line.
 */
using UnityEngine;
using System.IO;
using System.Globalization;
using LitJson;

public class SaveCurrentUpScene : MonoBehaviour
{

    public bool isEditMode = true;
    /// <summary>
    /// Base file name, without extension, used by save and by import when no name is given; the
    /// file is the streaming assets path, a slash, this value and ".txt".
    /// </summary>
    public string UpScene = string.Empty;

    /// <summary>
    /// Names of the direct children treated as layer roots. save writes them in this order, and
    /// import destroys each one before rebuilding, so every name must exist in the hierarchy when
    /// either method runs.
    /// </summary>
    string[] layersName = new string[]{"LayerBackground",
        "LayerForeground",
        "LayerMidground",
        "LayerThirdground",
        "LayerFourthground"};

    /// <summary>
    /// Writes depth-first: each layer line is followed by its children, each child by its own
    /// children, and so on, which is the order import needs to rebuild parents before children.
    /// Descendants more than three levels below a layer are not written.
    /// </summary>
    public void save()
    {
        // With no name there is no target file, so nothing is written and only an error is logged.
        if (string.IsNullOrEmpty(UpScene))
        {
            Debug.LogError("请输入要保存的文件名");
            return;
        }

        // The false argument truncates any existing file of that name instead of appending to it.
        StreamWriter fw = new StreamWriter(Application.streamingAssetsPath + "/" + UpScene + ".txt", false);
        // Lines end in \r\n because the DataSource branch of import splits text on exactly that
        // sequence; StreamReader.ReadLine in the file branch accepts it too.
        fw.NewLine = "\r\n";
        //第一层 第二层 第三层  特效层
        for(int i = 0;i< layersName.Length;i++)
        {
            // FindChild matches a direct child by name; if a layer is missing, trans is null and
            // reading trans.name throws.
            Transform trans = transform.FindChild(layersName[i]);
            // One record per line: a depth prefix, then name, position xyz, rotation xyz, scale
            // xyz, and optionally "SpriteRenderer:<name>". Every field ends with a comma, which is
            // what getCurrentElement relies on. Floats are written and read in the invariant culture,
            // and any comma in a name shifts the fields that follow it.
            string record = "," + trans.name + "," + trans.localPosition.x.ToString(CultureInfo.InvariantCulture) + "," + trans.localPosition.y.ToString(CultureInfo.InvariantCulture) + "," + trans.localPosition.z.ToString(CultureInfo.InvariantCulture) + "," + trans.localEulerAngles.x.ToString(CultureInfo.InvariantCulture) + "," + trans.localEulerAngles.y.ToString(CultureInfo.InvariantCulture) + "," + trans.localEulerAngles.z.ToString(CultureInfo.InvariantCulture) + "," + trans.localScale.x.ToString(CultureInfo.InvariantCulture) + "," + trans.localScale.y.ToString(CultureInfo.InvariantCulture) + "," + trans.localScale.z.ToString(CultureInfo.InvariantCulture) + ",";
            // A SpriteRenderer with no sprite assigned writes no sprite field.
            if(trans.gameObject.GetComponent(typeof(SpriteRenderer)) != null && trans.gameObject.GetComponent<SpriteRenderer>().sprite != null)
            {
                record = record + "SpriteRenderer:" + trans.gameObject.GetComponent<SpriteRenderer>().sprite.name + ",";
            }
            fw.WriteLine(record);//第一層

            // Depth 1: direct children of the layer, written with the '-,' prefix.
            for(int j = 0; j < trans.childCount; j++)
            {
                Transform trans1 = trans.GetChild(j);
                record = "-," + trans1.name + "," + trans1.localPosition.x.ToString(CultureInfo.InvariantCulture) + "," + trans1.localPosition.y.ToString(CultureInfo.InvariantCulture) + "," + trans1.localPosition.z.ToString(CultureInfo.InvariantCulture) + "," + trans1.localEulerAngles.x.ToString(CultureInfo.InvariantCulture) + "," + trans1.localEulerAngles.y.ToString(CultureInfo.InvariantCulture) + "," + trans1.localEulerAngles.z.ToString(CultureInfo.InvariantCulture) + "," + trans1.localScale.x.ToString(CultureInfo.InvariantCulture) + "," + trans1.localScale.y.ToString(CultureInfo.InvariantCulture) + "," + trans1.localScale.z.ToString(CultureInfo.InvariantCulture) + ",";
                if (trans1.gameObject.GetComponent(typeof(SpriteRenderer)) != null && trans1.gameObject.GetComponent<SpriteRenderer>().sprite != null)
                {
                    record = record + "SpriteRenderer:" + trans1.gameObject.GetComponent<SpriteRenderer>().sprite.name + ",";
                }
                fw.WriteLine(record);

                // Depth 2, prefixed '--,'.
                for (int k = 0; k < trans1.childCount; k++)
                {
                    Transform trans2 = trans1.GetChild(k);
                    record = "--," + trans2.name + "," + trans2.localPosition.x.ToString(CultureInfo.InvariantCulture) + "," + trans2.localPosition.y.ToString(CultureInfo.InvariantCulture) + "," + trans2.localPosition.z.ToString(CultureInfo.InvariantCulture) + "," + trans2.localEulerAngles.x.ToString(CultureInfo.InvariantCulture) + "," + trans2.localEulerAngles.y.ToString(CultureInfo.InvariantCulture) + "," + trans2.localEulerAngles.z.ToString(CultureInfo.InvariantCulture) + "," + trans2.localScale.x.ToString(CultureInfo.InvariantCulture) + "," + trans2.localScale.y.ToString(CultureInfo.InvariantCulture) + "," + trans2.localScale.z.ToString(CultureInfo.InvariantCulture) + ",";
                    if (trans2.gameObject.GetComponent(typeof(SpriteRenderer)) != null && trans2.gameObject.GetComponent<SpriteRenderer>().sprite != null)
                    {
                        record = record + "SpriteRenderer:" + trans2.gameObject.GetComponent<SpriteRenderer>().sprite.name + ",";
                    }
                    fw.WriteLine(record);

                    // Depth 3, prefixed '---,'; the children of these nodes are not visited, so
                    // anything deeper is left out of the file.
                    for (int m = 0; m < trans2.childCount; m++)
                    {
                        Transform trans3 = trans2.GetChild(m);
                        record = "---," + trans3.name + "," + trans3.localPosition.x.ToString(CultureInfo.InvariantCulture) + "," + trans3.localPosition.y.ToString(CultureInfo.InvariantCulture) + "," + trans3.localPosition.z.ToString(CultureInfo.InvariantCulture) + "," + trans3.localEulerAngles.x.ToString(CultureInfo.InvariantCulture) + "," + trans3.localEulerAngles.y.ToString(CultureInfo.InvariantCulture) + "," + trans3.localEulerAngles.z.ToString(CultureInfo.InvariantCulture) + "," + trans3.localScale.x.ToString(CultureInfo.InvariantCulture) + "," + trans3.localScale.y.ToString(CultureInfo.InvariantCulture) + "," + trans3.localScale.z.ToString(CultureInfo.InvariantCulture) + ",";
                        if (trans3.gameObject.GetComponent(typeof(SpriteRenderer)) != null && trans3.gameObject.GetComponent<SpriteRenderer>().sprite != null)
                        {
                            record = record + "SpriteRenderer:" + trans3.gameObject.GetComponent<SpriteRenderer>().sprite.name + ",";
                        }
                        fw.WriteLine(record);
                    }
                }
            }

        }


        // Closing flushes the buffered writer; without it, lines still in the buffer would be
        // missing from the file.
        fw.Close();

        Debug.Log("Save success");

    }

    /// <summary>
    /// An empty name loads the UpScene text file from streaming assets; any other value is passed
    /// to DataSource.getJsonFromZipFile as a path. Both branches parse the same line format with
    /// identical per-depth code, so a format change must be made in save and in all eight parse
    /// blocks.
    /// </summary>
    public void import(string name = "")
    {

        // Unity defers Destroy until the end of the frame, so the old layers still exist while the
        // new ones, which carry the same names, are created below. A name missing from the
        // hierarchy makes FindChild return null and this line throw.
        for(int i = 0; i < layersName.Length; i++)
        {
            Destroy(transform.FindChild(layersName[i]).gameObject);
        }

        // parent1 to parent3 hold the most recent node at depths 0 to 2. Each starts as this
        // transform, so a '-,' line that appears before any ',' line attaches directly to this
        // object.
        Transform parent1 = transform;
        Transform parent2 = transform;
        Transform parent3 = transform;
        Transform temp = transform;

        string path;

        if (string.IsNullOrEmpty(name))
        {
            path = Application.streamingAssetsPath + "/" + UpScene + ".txt";
            StreamReader sr = new StreamReader(path);
            string line = sr.ReadLine();
            // Reading stops at end of file or at the first empty line; any lines after a blank one
            // are ignored.
            while (!string.IsNullOrEmpty(line))
            {
                // The GameObject is created before the prefix test, so a line matching none of the
                // four prefixes still leaves an unnamed object at the scene root.
                GameObject go = new GameObject();
                go.layer = 10;
                // The prefixes do not overlap: ',' matches only depth 0 because the other three
                // begin with '-', and '-,' cannot match '--,' or '---,' whose second character is
                // '-'.
                if (line.StartsWith(","))
                {
                    parent1 = go.transform;
                    parent1.parent = transform;
                    // Ten getCurrentElement calls consume name, position, rotation and scale in
                    // write order. Example: ',Rock,1,2,0,0,0,90,1,1,1,SpriteRenderer:rock,' yields
                    // name Rock, position (1,2,0), rotation (0,0,90), scale (1,1,1), and leaves
                    // line as '1,SpriteRenderer:rock,'.
                    parent1.name = getCurrentElement(line, out line);
                    // C# evaluates constructor arguments left to right, so the three calls read x,
                    // y and z in that order.
                    parent1.localPosition = new Vector3(float.Parse(getCurrentElement(line, out line), CultureInfo.InvariantCulture), float.Parse(getCurrentElement(line, out line), CultureInfo.InvariantCulture), float.Parse(getCurrentElement(line, out line), CultureInfo.InvariantCulture));
                    parent1.localEulerAngles = new Vector3(float.Parse(getCurrentElement(line, out line), CultureInfo.InvariantCulture), float.Parse(getCurrentElement(line, out line), CultureInfo.InvariantCulture), float.Parse(getCurrentElement(line, out line), CultureInfo.InvariantCulture));
                    parent1.localScale = new Vector3(float.Parse(getCurrentElement(line, out line), CultureInfo.InvariantCulture), float.Parse(getCurrentElement(line, out line), CultureInfo.InvariantCulture), float.Parse(getCurrentElement(line, out line), CultureInfo.InvariantCulture));
                    // Only depth-0 nodes get SwitchLeftRight, and every one of them gets it except
                    // the one named LayerBackground.
                    if(parent1.name != "LayerBackground")
                    {
                        parent1.gameObject.AddComponent("SwitchLeftRight");
                    }
                    if(line.Contains("SpriteRenderer:"))
                    {
                        parent1.gameObject.AddComponent("SpriteRenderer");
                        // The name runs from the first ':' to the last ','. With line
                        // '1,SpriteRenderer:rock,', IndexOf(':') is 16 and LastIndexOf(',') is 21,
                        // giving Substring(17, 4), which is 'rock'.
                        string spriteName = line.Substring(line.IndexOf(":") + 1, line.LastIndexOf(",") - line.IndexOf(":") - 1);
                        string url = "2dBG/" + spriteName;
                        // The sprite is requested with the '2dBG/' folder path and the bare name,
                        // and the result is assigned as returned.
                        parent1.GetComponent<SpriteRenderer>().sprite = ResControler.getInstance().getSprite(url, spriteName);
                    } 
                }else if(line.StartsWith("-,"))
                {
                    parent2 = go.transform;
                    // Attaches to the latest depth-0 node, so the line order written by save
                    // determines the parent.
                    parent2.parent = parent1;
                    parent2.name = getCurrentElement(line, out line);
                    parent2.localPosition = new Vector3(float.Parse(getCurrentElement(line, out line), CultureInfo.InvariantCulture), float.Parse(getCurrentElement(line, out line), CultureInfo.InvariantCulture), float.Parse(getCurrentElement(line, out line), CultureInfo.InvariantCulture));
                    parent2.localEulerAngles = new Vector3(float.Parse(getCurrentElement(line, out line), CultureInfo.InvariantCulture), float.Parse(getCurrentElement(line, out line), CultureInfo.InvariantCulture), float.Parse(getCurrentElement(line, out line), CultureInfo.InvariantCulture));
                    parent2.localScale = new Vector3(float.Parse(getCurrentElement(line, out line), CultureInfo.InvariantCulture), float.Parse(getCurrentElement(line, out line), CultureInfo.InvariantCulture), float.Parse(getCurrentElement(line, out line), CultureInfo.InvariantCulture));
                    if (line.Contains("SpriteRenderer:"))
                    {
                        parent2.gameObject.AddComponent("SpriteRenderer");
                        string spriteName = line.Substring(line.IndexOf(":") + 1, line.LastIndexOf(",") - line.IndexOf(":") - 1);
                        string url = "2dBG/" + spriteName;
                        parent2.GetComponent<SpriteRenderer>().sprite = ResControler.getInstance().getSprite(url, spriteName);
                    }
                }else if (line.StartsWith("--,"))
                {
                    parent3 = go.transform;
                    parent3.parent = parent2;
                    parent3.name = getCurrentElement(line, out line);
                    parent3.localPosition = new Vector3(float.Parse(getCurrentElement(line, out line), CultureInfo.InvariantCulture), float.Parse(getCurrentElement(line, out line), CultureInfo.InvariantCulture), float.Parse(getCurrentElement(line, out line), CultureInfo.InvariantCulture));
                    parent3.localEulerAngles = new Vector3(float.Parse(getCurrentElement(line, out line), CultureInfo.InvariantCulture), float.Parse(getCurrentElement(line, out line), CultureInfo.InvariantCulture), float.Parse(getCurrentElement(line, out line), CultureInfo.InvariantCulture));
                    parent3.localScale = new Vector3(float.Parse(getCurrentElement(line, out line), CultureInfo.InvariantCulture), float.Parse(getCurrentElement(line, out line), CultureInfo.InvariantCulture), float.Parse(getCurrentElement(line, out line), CultureInfo.InvariantCulture));
                    if (line.Contains("SpriteRenderer:"))
                    {
                        parent3.gameObject.AddComponent("SpriteRenderer");
                        string spriteName = line.Substring(line.IndexOf(":") + 1, line.LastIndexOf(",") - line.IndexOf(":") - 1);
                        string url = "2dBG/" + spriteName;
                        parent3.GetComponent<SpriteRenderer>().sprite = ResControler.getInstance().getSprite(url, spriteName);
                    }

                }else if(line.StartsWith("---,"))
                {
                    temp = go.transform;
                    // Depth-3 nodes attach to the latest depth-2 node; no prefix in the format
                    // goes deeper.
                    temp.parent = parent3;
                    temp.name = getCurrentElement(line, out line);
                    temp.localPosition = new Vector3(float.Parse(getCurrentElement(line, out line), CultureInfo.InvariantCulture), float.Parse(getCurrentElement(line, out line), CultureInfo.InvariantCulture), float.Parse(getCurrentElement(line, out line), CultureInfo.InvariantCulture));
                    temp.localEulerAngles = new Vector3(float.Parse(getCurrentElement(line, out line), CultureInfo.InvariantCulture), float.Parse(getCurrentElement(line, out line), CultureInfo.InvariantCulture), float.Parse(getCurrentElement(line, out line), CultureInfo.InvariantCulture));
                    temp.localScale = new Vector3(float.Parse(getCurrentElement(line, out line), CultureInfo.InvariantCulture), float.Parse(getCurrentElement(line, out line), CultureInfo.InvariantCulture), float.Parse(getCurrentElement(line, out line), CultureInfo.InvariantCulture));
                    if (line.Contains("SpriteRenderer:"))
                    {
                        temp.gameObject.AddComponent("SpriteRenderer");
                        string spriteName = line.Substring(line.IndexOf(":") + 1, line.LastIndexOf(",") - line.IndexOf(":") - 1);
                        string url = "2dBG/" + spriteName;
                        temp.GetComponent<SpriteRenderer>().sprite = ResControler.getInstance().getSprite(url, spriteName);
                    }
                }
                line = sr.ReadLine();
            }
            sr.Close();
            // This return ends the method, so Tools.initParticalSystem at the end runs only after
            // a DataSource import.
            return;
        }else
        {
            path = name;
            // The returned text is not parsed as JSON here; it is split into lines and read with
            // the same record format as the file branch.
            string json = DataSource.getJsonFromZipFile(path);
            // Splitting only on \r\n matches the NewLine set in save. RemoveEmptyEntries makes
            // blank lines get skipped here, whereas a blank line ends the file branch.
            string[] datas = json.Split(new string[]{ "\r\n" },System.StringSplitOptions.RemoveEmptyEntries);
            // The per-line parsing repeats the file branch above, so an edit to one branch must be
            // mirrored in the other.
            foreach(string s in datas)
            {
                string line = s;
                GameObject go = new GameObject();
                go.layer = 10;
                if (line.StartsWith(","))
                {
                    parent1 = go.transform;
                    parent1.parent = transform;
                    parent1.name = getCurrentElement(line, out line);
                    parent1.localPosition = new Vector3(float.Parse(getCurrentElement(line, out line), CultureInfo.InvariantCulture), float.Parse(getCurrentElement(line, out line), CultureInfo.InvariantCulture), float.Parse(getCurrentElement(line, out line), CultureInfo.InvariantCulture));
                    parent1.localEulerAngles = new Vector3(float.Parse(getCurrentElement(line, out line), CultureInfo.InvariantCulture), float.Parse(getCurrentElement(line, out line), CultureInfo.InvariantCulture), float.Parse(getCurrentElement(line, out line), CultureInfo.InvariantCulture));
                    parent1.localScale = new Vector3(float.Parse(getCurrentElement(line, out line), CultureInfo.InvariantCulture), float.Parse(getCurrentElement(line, out line), CultureInfo.InvariantCulture), float.Parse(getCurrentElement(line, out line), CultureInfo.InvariantCulture));
                    if (parent1.name != "LayerBackground")
                    {
                        parent1.gameObject.AddComponent("SwitchLeftRight");
                    }
                    if (line.Contains("SpriteRenderer:"))
                    {
                        parent1.gameObject.AddComponent("SpriteRenderer");
                        string spriteName = line.Substring(line.IndexOf(":") + 1, line.LastIndexOf(",") - line.IndexOf(":") - 1);
                        string url = "2dBG/" + spriteName;
                        parent1.GetComponent<SpriteRenderer>().sprite = ResControler.getInstance().getSprite(url, spriteName);
                    }
                }
                else if (line.StartsWith("-,"))
                {
                    parent2 = go.transform;
                    parent2.parent = parent1;
                    parent2.name = getCurrentElement(line, out line);
                    parent2.localPosition = new Vector3(float.Parse(getCurrentElement(line, out line), CultureInfo.InvariantCulture), float.Parse(getCurrentElement(line, out line), CultureInfo.InvariantCulture), float.Parse(getCurrentElement(line, out line), CultureInfo.InvariantCulture));
                    parent2.localEulerAngles = new Vector3(float.Parse(getCurrentElement(line, out line), CultureInfo.InvariantCulture), float.Parse(getCurrentElement(line, out line), CultureInfo.InvariantCulture), float.Parse(getCurrentElement(line, out line), CultureInfo.InvariantCulture));
                    parent2.localScale = new Vector3(float.Parse(getCurrentElement(line, out line), CultureInfo.InvariantCulture), float.Parse(getCurrentElement(line, out line), CultureInfo.InvariantCulture), float.Parse(getCurrentElement(line, out line), CultureInfo.InvariantCulture));
                    if (line.Contains("SpriteRenderer:"))
                    {
                        parent2.gameObject.AddComponent("SpriteRenderer");
                        string spriteName = line.Substring(line.IndexOf(":") + 1, line.LastIndexOf(",") - line.IndexOf(":") - 1);
                        string url = "2dBG/" + spriteName;
                        parent2.GetComponent<SpriteRenderer>().sprite = ResControler.getInstance().getSprite(url, spriteName);
                    }
                }
                else if (line.StartsWith("--,"))
                {
                    parent3 = go.transform;
                    parent3.parent = parent2;
                    parent3.name = getCurrentElement(line, out line);
                    parent3.localPosition = new Vector3(float.Parse(getCurrentElement(line, out line), CultureInfo.InvariantCulture), float.Parse(getCurrentElement(line, out line), CultureInfo.InvariantCulture), float.Parse(getCurrentElement(line, out line), CultureInfo.InvariantCulture));
                    parent3.localEulerAngles = new Vector3(float.Parse(getCurrentElement(line, out line), CultureInfo.InvariantCulture), float.Parse(getCurrentElement(line, out line), CultureInfo.InvariantCulture), float.Parse(getCurrentElement(line, out line), CultureInfo.InvariantCulture));
                    parent3.localScale = new Vector3(float.Parse(getCurrentElement(line, out line), CultureInfo.InvariantCulture), float.Parse(getCurrentElement(line, out line), CultureInfo.InvariantCulture), float.Parse(getCurrentElement(line, out line), CultureInfo.InvariantCulture));
                    if (line.Contains("SpriteRenderer:"))
                    {
                        parent3.gameObject.AddComponent("SpriteRenderer");
                        string spriteName = line.Substring(line.IndexOf(":") + 1, line.LastIndexOf(",") - line.IndexOf(":") - 1);
                        string url = "2dBG/" + spriteName;
                        parent3.GetComponent<SpriteRenderer>().sprite = ResControler.getInstance().getSprite(url, spriteName);
                    }

                }
                else if (line.StartsWith("---,"))
                {
                    temp = go.transform;
                    temp.parent = parent3;
                    temp.name = getCurrentElement(line, out line);
                    temp.localPosition = new Vector3(float.Parse(getCurrentElement(line, out line), CultureInfo.InvariantCulture), float.Parse(getCurrentElement(line, out line), CultureInfo.InvariantCulture), float.Parse(getCurrentElement(line, out line), CultureInfo.InvariantCulture));
                    temp.localEulerAngles = new Vector3(float.Parse(getCurrentElement(line, out line), CultureInfo.InvariantCulture), float.Parse(getCurrentElement(line, out line), CultureInfo.InvariantCulture), float.Parse(getCurrentElement(line, out line), CultureInfo.InvariantCulture));
                    temp.localScale = new Vector3(float.Parse(getCurrentElement(line, out line), CultureInfo.InvariantCulture), float.Parse(getCurrentElement(line, out line), CultureInfo.InvariantCulture), float.Parse(getCurrentElement(line, out line), CultureInfo.InvariantCulture));
                    if (line.Contains("SpriteRenderer:"))
                    {
                        temp.gameObject.AddComponent("SpriteRenderer");
                        string spriteName = line.Substring(line.IndexOf(":") + 1, line.LastIndexOf(",") - line.IndexOf(":") - 1);
                        string url = "2dBG/" + spriteName;
                        temp.GetComponent<SpriteRenderer>().sprite = ResControler.getInstance().getSprite(url, spriteName);
                    }
                }
            }
        }
        // Called once the whole hierarchy from DataSource has been created.
        Tools.initParticalSystem();

    }

    /// <summary>
    /// Drops everything up to and including the first comma of _line, stores the rest in line, and
    /// returns the text before the next comma. The returned field stays at the start of line, so
    /// the next call skips exactly one comma to reach the following field. Example: ',Rock,1,' sets
    /// line to 'Rock,1,' and returns 'Rock'.
    /// </summary>
    public string getCurrentElement(string _line,out string line)
    {
        // If _line has no comma, IndexOf returns -1 and the whole string is kept.
        line = _line.Substring(_line.IndexOf(",") + 1);
        // If the remainder has no comma, IndexOf returns -1 and Substring throws
        // ArgumentOutOfRangeException.
        return line.Substring(0, line.IndexOf(","));
    }
}
