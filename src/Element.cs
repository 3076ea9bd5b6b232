/*
 * Builds and drives one grid element tile from DataElement records. initWithData picks the right
 * record for the element's level and battle mode, then localInit fills the tile's state and
 * creates its sprite under the parent. Click, drag and lighting methods change isSelected and
 * isCurrent and swap sprites, and they work with Scene's node grid and callbacks to build the
 * player's chain. The Hulu and Yinyangping item handlers explode or mark this tile and start their
 * effects.
 */
using UnityEngine;
using System.Collections;

public class Element : Node {

    public Element()
    {
        isEmpty = true;
        isLocked = false;
    }

    public override void initWithData(Transform parent, long _id, int _x, int _y,bool isMap = false)
    {
        // 防止服务端传回0
        DataElement elementData = DataSource.elementMap[_id];
        // An entry above level 1 is used as looked up. An entry at level 1 or lower is replaced by
        // the entry at _id plus the color-based offset from Tools.getElementLevelWithColor.
        if (elementData.level > 1)
        {

        }
        else
        {
            elementData = DataSource.elementMap[_id + Tools.getElementLevelWithColor(elementData.colorType)];
        }
        // map战斗中如果对战双方为兄弟，本方r1为对方r2
        if (elementData.skillstyle != 0 && isMap && !XYParameterControler.isFB)
        {
            // This drops the level-offset entry and goes back to the raw _id record, so a skill
            // element in a map battle outside isFB keeps its unleveled data.
            elementData = DataSource.elementMap[_id];
        }
        
		// 透明格子不做创建处理 atlas=empty
		if(elementData.atlas == "empty") {
			// No node is created, and isEmpty stays true from the constructor, so later light,
			// unLight, onClick and canFalling all treat this tile as empty.
			return;
		}      
        mAtlas = elementData.atlas;
        mSprite = elementData.icon;

        localInit(parent, elementData, _x, _y, isMap);
    }

	public override bool canFalling ()
	{
		// A tile can fall only when it is filled, movable, not already moving and has a positive
		// color.
		bool retBool = false; 

		if(!isEmpty && canMove && !isMoving && colorType > 0){
			retBool = true;
		}

		return retBool;
	}

    // 元素格普通初始化
    private void localInit(Transform parent, DataElement data, int _x, int _y, bool isMap)
    {
        // base.init(0) runs first, so the assignments below win over anything it sets.
        base.init(0);
        x = _x;
        y = _y;
        id = data.id;
        pid = data.pid;         // 前级ID
        attack = data.attack;   // 元素基础攻击力
        colorType = data.colorType;

		skillDistValue = data.skillDistValue;
        skillForce = data.force;    // 技能威力
        skillStyle = data.skillstyle;   // 技能类型
        oneExp = data.exp;   // 经验值
        attackBlood = data.attackBlood; // 攻击时造成的伤害值
        isEmpty = false;    // 是否已经填充元素
        canBeSelected = true;   // 是否可选
        // Only colors 1 to 6 can be dragged. Color 0, negative colors and colors above 6 stay
        // fixed in place.
        if (colorType > 0 && colorType <= 6)
        {
            canMove = true; // 能否被拖走
        }
        else
        {
            canMove = false;
        }
        isCurrent = true;
        blood = 1;  // 血量
        isEncircle = false;
        sId = -1;
        aNode = null;
        isHintSelected = false;
        isSkillUsed = false;

        // Grid x is the row and y is the column, at 90 units per cell. Map mode shifts rows up by
        // 8 cells, so x=2, y=3 gives (270, 900) instead of (270, 180).
        node = (GameObject)Object.Instantiate(Scene.nodePrefab, Vector3.zero, Quaternion.identity);
        node.transform.parent = parent;
        node.transform.localEulerAngles = Vector3.zero;
        if (isMap)
        {
            node.transform.localPosition = new Vector3(y * 90f, (x + 7 + 1) * 90f, 0);
            // The cover is added only in map mode and only after node exists, because the cover is
            // parented to it.
            addBombSkillCover();
        }
        else
        {
            node.transform.localPosition = new Vector3(y * 90f, x * 90f, 0);
        }
        node.transform.localScale = new Vector3(1, 1, 1);
        node.GetComponent<UI2DSprite>().sprite2D = ResControler.getInstance().getSprite(mAtlas, mSprite);
        node.transform.name = "Element_" + x + "_" + y + "_" + id;

    }

