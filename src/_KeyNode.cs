/*
 * A plain pair of integer x and y coordinates with no behavior.
 */
using UnityEngine;

public class _KeyNode {
    public int x { get; set; }
    public int y { get; set; }
}
