using UnityEngine;

/// <summary>
/// 目标数据
/// </summary>
public class GoalData {

    /// <summary>
    /// The current count, as the field's own comment says.
    /// </summary>
    public int num;//当前数量
    public string atlas;//icon
    public string sprite;//icon

}
