/*
 * Component that carries one id field and has no per-frame behavior.
 */
using UnityEngine;

public class HeroItem : MonoBehaviour
{
    public long heroID = 0; // 道具或技能的id（根据heroSkill的类型去唯一匹）
    void Start()
    {
    }

    void Update()
    {
    }
}
