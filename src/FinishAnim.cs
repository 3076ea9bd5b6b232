/*
 * Plays the skill-replacement sequence and related stage changes. replaceSkillStage checks the
 * replace flag, pauses the stage and, if the hero skill has a pending change, asks it for a target
 * node. A copy of the skill sprite is then spawned above the hero and scaled up. On finish it
 * plays a sound and bounces onto the node. The second callback swaps the node's type, refills the
 * skill bars, destroys the copy and resumes the boss stage. Update keeps listed node sprites
 * opaque white every frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class FinishAnim : MonoBehaviour {
	[HideInInspector]
	public static int StartPosition = -1;
	[HideInInspector]
	public Vector3 FinalPosition;
	public Node callNode;
	public Node diamondNode;
	public Node attackNode;
	[HideInInspector]
	public GameObject skillAvatar;
	public HeroSkill usHeroskill;
	[HideInInspector]
	public bool isreplaceState=false;
	public GameObject usSkillObject;
	
	public static ArrayList diamondArr = new ArrayList();
	public Queue attackMonsterQueue = new Queue();
	public ArrayList attackMonsterArr = new ArrayList();

	public bool  getReplaceSkillState(){
		return isreplaceState;
	}
	public void  setReplaceSkillState(bool result){
		isreplaceState = result;
	}
	public GameObject getUsSkillObject()
	{
		return usSkillObject;
	}
	public void setUsSkillObject(GameObject obj)
	{
		usSkillObject = obj;
	}
	/// <summary>
	/// Every non-empty node in the shared diamond list and in attackMonsterArr is reset to opaque
	/// white each frame, overriding any tint set elsewhere.
	/// </summary>
	void Update(){
		if (GameConst.diamondArr.Count > 0) {

			foreach(Node tmpNode in GameConst.diamondArr ){
				if(tmpNode.node==null || tmpNode.isEmpty){
					continue;
				}
				UI2DSprite sprite = tmpNode.node.GetComponent<UI2DSprite> ();
				sprite.color=new Color(1,1,1,1);
			}
			
			
		}

		if (attackMonsterArr.Count > 0) {
			
			foreach(Node tmpNode in attackMonsterArr ){
				if(tmpNode.node==null || tmpNode.isEmpty){
					continue;
				}
				UI2DSprite sprite = tmpNode.node.GetComponent<UI2DSprite> ();
				sprite.color=new Color(1,1,1,1);
			}
		}
	}
    /// <summary>
    /// Spreads num cooldown resets over 0.3 seconds: with num 3 each waits 0.1 s.
    /// GameConst.expDictpos and expArr are read at index gNum, so both need at least num entries;
    /// with num 0 the loop is skipped.
    /// </summary>
    public IEnumerator skillAppearForSure(int num)
    {
        int gNum = 0;
        while (gNum < num)
        {
            yield return new WaitForSeconds(0.3f / num);
            int heroIndex = GameConst.expDictpos[gNum];
            Scene.getInstance().skillArray[heroIndex].skillUndoCold(2, true, GameConst.expArr[gNum]);
            gNum ++;
        }
        yield return new WaitForSeconds(0.1f);
        if(!usHeroskill.getChangeSkill()){
            usHeroskill.setHideSkillObjStateKeepCoroutInActive (false);
        }
        yield return new WaitForSeconds(0.1f);

        // The fixed bound of 5 needs skillArray to hold at least five skills.
        for (int idx = 0; idx < 5; idx ++)
        {
            if (Scene.getInstance().skillArray[idx] != usHeroskill)
                Scene.getInstance().skillArray[idx].setHideSkillObjStateKeepCoroutInActive(false);
        }
        Scene.getInstance().changeState(STAGE.BOSS_STAGE, 1);

    }
	public void skillStartPositionFinished(GameObject _skillAvatar,Node _node)
	{
		callNode=_node;
		_skillAvatar.GetComponent<UI2DSprite>().depth=2;
		_skillAvatar.transform.Find("SkillSprite").GetComponent<UI2DSprite>().depth=3;
		TweenPosition tweenPos =_skillAvatar.AddComponent<TweenPosition>();
		tweenPos.from=_skillAvatar.transform.localPosition;
		// The replaced node's position mapped into the avatar's parent space.
		tweenPos.to=_skillAvatar.transform.parent.InverseTransformPoint(callNode.node.transform.position);
		tweenPos.delay=0.05f;
		tweenPos.duration=0.3f;
		tweenPos.method=UITweener.Method.BounceIn;
		tweenPos.PlayForward();
		// Both the callback and its argument are bound by name, to a method and to the callNode
		// field, so renaming either breaks the chain.
		EventDelegate ed2 = new EventDelegate(this, "repalceSkillAnimationSecondCallBack"); 
		ed2.parameters[0] = new EventDelegate.Parameter(this,"callNode");
		tweenPos.AddOnFinished(ed2);
	}
	public void skillReplaceAnimationShow(Node node)
	{
		callNode=node;
		// The copy starts 80 units above the hero in this object's space and is tagged so the
		// second callback can find it.
		skillAvatar = GameObject.Instantiate(Scene.nodePrefab)as GameObject;
		skillAvatar.transform.parent=this.transform;
		skillAvatar.tag="skillAvatar";
		skillAvatar.GetComponent<UI2DSprite>().sprite2D=usHeroskill.usSkillObjReal.GetComponent<UI2DSprite>().sprite2D;
		usHeroskill.getSkillChildShow(skillAvatar,false,false);
		skillAvatar.transform.localPosition=this.transform.InverseTransformPoint(usHeroskill.usHero.hero.transform.position)+new Vector3(0,80,0);
		skillAvatar.transform.localScale=new Vector3(40,40,1);
		skillAvatar.transform.localRotation = Quaternion.Euler(Vector3.zero);
		TweenScale tweenScale=skillAvatar.AddComponent<TweenScale>();
		tweenScale.from=new Vector3(0.3f,0.3f,1);
		tweenScale.to=new Vector3(1.5f,1.5f,1);
		tweenScale.duration=0.2f;
		tweenScale.PlayForward();
		EventDelegate ed1 = new EventDelegate(this, "repalceSkillAnimationFirstCallBack"); 
		ed1.parameters[0] = new EventDelegate.Parameter(this,"skillAvatar");
		ed1.parameters[1] = new EventDelegate.Parameter(this,"callNode");
		tweenScale.AddOnFinished(ed1);
	}
	public void repalceSkillAnimationFirstCallBack(GameObject _skillAvatar,Node _node)
	{
		XYSoundEffectControler.getInstance().playSound("throwball", 0);
		skillStartPositionFinished(_skillAvatar,_node);
	}
	public void repalceSkillAnimationSecondCallBack(Node mNode)
	{
		usHeroskill.ReplaceRectBombNodeType(mNode,DataSource.heroMap[usHeroskill.usHero.dh.id].skillId,ReplaceSkillState.skillState);
		usHeroskill.usSkillObjReal.transform.Find("SkillBG1").GetComponent<UI2DSprite>().fillAmount=1;
		usHeroskill.usSkillObjReal.transform.Find("SkillBG2").GetComponent<UI2DSprite>().fillAmount=1;
		usHeroskill.setHideSkillObjStateKeepCoroutInActive (false);
		usHeroskill.setChangeSkill(false);
		// The copy is found by tag, not through the skillAvatar field, so any other object
		// carrying that tag could be destroyed instead.
		GameObject tmpAvatar = GameObject.FindGameObjectWithTag("skillAvatar");
		Destroy(tmpAvatar);
		Scene.getInstance().changeState(STAGE.BOSS_HANDLE_STAGE,1);
	}
	/// <summary>
	/// Clearing the flag before the animation lets the sequence run once per request; without the
	/// flag the stage resumes with argument 6.
	/// </summary>
	public void replaceSkillStage(){
		if (getReplaceSkillState()) {
			Scene.getInstance ().changeState (STAGE.PAUSA_STATG,1);
			setReplaceSkillState(false);
			repalceStageAniamtion();
		}else{
			Scene.getInstance().changeState(STAGE.BOSS_HANDLE_STAGE,6);
		}
	}
	public void repalceStageAniamtion(){
		// Without a pending change the stage resumes with argument 4, and with a change but no
		// node returned it resumes with 5.
		if(usHeroskill.getChangeSkill()){
			Node replaceNode =usHeroskill.updateSkillElement(usHeroskill.usHero.dh.elementid);
			if(replaceNode!=null){
				skillReplaceAnimationShow(replaceNode);
			}else{
				Scene.getInstance().changeState(STAGE.BOSS_HANDLE_STAGE,5);
			}
		}else{
			Scene.getInstance().changeState(STAGE.BOSS_HANDLE_STAGE,4);
		}
	}
}
