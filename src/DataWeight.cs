/*
 * Per-level weights for six element colours and for keys, read from DataWeight.json; DataSource
 * keys them by level in weightMap, so each level appears once.
 */
using LitJson;
using UnityEngine;

public class DataWeight
{
    public DataWeight()
    {
    }
    public int level { get; set; }
    public int redweight { get; set; }
    public int blueweight { get; set; }
    public int yellowweight { get; set; }
    public int greenweight { get; set; }
    public int purpleweight { get; set; }
    public int goldweight { get; set; }
    public int keyweight { get; set; }
}
