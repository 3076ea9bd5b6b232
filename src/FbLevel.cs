/*
 * One level definition from FbLevel.json; DataSource indexes these by id in mapFbLevel, so ids
 * must be unique. LitJson fills each public setter from the JSON field of the same name.
 */
using UnityEngine;
using LitJson;

public class FbLevel
{
    public FbLevel()
    { }

    public int id { get; set; }
    public string name { get; set; }
    public string uiName { get; set; }
    public int keyNum { get; set; }
    public int heroId { get; set; }
    public int skillLevel { get; set; }
    public int background { get; set; }
    public string backPic { get; set; }
    public string grass_atlas { get; set; }
    public string sprites { get; set; }
    public int moveStep { get; set; }
    /// <summary>
    /// The three goal slots match by their numeric suffix: goalN, goalNid and goalN_num describe
    /// goal N.
    /// </summary>
    public string goal1 { get; set; }
    public int goal1id { get; set; }
    public int goal1_num { get; set; }
    public string goal2 { get; set; }
    public int goal2id { get; set; }
    public int goal2_num { get; set; }
    public string goal3 { get; set; }
    public int goal3id { get; set; }
    public int goal3_num { get; set; }
    public string atlas { get; set; }
    public string mapdata { get; set; }
    public int paotaoNum { get; set; }
    public string shareContent { get; set; }

}
