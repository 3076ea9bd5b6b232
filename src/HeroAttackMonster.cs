/*
 * Drives the attack animation of the hero object at index 2 of the scene's hero array.
 * getHeroOrSkillIndex must run first to cache its Animator; StartAttackMonster then writes the
 * three animator parameters.
 */
using UnityEngine;

public class HeroAttackMonster : MonoBehaviour
{
    private Animator anim;
    private HeroRescueAdditive resue;
    public void getHeroOrSkillIndex()
    {
        anim = Scene.getInstance().heroObjArr[2].GetComponent<Animator>();
    }
    public void AttackMonsterAnimationChange(int animNum)
    {
    }
    public void CorHeroAttackMonster(int num, bool attack, bool end)
    {
        StartAttackMonster(num, attack, end);
    }
    public void StartAttackMonster(int num, bool attack, bool end)
    {
        anim.SetInteger("ClickNum", num);
        anim.SetBool("AttackMonster", attack);
        anim.SetBool("AttackEnd", end);
    }
}