    private void addBombSkillCover()
    {
        // Only bomb-style tiles (skillStyle 2) with a positive color get a cover. Its sprite is
        // named by skillDistValue in the same atlas, and its depth is one above the tile so it
        // draws on top.
        if (skillStyle == 2 && colorType > 0)
        {
            GameObject skillCover = Object.Instantiate(Scene.nodePrefab) as GameObject;
            // Removes the sprite animation component copied from the prefab, so the cover shows a
            // single still sprite.
            Object.Destroy(skillCover.GetComponent(typeof(UI2DSpriteAnimation)));
            skillCover.transform.parent = node.transform;
            skillCover.tag = "SkillSprite";
            skillCover.name = skillCover.tag;
            skillCover.transform.GetComponent<UIWidget>().pivot = UIWidget.Pivot.Center;
            skillCover.transform.localPosition = GameConst.skillCoverLocalPosition;
            skillCover.transform.localScale = Vector3.one * 0.85f;
            skillCover.transform.eulerAngles = Vector3.zero;
            skillCover.GetComponent<UI2DSprite>().sprite2D = ResControler.getInstance().getSprite(mAtlas, skillDistValue.ToString());
            skillCover.GetComponent<UI2DSprite>().depth = node.GetComponent<UI2DSprite>().depth + 1;
        }
    }

    // 高亮
    public override void light(bool isShake = true)
    {
        if (isEmpty) { return; }
        if (isShake)
        {
            PlayAnimation("clicklight", true);
        }
        // The highlighted sprite is the icon name plus "l", for example "icon3" becomes "icon3l".
        // unLight restores the plain mSprite.
        string spriteStr = mSprite + "l";
        node.GetComponent<UI2DSprite>().sprite2D = ResControler.getInstance().getSprite(mAtlas, spriteStr);
    }

    public override void someoneOnClick(int _colorType)
    {
        if (isEmpty || !canBeSelected)
        {
            return;
        }
        // A tile matches when the colors are equal or either side is Universal. A tile that does
        // not match is dimmed to 60% gray at 65% alpha unless it is already selected, and
        // isCurrent false makes onDrag ignore it.
        if (colorType == _colorType || _colorType==(int)ColorType.Universal || colorType==(int)ColorType.Universal)
        {
            node.GetComponent<UI2DSprite>().color = new Color(1, 1, 1, 1);
            isCurrent = true;
        }
        else
        {
            if (!isSelected)
            {
                node.GetComponent<UI2DSprite>().color = new Color(0.6f, 0.6f, 0.6f, 0.65f);
            }
            isCurrent = false;
        }
    }

    public override void unLight(bool isAnimate = false)
    {
        if (isEmpty) { return; }
        // Stops a running clicklight animation from light(true) before the normal sprite is put
        // back.
        if (node.GetComponent<Animation>().isPlaying)
        {
            stopAnimation();
        }
        isSelected = false;

        node.GetComponent<UI2DSprite>().sprite2D = ResControler.getInstance().getSprite(mAtlas, mSprite);
    }

    // 单击普通元素格
    public override bool onClick()
    {
        // 是否可选，能否动
        if (!isEmpty && canBeSelected && skillStyle != 1)
        {
            // Tiles with skillStyle 1 cannot start a selection. Returning true tells the caller a
            // chain has begun.
            isSelected = true;
            isCurrent = true;
            light(true);
            return true;
        }
        return false;
    }

    // 拖动普通元素格
    public override int onDrag(int lastx, int lasty, int last2x, int last2y)
    {
        // The return codes are: 1 for a newly selected tile within one step of (lastx, lasty),
        // diagonals included; 2 for a backtrack; and -1 otherwise. For the path (2,2)→(2,3),
        // dragging back onto (2,2) matches last2, so the tile at (2,3) is deselected and unlit and
        // undoClickCallback(0) runs.
        if (canBeSelected && isCurrent)
        {
            // 转向划向自己
            if (!isSelected && Mathf.Abs(x - lastx) < 2 && Mathf.Abs(y - lasty) < 2)
            {
                isSelected = true;
                light();
                return 1;
            }
            // 划回自己已经选中过的
            else if (isSelected && x == last2x && y == last2y)
            {
                Scene.nodeDatas[lastx, lasty].isSelected = false;
                Scene.nodeDatas[lastx, lasty].unLight();
                Scene.getInstance().undoClickCallback(0);
                return 2;
            }
            
        }
        return -1;
    }

    public override int explosion()
    {
        // Reports this tile's id to Scene, then deals 1 damage to the bottom node in the same
        // cell. Each exploded tile counts as 1.
        Scene.getInstance().objectDestroyCallback(id, false);
        Scene.getInstance().bottomNodes[x, y].hurt(1);
        return 1;
    }

    public override void onDaojuClick(DaojuID _id, Node priorNode = null)
    {
        // Only Hulu and Yinyangping act on a tile. The other three listed items do nothing here,
        // and unknown IDs are only logged.
        switch (_id)
        {
            case DaojuID.Hulu:  // 变元素为对应颜色
                onTrigerDaojuHulu();

                Scene.getInstance().unlightThePanel();
                break;
            case DaojuID.Bajiaoshan:

                break;
            case DaojuID.Huangjinsheng:
                break;
            case DaojuID.Linglongta:
                break;
            case DaojuID.Yinyangping:   // 满血黑洞
                onTrigerDaojuYinyangping();
                Scene.getInstance().unlightThePanel();
                break;
            default:
                Debug.LogError("wrong daojuId:"+_id);
                break;
        }
    }

