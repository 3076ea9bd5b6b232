/*
 * Keeps one hero's skill icon, its two cooldown bars and the board edits made when the skill
 * fires. initSkill needs usHero and usSkillObjReal set; it copies stats, fills the icon and hides
 * it. skillUndoCold then drains or refills SkillBG1 or SkillBG2 step by step. When SkillBG1
 * empties, isChangeElement turns on and updateSkillElement starts returning a target from
 * getDestElementForTheSkill. ReplaceRectBombNodeType swaps a chosen node's object for one built
 * from a new id.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class HeroSkill
{
	public GameObject usSkillObj { get; set; }
   
	public GameObject usSkillObjReal { get; set; }
	public Hero usHero { get; set; }
    public bool isChangeElement { get; set; }
    public bool isSkillShowStart;
    public int attackValue{get;set;}
    public int forceValue { get; set; }
    public float currentExp { get; set; }
    /// <summary>
    /// -1 while SkillBG1 is not empty. It becomes 0 when SkillBG1 empties, each further layer-1
    /// drain adds one and each refill subtracts one. The bar refills only after the count falls
    /// below zero. Example: two extra drains give 2, and the third refill is the first to raise the
    /// bar.
    /// </summary>
    public int zeroExp { get; set; }
    
    
	public HeroSkill()
	{
		this.usSkillObj = null;
		this.usSkillObj = null;
		this.usHero = null;
        this.isChangeElement = false;
        this.attackValue = 0;
        this.forceValue = 0;
        this.zeroExp = -1;
	}
    public void setChangeSkill(bool isChange)
    {
        isChangeElement = isChange;
    }
    public bool getChangeSkill()
    {
        return isChangeElement;
    }

	public void setSkillShowStart(bool result)
	{
		isSkillShowStart = result;
	}
	public bool getSkillShowStart()
	{
		return this.isSkillShowStart;
	}

	public void initSkill()
	{
        this.currentExp = 1;
        this.isSkillShowStart = false;
        this.isChangeElement = false;
        // Attack and force are copied as ints at init, so later changes to usHero.de need
        // initSkill to run again.
        this.attackValue = usHero.de.attack;
        this.forceValue = usHero.de.force;
		this.usSkillObjReal.GetComponent<UI2DSprite>().sprite2D = ResControler.getInstance().getSprite(this.usHero.atlasName, this.usHero.spriteName);
        usSkillObjReal.transform.Find("SkillBG1").GetComponent<UI2DSprite>().sprite2D = ResControler.getInstance().getSprite(this.usHero.atlasName, this.usHero.spriteName);
        usSkillObjReal.transform.Find("SkillBG2").GetComponent<UI2DSprite>().sprite2D = ResControler.getInstance().getSprite(this.usHero.atlasName, this.usHero.spriteName);
        // Style 2 adds a static overlay on the icon. It also clones each bar into a SkillSprite
        // child, whose fill skillUndoCold keeps matched to the bar.
        if (usHero.de.skillstyle == 2)
        {
            getSkillChildShow(usSkillObjReal, true, false);
            getSkillChildShow(usSkillObjReal.transform.Find("SkillBG1").gameObject, true,true);
            getSkillChildShow(usSkillObjReal.transform.Find("SkillBG2").gameObject, true, true);  
        }
		usSkillObjReal.transform.Find("Grade/Name").GetComponent<UILabel>().text = this.usHero.heroName.ToString();
		usSkillObjReal.transform.Find("Grade/Num").GetComponent<UILabel>().text = this.usHero.gradeNum.ToString();
		usSkillObjReal.transform.Find("Grade/Attack").GetComponent<UILabel>().text = this.usHero.attackForce.ToString();
		usSkillObjReal.transform.Find("Grade/Element").GetComponent<UI2DSprite>().sprite2D = ResControler.getInstance().getSprite(this.usHero.elementAtlas, this.usHero.elementSprite);
        setHideSkillObjStateKeepCoroutInActive(false);//默认持球技能对象Obj不激活
	}

    public void setHideSkillObjStateKeepCoroutInActive(bool result)
    {
        if (usSkillObjReal != null)
        {
            usSkillObjReal.SetActive(result);
        }
    }
	//是否冷却技能过后的处理
	public void skillUndoCold(int layer, bool change, float oneExp)
	{
		// change true drains the layer's bar by oneExp/needExp and false refills it. Example:
		// needExp 10 and oneExp 2 move the fill by 0.2, so a full bar empties in five drains.
		if (usHero.getHeroExist() == false)
		{
			return;
		}
        if (!usSkillObjReal.activeInHierarchy)
        {
            usSkillObjReal.SetActive(true);
        }
		//正在冷却的技能条数间的判断
		string skillLayer ="SkillBG"+ layer.ToString();
        UI2DSprite skillLayerPanel = usSkillObjReal.transform.Find(skillLayer).GetComponent<UI2DSprite>();
		if (change)
		{
			// Once SkillBG1 is empty, further drains only count up zeroExp.
			if (layer == 1 && getChangeSkill())
			{
                zeroExp++;
                return;
			}
			skillLayerPanel.fillAmount -= oneExp / usHero.needExp;
			// The tolerance absorbs float error so the bar snaps to zero; emptying SkillBG1 turns
			// isChangeElement on.
			if (skillLayerPanel.fillAmount <= 0.00001f)
			{
				skillLayerPanel.fillAmount = 0;
				if (layer == 1)
				{
					setChangeSkill(true);
                    zeroExp = 0;
				}
			}
		}
		else
		{
			//SkillBG1的冷却过后会根据之前冷却状态，变为冷却中，或者保持冷却状态
			if (layer == 1)
			{
                if (getChangeSkill())
                {
                    zeroExp--;
                }
                if (zeroExp >= 0)
                {
                    return;
                }
                // A step taken below currentExp may overshoot it; the next call snaps the bar back
                // to currentExp.
                if (skillLayerPanel.fillAmount < currentExp)
                {
                    skillLayerPanel.fillAmount += oneExp / usHero.needExp;
                }
                else
                {
                    skillLayerPanel.fillAmount = currentExp;
                }
                // Any positive fill ends the empty state, which stops updateSkillElement from
                // returning targets.
                if (skillLayerPanel.fillAmount > 0)
                {
                    setChangeSkill(false);

                }
			}
			else
			{
				skillLayerPanel.fillAmount += oneExp / usHero.needExp;
			}
		}
		if (usHero.de.skillstyle == 2)
		{
			skillLayer += "/SkillSprite";
			usSkillObjReal.transform.Find(skillLayer).GetComponent<UI2DSprite>().fillAmount = skillLayerPanel.fillAmount;
		}
	}
	//出现技能后的光效动画
	public void skillGradientShow()
	{
		// Plays the appear animation once per setSkillShowStart(true). The flag is cleared before
		// the coroutine starts on usSkillObj's FinishAnim.
		if (usHero.getHeroExist() == false || getSkillShowStart() == false)
		{
			return;
		}
		this.setSkillShowStart(false);
		FinishAnim fs = usSkillObj.GetComponent<FinishAnim>();
		fs.StartCoroutine(fs.skillAppearForSure(GameConst.expArr.Count));
	}
	//技能元素的最匹配选择（从最优化）
	public Node updateSkillElement(int typeId)
	{
        if (usHero.getHeroExist() == false)
        {
            return null;
        }
		Node destNode = null;
        if (getChangeSkill())
        {
            destNode = getDestElementForTheSkill(DataSource.elementMap[typeId].colorType);
		}
		return destNode;
	}
	//得到是否在墙的左边或是在墙的上边
	bool isSurroundByWall(System.Object obj)
	{
		// True when any of the four wall slots around the cell is set: horizontal at x and x+1,
		// vertical at y and y+1. This means x+1 and y+1 must be valid indices.
		Node node = (Node)obj;
		int x = node.x;
		int y = node.y;
		
		if (Scene.getInstance().wallHDatas[x, y].isEmpty && Scene.getInstance().wallVDatas[x, y].isEmpty 
			&& Scene.getInstance().wallVDatas[x, y + 1].isEmpty && Scene.getInstance().wallHDatas[x + 1, y].isEmpty)
		{
			return false;
		}
		return true;
	}
	//随机出在最上一行颜色除技能球和已选择目标球的最匹配的一个
	public Node getDestElementForTheSkill(int colorType)
	{
		// Picks at random in three fallback stages. First it tries row 6 elements of colorType,
		// then any row 6 element, both with skillStyle 0. Last it tries any selectable,
		// non-monster, non-bomb node in rows 0 to 5 that no wall touches. Returns null only when
		// all three stages are empty.
		Node[,] nodeArr = Scene.nodeDatas;
		List<Node> list = new List<Node>();
		List<Node> topRowList = new List<Node>();
		int row = 6;

		for (int i = 0; i < 7; i++)
		{
			// The exact-type check skips subclasses of Element, and any node with a nonzero
			// skillStyle is skipped.
			if (nodeArr[row, i].isEmpty == false  && nodeArr[row, i].GetType() == typeof(Element)
                && nodeArr[row, i].skillStyle == 0)
			{
				if (nodeArr[row, i].colorType == colorType)
				{
					list.Add(nodeArr[row, i]);
				}
				topRowList.Add(nodeArr[row, i]);
			}
		}
		int len = list.Count;
		if (len >= 2)
		{
			System.Random rd = new System.Random(Guid.NewGuid().GetHashCode());
			len = rd.Next(len);
			return list[len];
		}
		else if (len == 1)
		{
			return list[0];
		}
		len = topRowList.Count;
		if (len >= 2)
		{
			System.Random rd = new System.Random(Guid.NewGuid().GetHashCode());
			len = rd.Next(len);
			return topRowList[len];
		}
		else if (len == 1)
		{
			return topRowList[0];
		}
		// list is empty here because the colour stage found nothing, so it is reused.
		for (int i = 0; i < 6; i++)
		{
			for (int j = 0; j < 7; j++)
			{
				if (nodeArr[i, j].canBeSelected == true && nodeArr[i, j].isEmpty == false
					&& Tools.getBombRectSkillStyle(nodeArr[i, j]) == SkillStyle.None
					 && nodeArr[i, j].GetType() != typeof(Monster) && isSurroundByWall(nodeArr[i, j]) == false)
				{
					list.Add(nodeArr[i, j]);
				}
			}
		}
		len = list.Count;
		if (len >= 2)
		{
			System.Random rd = new System.Random(Guid.NewGuid().GetHashCode());
			len = rd.Next(0,len);
			return list[len];
		}
		else if (len == 1)
		{
			return list[0];
		}
		return null;
	}
    public void getSkillChildShow(GameObject parent, bool isExample,bool isKeep)
	{
		// isKeep clones parent; otherwise a node prefab is used with its sprite animation removed.
		// The child sits one depth above parent, at one of two preset offsets chosen by isExample,
		// and shows the hero's second sprite.
		GameObject skillchild;
        if (isKeep)
        {
            skillchild = UnityEngine.Object.Instantiate(parent) as GameObject;
        }
        else
        {
            skillchild = UnityEngine.Object.Instantiate(Scene.nodePrefab) as GameObject;
            UnityEngine.Object.Destroy(skillchild.GetComponent(typeof(UI2DSpriteAnimation)));
        }
		skillchild.transform.parent = parent.transform;
		skillchild.tag = "SkillSprite";
		skillchild.name = skillchild.tag;
		skillchild.GetComponent<UIWidget>().pivot = UIWidget.Pivot.Center;
		if (isExample)
		{
			skillchild.transform.localPosition = GameConst.skillCoverLocalPositionExample;
		}
		else
		{
			skillchild.transform.localPosition = GameConst.skillCoverLocalPosition;
		}
		skillchild.transform.localScale = Vector3.one * 0.85f;
		skillchild.transform.eulerAngles = Vector3.zero;
		skillchild.GetComponent<UI2DSprite>().sprite2D = ResControler.getInstance().getSprite(usHero.atlasNameSec, usHero.spriteNameSec);
        skillchild.GetComponent<UI2DSprite>().depth = parent.GetComponent<UI2DSprite>().depth + 1;
	}

    public static void getFirstSkillChildShow(GameObject pObj,long id)
    {
        // id must be a key of DataSource.elementMap. The sprite is named by the element's
        // skillDistValue and placed at the parent's origin.
        DataElement elementData = DataSource.elementMap[id];
        GameObject skillchild = UnityEngine.Object.Instantiate(Scene.nodePrefab) as GameObject;
        UnityEngine.Object.Destroy(skillchild.GetComponent(typeof(UI2DSpriteAnimation)));
        skillchild.transform.parent = pObj.transform;
        skillchild.tag = "SkillSprite";
        skillchild.name = skillchild.tag;
        skillchild.transform.localPosition = Vector3.zero;
        skillchild.transform.localScale = Vector3.one * 0.85f;
        skillchild.transform.eulerAngles = Vector3.zero;
        skillchild.GetComponent<UI2DSprite>().sprite2D = ResControler.getInstance().getSprite(elementData.atlas, elementData.skillDistValue.ToString());
        skillchild.GetComponent<UI2DSprite>().depth = pObj.GetComponent<UI2DSprite>().depth + 1;
    }
    public void ReplaceRectBombNodeType(Node node, long repalceId, ReplaceSkillState changeId)
	{
		// Empty nodes are left as they are. Both states destroy the node's object and rebuild it
		// from repalceId in the same cell and parent, keeping the old id in sId. skillState also
		// adds an overlay when the new node is a bomb, from the hero if present, else from the
		// element data.
		if (node.isEmpty == true)
		{
			return;
		}
		switch (changeId)
		{
			case ReplaceSkillState.skillState:
				int tid = (int)node.id;
				GameObject parent = node.node.transform.parent.gameObject;
				UnityEngine.Object.Destroy(node.node);
				node.initWithData(parent.transform, repalceId, node.x, node.y, false);
				node.sId = tid;
				node.node.transform.localScale = Vector3.one;
				if (Tools.getBombRectSkillStyle(node) == SkillStyle.SkillBomb)
				{
                    if(usHero.getHeroExist())
					    getSkillChildShow(node.node, false, false);
                    else
                        getFirstSkillChildShow(node.node, node.id);
				}
			break;
			case ReplaceSkillState.elementState:
				int nId = (int)node.id;
				GameObject parent1 = node.node.transform.parent.gameObject;
				UnityEngine.Object.Destroy(node.node);
				node.initWithData(parent1.transform, repalceId, node.x, node.y, false);
				node.sId = nId;
				break;
			default:
				break;
		}
	}
	public void onClickElement()
	{
        if (usHero.getHeroExist())
        {
            usSkillObjReal.transform.Find("Grade").gameObject.SetActive(false);
            usSkillObjReal.SetActive(false);
        }
	}
	public void lightNomalSkill()
	{
	}
	public void unLightHeroSkill()
	{
		// Dims every non-empty node of the 7 by 7 grid with a half grey, half transparent tint and
		// clears isCurrent.
		Node[,] nodeArr = Scene.nodeDatas;
		for (int i = 0; i < 7; i++)
		{
			for (int j = 0; j < 7; j++)
			{
				if (nodeArr[i, j].isEmpty)
				{
					continue;
				}
				nodeArr[i, j].node.GetComponent<UI2DSprite>().color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
				nodeArr[i, j].isCurrent = false;
			}
		}
	}
}
