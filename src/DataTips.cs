/*
 * One tip row from DataTips.json; DataSource groups these by level in mapTips.
 */
using UnityEngine;
using LitJson;

public class DataTips
{
    public DataTips()
    {
    }
    public int tipsID { get; set; }
    public int level { get; set; }
    public string tipsContents { get; set; }
}
