/*
 * A sound id and name pair with public setters for JSON mapping.
 */
using UnityEngine;
using LitJson;

public class Datasound
{
    public Datasound()
    {
    }
    public int soundId { get; set; }
    public string soundName { get; set; }

}
