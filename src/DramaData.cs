/*
 * One dialogue line for a level; DataSource groups these by levelId in mapDramas, keeping file
 * order.
 */
using UnityEngine;
using LitJson;

public class DramaData
{
    public DramaData()
    {
    }

    public int levelId { get;set;}
    public string talker { get; set; }
    public int talkerColor { get; set; }
    public string contents { get; set; }
}
