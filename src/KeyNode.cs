using UnityEngine;
using System.Collections.Generic;

public class KeyNode : System.IComparable
{
    public KeyNode()
    {
        
    }
    /// <summary>
    ///     关键点的攻击序列
    /// </summary>
    public int attackNum { get; set; }

    public int x { get; set; }

    public int y { get; set; }

    /// <summary>
    ///     关键点是否为技能点
    /// </summary>
    public bool isSkill { get; set; }

    public List<StackNode> stackDataList { get; set; }
    /// <summary>
    /// Never returns -1 or equal. It gives 0 when this attackNum is lower and 1 otherwise,
    /// including for equal values, so sort order is not reliable.
    /// </summary>
    public int CompareTo(object obj)
    {
        try
        {
            int Res;
            // A null or non-KeyNode argument causes a NullReferenceException, which is thrown
            // again as a plain Exception that keeps only the message.
            KeyNode TempInfo = obj as KeyNode;
            if (attackNum < TempInfo.attackNum)
            {
                Res = 0;
            }
            else
            {
                Res = 1;
            }
            return Res;
        }

        catch (System.Exception e)
        {
            throw new System.Exception(e.Message);
        }
    }
}