    private void onTrigerDaojuHulu()
    {
        Transform huluAnimationTrans = GameObject.Find("UPNGUILayer").transform.FindChild("TXbaohulu");
        huluAnimationTrans.gameObject.SetActive(true);

        // Both lists are cleared first, so the loop below handles only nodes added during this
        // trigger.
        Scene.getInstance().selectedQueue.Clear();
        GameConst.bombArr.Clear();
        // A bomb tile fires its skill and is not queued itself. Any other tile is queued directly.
        // In both cases it explodes just below.
        if (skillStyle == 2)
        {
            isSkillUsed = true;
            SkillControler.getInstance().trigerBomb((SkillDistValue)skillDistValue, this);
        }
        else
        {
            Scene.getInstance().selectedQueue.Enqueue(this);
        }

        explosion();
        Scene.getInstance().clickCallback(id, false);
        for (int i = 0; i < GameConst.bombArr.Count; i++)
        {
            Node temp = GameConst.bombArr[i] as Node;

            // Only filled nodes marked isEncircle are exploded. Every exploded node counts toward
            // the blood bar, but only exact Element instances are queued.
            if (temp.isEmpty || !temp.isEncircle)
            {
                continue;
            }
            if (temp.GetType() == typeof(Element))
            {
                Scene.getInstance().selectedQueue.Enqueue((Element)temp);
            }
            temp.explosion();
        }

        // The queue size is stored on Scene and sets how far the blood bar animation moves.
        int selectedCount = Scene.getInstance().selectedQueue.Count;
        Scene.getInstance().selectedQueueCount = selectedCount;
        XYAnimationControler.getInstance().playBloodBarAnimation(selectedCount, true);
        XYAnimationControler.getInstance().playExploreAnimation(1);

        GameObject obj = Resources.Load("Prefab/XYEffect_fly") as GameObject;
        GameObject effectObj = Object.Instantiate(obj) as GameObject;
        effectObj.transform.parent = node.transform.parent;
        effectObj.transform.localPosition = node.transform.localPosition + new Vector3(0, 45, 0);
        effectObj.transform.localScale = Vector3.one;
        // The material name is built from the color, so colorType 3 loads "3_gai".
        effectObj.GetComponentInChildren<Renderer>().sharedMaterial = Resources.Load("" + colorType + "_gai") as Material;
        effectObj.name = "fly";

        Hashtable scaleHashtable = new Hashtable();
        scaleHashtable.Add("looptype", "none");
        scaleHashtable.Add("easetype", iTween.EaseType.easeInOutExpo);
        scaleHashtable["scale"] = Vector3.zero;
        scaleHashtable["time"] = 2f;
        // Scaling starts after 0.5 s and moving after 0.3 s. Both take 2 s, so the effect shrinks
        // to nothing as it reaches local (580, 630).
        scaleHashtable["delay"] = 0.5f;
        Hashtable moveHashtable = new Hashtable();
        moveHashtable.Add("looptype", iTween.LoopType.none);
        moveHashtable["time"] = 2f;
        moveHashtable["delay"] = 0.3f;
        moveHashtable.Add("easetype", iTween.EaseType.easeInOutExpo);
        moveHashtable.Add("position", new Vector3(580, 630, 0));
        moveHashtable.Add("islocal", true);
        moveHashtable.Add("oncompletetarget", XYAnimationControler.getInstance().gameObject);
        moveHashtable.Add("oncompleteparams", effectObj);
        // When the move ends, onTrigerDaojuHuluEnd is called on the animation controller's object
        // with the effect object as its argument.
        moveHashtable.Add("oncomplete", "onTrigerDaojuHuluEnd");

        iTween.ScaleTo(effectObj, scaleHashtable);
        iTween.MoveTo(effectObj, moveHashtable);

        GameObject.Find("LayerDaoju").transform.FindChild("DaojuParticle").gameObject.SetActive(false);
    }

    private void onTrigerDaojuYinyangping()
    {
        // The shared effect under LayerButton is moved to this tile, raised 45 units, and
        // replayed. The rest is handed to XYAnimationControler with this tile.
        GameObject postEffect = node.transform.parent.parent.FindChild("LayerButton").FindChild("TXyinyangping").gameObject;
        postEffect.SetActive(true);
        postEffect.transform.localPosition = node.transform.localPosition + new Vector3(0, 45, 0);
        postEffect.GetComponent<ParticleSystem>().Play();

        // Clears Scene's daojuNode list before the animation starts, then returns this tile to its
        // plain sprite.
        Scene.getInstance().daojuNode.Clear();
        XYAnimationControler.getInstance().PlayYinyangpingAnimation(this);
        unLight(false);
        GameObject.Find("LayerDaoju").transform.FindChild("DaojuParticle").gameObject.SetActive(false);
    }
}
