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
    /// Orders by attackNum: -1 when this attackNum is lower, 0 when equal and 1 when higher.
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
                Res = -1;
            }
            else
            {
                Res = attackNum == TempInfo.attackNum ? 0 : 1;
            }
            return Res;
        }

        catch (System.Exception e)
        {
            throw new System.Exception(e.Message);
        }
    }
}
