/*
 * One wall row from DataWall.json, which DataSource indexes by id in wallMap.
 */
using UnityEngine;
using LitJson;

public class DataWall
{
    public DataWall()
    {
    }
    public int id { get; set; }
    public string atlas { get; set; }
    public string icon { get; set; }
    public int blood { get; set; }
    public string type { get; set; }
}
