/*
 * A record of an id, a name and three text fields, with public setters for JSON mapping.
 */
using UnityEngine;
using LitJson;

public class FlData
{
    public FlData()
    {
    }

    public int id { get; set; }
    public string name { get; set; }
    public string flpicD { get; set; }
    public string flpicContent { get; set; }
    public string NorH { get; set; }
}
