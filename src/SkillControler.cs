/*
 * Runs the skill and bomb effects on the 7-by-7 board in Scene.nodeDatas. StartSkillChangeElement
 * routes a gesture to one of three actions: moving a bomb, firing bombs along the click path, or
 * converting and restoring the cells around a skill centre. Firing runs refreshBombCircle, then
 * trigerBomb, then enCircleTheNode, which chains into any unused bomb it reaches and fills
 * GameConst.bombArr, expArr and expDictpos. Conversion runs RectChangeElement with isShapeHaveNode
 * and ChangeElementForSkill, claiming cells through aNode and keeping their earlier id in sId for
 * undo. PrizeDiamondFoeElement selects or releases diamond monsters beside the path.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Timers;
using LitJson;
using ICSharpCode.SharpZipLib.Zip;
using System.Security.Cryptography;
using HeroColor = HeroSlideShow.Color;

public class SkillControler : MonoBehaviour
{

    /// <summary>
    /// Logs when Awake has not yet run but still returns the null instance, so callers must not run
    /// before this component's Awake.
    /// </summary>
    public static SkillControler getInstance()
    {
        if (_instance == null)
        {
            Debug.LogError("the skill controler is null");
        }
        return _instance;
    }
    private static SkillControler _instance;
    void Awake() {
        _instance = this;
    }

    /// <summary>
    /// 开始技能换元素
    /// </summary>
    /// <param name="operater"></param>
    /// <param name="firstNode"></param>
    /// <param name="secondNode"></param>
    public void StartSkillChangeElement(SkillOperateType operater, Node firstNode, Node secondNode, Hero hero, HeroSkill heroSkill, bool isAdd = true)
    {
        // skillStyle 0 marks a plain cell, so only skill nodes go through the dispatch below.
        if (firstNode.skillStyle == 0)
        {
            Debug.LogError("并非技能点却调用");
            return;
        }
        switch (operater) {
            case SkillOperateType.bombMove:
                // A bomb moves only onto a plain cell; dragging it onto another bomb (skillStyle
                // 2) is only logged.
                if (secondNode.skillStyle == 0)
                {
                    moveBombToElement(firstNode, secondNode);
                    // With isAdd false the drag is stepping back, so selection and highlight
                    // return to the bomb and are taken off the destination.
                    if (!isAdd) {
                        firstNode.isSelected = true;
                        firstNode.light(true);
                        secondNode.isSelected = false;
                        secondNode.unLight(false);
                    }
                }
                else if (secondNode.skillStyle == 2)
                {
                    Debug.Log("同一炸弹相连");
                }
                break;
            case SkillOperateType.bombTriger:
                // Only a bomb can be fired; its shape code then picks which bombs on the click
                // path go off in refreshBombCircle.
                if (firstNode.skillStyle == 2)
                {
                    SkillDistValue shapeEnum = (SkillDistValue)firstNode.skillDistValue;
                    refreshBombCircle(shapeEnum);
                }
                break;
            case SkillOperateType.changeSkillAdd:
                RectChangeElement(firstNode, true, hero, heroSkill);
                break;
            case SkillOperateType.changeSkillMin:
                RectChangeElement(firstNode, false, hero, heroSkill);
                break;
        }
    }


    /// <summary>
    /// 将炸弹移动到另一个元素节点上
    /// </summary>
    /// <param name="bomb"></param>
    /// <param name="destElement"></param>
    public void moveBombToElement(Node bomb, Node destElement)
    {
        // An empty destination is ignored; otherwise the two nodes trade places, both are
        // repositioned, and the bomb's sId records the destination's id.
        if (destElement.isEmpty == true)
        {
            return;
        }
        Scene.getInstance().switchNodes(bomb, destElement);
        bomb.reSetPosition(true);
        bomb.sId = destElement.id;
        destElement.reSetPosition(true);
    } 

    /// <summary>
    /// Rebuilds a cell's GameObject with a new id at the same x, y and parent. skillState also
    /// resets the scale and may add the hero's skill overlay, while elementState only swaps the id.
    /// Empty cells are left alone.
    /// </summary>
    public void ChangeElementForSkill(Node node, long repalceId, ReplaceSkillState changeId, Hero hero, HeroSkill heroSkill) {
        if (node.isEmpty == true)
            return;
        switch (changeId) { 
            case ReplaceSkillState.skillState:
                int tempId = (int)node.id;//剩下那种元素的sId，与元素的横条颜色有关
                Transform tempTransform = node.node.transform.parent;
                // Unity's Destroy takes effect at the end of the frame; the cell's visuals are
                // rebuilt right away by initWithData under the saved parent.
                UnityEngine.Object.Destroy(node.node);
                node.initWithData(tempTransform, repalceId, node.x, node.y, false);
                // Set after initWithData so sId holds the id the cell had before this call;
                // RectChangeElement's undo branch reads it back from here.
                node.sId = tempId;
                node.node.transform.localScale = Vector3.one;
                //change skill panel
                if (node.skillStyle == 2)//2,为能产生炸弹的技能节点
                {
                    // The overlay needs the hero's sprite names, so a missing hero only logs an
                    // error and no overlay is added.
                    if (hero.getHeroExist())
                    {
                        getSkillChildShow(node.node, true, false, hero, heroSkill);
                    }
                    else {
                        Debug.LogError("hero is not exist but the skill is created");
                    }
                }
                break;
            case ReplaceSkillState.elementState:
                int tempId2 = (int)node.id;//剩下那种元素的sId，与元素的横条颜色有关
                Transform tempTransform2 = node.node.transform.parent;
                UnityEngine.Object.Destroy(node.node);
                node.initWithData(tempTransform2, repalceId, node.x, node.y, false);
                node.sId = tempId2;
                break;
           
        }
    }

    /// <summary>
    /// Adds a child sprite tagged "SkillSprite" on top of pObj, showing the hero's secondary
    /// sprite. With isKeep it clones pObj itself; otherwise it clones the node prefab and removes
    /// its sprite animation so the image stays still.
    /// </summary>
    public void getSkillChildShow(GameObject pObj, bool isCenter, bool isKeep, Hero hero, HeroSkill heroSkill)
    {
        GameObject go;
        if (isKeep)
        {
            go = Instantiate(pObj) as GameObject;
        }
        else {
            go = Instantiate(Scene.nodePrefab) as GameObject;
            Destroy(go.GetComponent(typeof(UI2DSpriteAnimation)));
        }

        go.transform.parent = pObj.transform;
        go.transform.GetComponent<UIWidget>().pivot = UIWidget.Pivot.Center;
        go.tag = "SkillSprite";
        go.name = go.tag;
        go.GetComponent<UIWidget>().pivot = UIWidget.Pivot.Center;
        go.transform.localPosition = GameConst.skillCoverLocalPosition;
        go.transform.localScale = Vector3.one * 0.85f;
        go.transform.eulerAngles = Vector3.zero;
        go.GetComponent<UI2DSprite>().sprite2D = ResControler.getInstance().getSprite(hero.atlasNameSec, hero.spriteNameSec);
        // One depth above the parent so the overlay draws over the node's own sprite.
        go.GetComponent<UI2DSprite>().depth = pObj.GetComponent<UI2DSprite>().depth + 1;
    }

    /// <summary>
    /// 将所选节点所触发的炸弹范围全部变为白色
    /// </summary>
    /// <param name="bombNode"></param>
    private void refreshBombCircle(SkillDistValue skillDistValue)
    {
        Node[,] nodeDatas = Scene.nodeDatas;
        // The reset through ClearBombJust runs before the scan, so the circles drawn below start
        // from it.
        Scene.getInstance().ClearBombJust(true);
        // Only the first ClickRecordTop entries of clickRecord form the live path; every path cell
        // whose shape code equals the given one fires.
        for(int i=0;i<Scene.ClickRecordTop;i++){
            int tx = Scene.clickRecord[i].x;
            int ty = Scene.clickRecord[i].y;
            if(nodeDatas[tx,ty].skillDistValue == (int)skillDistValue){
                trigerBomb(skillDistValue, nodeDatas[tx, ty]);
            }
        }
    }

    /// <summary>
    /// 触发弹子范围所形成的伤害
    /// </summary>
    /// <param name="skillDistValue"></param>
    /// <param name="bomb"></param>
    public void trigerBomb(SkillDistValue skillDistValue, Node bomb)
    {
        // Spreads one bomb's blast over a shape centred on it, with skillForce as the radius,
        // clipped to board indexes 0 to 6. Each covered cell goes to enCircleTheNode, which can
        // fire further bombs recursively.
        Node[,] nodeDatas = Scene.nodeDatas;
        int index_X = bomb.x;
        int index_Y = bomb.y;
        // Marked before spreading so a chain that reaches this bomb again through enCircleTheNode
        // does not refire it; this is what ends the recursion.
        bomb.isSkillUsed = true;
        int _force = bomb.skillForce;

        switch (skillDistValue)
        {
            case SkillDistValue.BombRow:
                // Row varies only the second index: force 2 at y 5 covers y 3 to 6, since 7 is off
                // the board, which makes 4 cells.
                for (int i = -_force; i <= _force; i++)
                {
                    if (index_Y + i <= 6 && index_Y + i >= 0)
                    {
                        enCircleTheNode(nodeDatas[index_X, index_Y + i], bomb);
                    }
                }
                break;
            case SkillDistValue.BombCol:
                for (int i = -_force; i <= _force; i++)
                {
                    if (index_X + i <= 6 && index_X + i >= 0)
                    {
                        enCircleTheNode(nodeDatas[index_X + i, index_Y], bomb);
                    }
                }
                break;
            // Keeps cells with |i| + |j| <= force, a diamond: force 1 gives 5 cells, force 2 gives
            // 1 + 3 + 5 + 3 + 1 = 13.
            case SkillDistValue.BombNine:
                for (int i = -_force; i <= _force; i++)
                {
                    for (int j = -_force; j <= _force; j++)
                    {
                        if (index_X + i <= 6 && index_X + i >= 0 && index_Y + j <= 6 && index_Y + j >= 0)
                        {
                            if (i == 0 || j == 0 || ((i != 0) && index_Y + j <= index_Y + _force - Mathf.Abs(i) && index_Y + j >= index_Y - _force + Mathf.Abs(i)))
                            {
                                enCircleTheNode(nodeDatas[index_X + i, index_Y + j], bomb);
                            }
                        }
                    }
                }
                break;
            // The full square of (2 * force + 1) squared cells, so 9 for force 1 before clipping.
            case SkillDistValue.BombRect:
                for (int i = -_force; i <= _force; i++)
                {
                    for (int j = -_force; j <= _force; j++)
                    {
                        if (index_X + i <= 6 && index_X + i >= 0 && index_Y + j <= 6 && index_Y + j >= 0)
                        {
                            enCircleTheNode(nodeDatas[index_X + i, index_Y + j], bomb);                            
                        }
                    }
                }
                break;
            // A plus sign of 4 * force + 1 cells, so force 2 covers 9.
            case SkillDistValue.BombTen:
                for (int i = -_force; i <= _force; i++)
                {
                    for (int j = -_force; j <= _force; j++)
                    {
                        if (index_X + i <= 6 && index_X + i >= 0 && index_Y + j <= 6 && index_Y + j >= 0)
                        {
                            if (i == 0 || j == 0)
                            {
                                enCircleTheNode(nodeDatas[index_X + i, index_Y + j], bomb);
                            }
                        }
                    }
                }
                break;
            case SkillDistValue.BombBen:
                // The bomb is already marked used, so with force below 2 it is spent and covers
                // nothing.
                if (_force < 2)
                {
                    Debug.Log("攻击力不足,此形状无法生成");
                    return;
                }
                for (int i = -_force; i <= _force; i++)
                {
                    for (int j = -_force; j <= _force; j++)
                    {
                        if (index_X + i <= 6 && index_X + i >= 0 && index_Y + j <= 6 && index_Y + j >= 0)
                        {
                            // Keeps cells where |i| < force or |j| < force, the square without its
                            // four corners: force 2 gives 25 - 4 = 21 cells.
                            if (((index_X + i) > (index_X - _force) && (index_X + i) < (index_X + _force)) || ((index_Y + j) > (index_Y - _force) && (index_Y + j) < (index_Y + _force)))
                            {
                                enCircleTheNode(nodeDatas[index_X + i, index_Y + j], bomb);
                            }
                        }
                    }
                }
                break;
            case SkillDistValue.BombKill:
                // Covers all 49 cells whatever the force.
                for (int i = 0; i < 7; i++)
                {
                    for (int j = 0; j < 7; j++)
                    {
                        enCircleTheNode(nodeDatas[i, j], bomb);
                    }
                }

                break;
            default:
                Debug.LogError("没有此形状枚举");
                break;

        }
    }

    /// <summary>
    /// Handles one covered cell. An unused bomb there fires first, then the cell is circled once
    /// and sorted by type: monsters are only queued in bombArr, and unselected elements also give
    /// experience and cooldown to their colour's skill.
    /// </summary>
    private void enCircleTheNode(Node bNode, Node sourceBomb)
    {
        if (bNode.isEmpty == false && bNode.skillStyle == 2 && bNode.isSkillUsed == false)
        {//此节点是有效节点,且是与主动爆炸的节点是同类型的炸弹
            trigerAnotherBomb(sourceBomb,bNode);        
        }
        // isEncircle keeps a cell from being counted twice when blasts overlap, so each cell adds
        // to the arrays at most once per firing.
        if (bNode.isEmpty == false && bNode.isEncircle == false) {
            bNode.isEncircle = true;
            createCircleInstance(bNode);
            // Coloured skill nodes, styles 1 and 2, report their colour to trigerSkillRecord.
            if (bNode.colorType > 0)
            {
                if (bNode.skillStyle == 2 || bNode.skillStyle == 1)
                {
                    Scene.getInstance().trigerSkillRecord(bNode.colorType, true);
                }
            }
            // Exact type comparison, so subclasses of Monster or Element match neither branch.
            if (bNode.GetType() == typeof(Monster))
            {
                GameConst.bombArr.Add(bNode);
            }
            else if (bNode.GetType() == typeof(Element) && bNode.isSelected == false)
            {
                Scene.getInstance().clickCallback(bNode.id, false);
                HeroColor heroColorType = Tools.getHeroColor(bNode.colorType);
                // HeroColor values start at 1 while skillArray starts at 0: a colour value of 3
                // feeds skillArray[2]. expDictpos and expArr grow in step, pairing each index with
                // its experience.
                int index = (int)heroColorType - 1;
                GameConst.expDictpos.Add(index);
                GameConst.expArr.Add(bNode.oneExp);
                Scene.getInstance().skillArray[index].skillUndoCold(1, true, bNode.oneExp);
                GameConst.bombArr.Add(bNode);
            }
        }
    }

    /// <summary>
    /// 触发另一个弹子
    /// </summary>
    /// <param name="destEnumValue"></param>
    /// <param name="destBomb"></param>
    public void trigerAnotherBomb(Node sourceBomb,Node destBomb) {
        //rank the bombs
        if (sourceBomb.skillDistValue == (int)SkillDistValue.BombCol || sourceBomb.skillDistValue == (int)SkillDistValue.BombRow)
        {
            if (destBomb.skillDistValue == (int)SkillDistValue.BombCol && sourceBomb.skillDistValue == (int)SkillDistValue.BombCol)
            {
                destBomb.changeBombSkillCover(SkillDistValue.BombCol);
                trigerBomb(SkillDistValue.BombCol, destBomb);
            }
            else if (destBomb.skillDistValue == (int)SkillDistValue.BombRow && sourceBomb.skillDistValue == (int)SkillDistValue.BombRow)
            {
                destBomb.changeBombSkillCover(SkillDistValue.BombRow);
                trigerBomb(SkillDistValue.BombRow, destBomb);
            }
            else {
                trigerBomb((SkillDistValue)destBomb.skillDistValue, destBomb);
            }
        }
        else {
            trigerBomb((SkillDistValue)destBomb.skillDistValue, destBomb);
        }
    }

    /// <summary>
    /// 创建炸弹的圈圈 爆炸后变白色
    /// </summary>
    /// <param name="parent"></param>
    static public void createCircleInstance(Node parent)
    {
 
        if (parent.isEmpty == true)
        {
            Debug.Log("x,y:" + parent.x + parent.y + "is empty");
            return;
        }
        GameObject tempObj = Instantiate(Scene.AperturePrefab) as GameObject;
        tempObj.transform.parent = parent.node.transform;
        tempObj.name = "CircleSprite";
        tempObj.tag = "CircleSprite";
        tempObj.transform.localScale = Vector3.one;
        tempObj.transform.localPosition = parent.node.transform.position;
        // Offset 40 units up on the local y axis, with rotation cleared below.
        tempObj.transform.localPosition = tempObj.transform.localPosition + new Vector3(0, 40, 0);
        tempObj.transform.localRotation = Quaternion.Euler(Vector3.zero);
    }


    /// <summary>
    /// 将等腰形状上的所有可变化节点改变为一类型节点
    /// </summary>
    /// <param name="firstNode"></param>
    private void RectChangeElement(Node firstNode, Hero hero, HeroSkill heroSkill)
    {
        RectChangeElement(firstNode, false, hero, heroSkill);
    }

    /// <summary>
    /// Converts, with isAdd, or restores the unselected plain elements in the centre's shape. Cells
    /// hold the claim in aNode, and the first centre to claim a cell keeps it until its own undo.
    /// Empty or unselectable centres do nothing.
    /// </summary>
    private void RectChangeElement(Node firstNode, bool isAdd, Hero hero, HeroSkill heroSkill)
    {
        if (firstNode.isEmpty == true || firstNode.canBeSelected == false)
            return;
        int x = firstNode.x;
        int y = firstNode.y;
        Node[,] tempNodeDatas = Scene.nodeDatas;
        int force, rangeMin, rangeMax;
        // The centre's data gives the radius (force), the id that converted cells take (pid) and
        // the shape code.
        DataElement data = DataSource.elementMap[firstNode.id];
        force = data.force;
        rangeMin =  - force;
        rangeMax = force;
        int pId = data.pid;
        SkillDistValue skillDistValue = (SkillDistValue)data.skillDistValue;

        // Scans the square of side 2 * force + 1 around the centre; isShapeHaveNode then trims it
        // to the shape.
        for (int i = rangeMin; i <= rangeMax; i++)
        {
            for (int j = rangeMin; j <= rangeMax; j++)
            {                
                if (x + i >= 0 && x + i <= 6 && y+j <= 6 && y+j >= 0)
                {
                    if (tempNodeDatas[x + i, y+j].isEmpty == false && tempNodeDatas[x + i, y+j].GetType() == typeof(Element) && tempNodeDatas[x + i, y + j].isElement() 
                        && tempNodeDatas[x + i, y + j].canBeSelected
                        )
                    {
                        if(tempNodeDatas[x + i,y + j].skillStyle != 0)
                            continue;
                        // A cell claimed by a different centre is skipped, so overlapping skills
                        // never overwrite each other's saved ids.
                        if (tempNodeDatas[x + i, y + j].aNode != firstNode && tempNodeDatas[x + i, y + j].aNode != null)
                            continue;
                        if (isShapeHaveNode(force, i, j, x, y, skillDistValue))
                        {
                            // Selected cells, those already on the path, are neither converted nor
                            // restored.
                            if (tempNodeDatas[x + i, y + j].isSelected == false)
                            {
                                if (isAdd)
                                {
                                    // elementState copies the cell's current id into sId before
                                    // rebuilding, which is what the undo branch restores later.
                                    ChangeElementForSkill(tempNodeDatas[x + i, y + j], pId, ReplaceSkillState.elementState, hero, heroSkill);
                                    tempNodeDatas[x + i, y + j].aNode = firstNode;
                                    tempNodeDatas[x + i, y + j].node.GetComponent<UI2DSprite>().color = new Color(1f, 1f, 1f, 1f);
                                    tempNodeDatas[x + i, y + j].isCurrent = true;
                                }
                                else if (tempNodeDatas[x + i, y + j].aNode == firstNode) {
                                    // Undo rebuilds only the cells this centre claimed from sId and then
                                    // sets sId to -1.
                                    // This keeps the saved id from being used twice.
                                    long tempId = tempNodeDatas[x + i, y + j].sId;
                                        ChangeElementForSkill(tempNodeDatas[x + i, y + j], tempId, ReplaceSkillState.elementState, hero, heroSkill);
                                    tempNodeDatas[x + i, y + j].aNode = null;
                                    tempNodeDatas[x + i, y + j].sId = -1;
                                    // A restored cell whose id equals pId keeps isCurrent, since
                                    // it already had the target type.
                                    if (tempNodeDatas[x + i, y + j].id != pId)
                                    {
                                        tempNodeDatas[x + i, y + j].isCurrent = false;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        
    }

    /// <summary>
    /// 判断形状上的中心元素
    /// </summary>
    /// <param name="i"></param>
    /// <param name="j"></param>
    /// <param name="x"></param>
    /// <param name="y"></param>
    /// <param name="shape"></param>
    /// <returns></returns>
    private bool isShapeHaveNode(int force,int i,int j,int x,int y,SkillDistValue shape) {
        switch (shape)
        {
            case SkillDistValue.BombRow:
                // A row keeps the centre's x (i is 0) and a column its y (j is 0); the other offset
                // is tested against the board.
                if ((y + j) > 6 || (y + j) < 0 || i != 0)
                {
                    return false;
                }
                else {
                    return true;
                }
            case SkillDistValue.BombCol:

                if ((x + i) > 6 || (x + i) < 0 || j != 0)
                {
                    return false;
                }
                else {
                    return true;
                }
            case SkillDistValue.BombTen:
                if ((x + i) > 6 || (x + i) < 0 || (y + j) > 6 || (y + j) < 0)
                {
                    return false;
                }
                else {
                    if (i == 0 || j == 0)
                        return true;
                    else
                        return false;
                }
            case SkillDistValue.BombRect:
                if ((x + i) > 6 || (x + i) < 0 || (y + j) > 6 || (y + j) < 0)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            case SkillDistValue.BombNine:
                if ((x + i) > 6 || (x + i) < 0 || (y + j) > 6 || (y + j) < 0)
                {
                    return false;
                }
                // Same diamond as trigerBomb: force 2 with i = 1 keeps j from -1 to 1.
                if (i == 0 || j == 0 || ((i != 0) && j <= force-Mathf.Abs(i) && j >= (-force + Mathf.Abs(i))))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            case SkillDistValue.BombBen:
                if ((x + i) > 6 || (x + i) < 0 || (y + j) > 6 || (y + j) < 0)
                {
                    return false;
                }
                if ((x + i) > (x - force) && (x + i) < (x + force) || (y + j) > (y - force) && (y + j) < (y + force))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            case SkillDistValue.BombKill:
                // No bounds check here; RectChangeElement checks the board before calling.
                return true;
            default:
                Debug.LogError("不存在rect技能类型");
                return false;
        }
    }

    /// <summary>
    /// 加钻石触发的影响力
    /// </summary>
    public void PrizeDiamondFoeElement(bool isAddIn,int clickRecordTop)
    {
        int min = 0;
        int max = -1;
        ButtonCoor[] clickRecord = Scene.clickRecord;
        Node[,] nodeDatas = Scene.nodeDatas;
        if (isAddIn)
        {
            if (clickRecordTop == 3)
            {
                min = 0;
                max = clickRecordTop - 1;
            }
            else if (clickRecordTop > 3)
            {
                min = clickRecordTop - 1;
                max = min;
            }
            for (int i = min; i <= max; i++)
            {
                int index_X = clickRecord[i].x;
                int index_Y = clickRecord[i].y;
                for (int m = -1; m <= 1; m++)
                {
                    for (int n = -1; n <= 1; n++)
                    {
                        if (index_X + m < 0 || index_X + m > 6 || index_Y + n < 0 || index_Y + n > 6
                            || nodeDatas[index_X + m, index_Y + n].isSelected)
                            continue;

                        Node destNode = nodeDatas[index_X + m, index_Y + n];
                        // Keeps the four edge neighbours and the cell itself out of the 3-by-3, so
                        // diagonals are never affected.
                        if (m == 0 || n == 0)
                        {

                            // A monster joins only once, through isInDiamondArr, and not if a
                            // blast has already circled it.
                            if (destNode.GetType() == typeof(Monster) && (destNode.monsterStyle == 1) && destNode.isInDiamondArr == false && destNode.isEncircle == false)
                            {
                                destNode.isSelected = true;
                                destNode.isCurrent = true;
                                destNode.isInDiamondArr = true;
                                GameConst.diamondArr.Add(destNode);
                                XYAnimationControler.DiamondAnimationShow(destNode, false);
                            }



                        }
                    }
                }
            }
        }
        else
        {//消失的情况下
            if (clickRecordTop < 3) {
                min = 0;
                max = clickRecordTop - 1;
            }
            else{
                min = clickRecordTop - 1;
                max = clickRecordTop - 1;
            }
            for (int i = min; i <= max; i++)
            {
                int index_X = clickRecord[i].x;
                int index_Y = clickRecord[i].y;
                for (int m = -1; m <= 1; m++)
                {
                    for (int n = -1; n <= 1; n++)
                    {
                        // On removal only selected neighbours are looked at, mirroring the
                        // unselected filter used when adding.
                        if (index_X + m < 0 || index_X + m > 6 || index_Y + n < 0 || index_Y + n > 6
                            || nodeDatas[index_X + m, index_Y + n].isSelected== false)
                            continue;

                        Node destNode = nodeDatas[index_X + m, index_Y + n];
                        if (m == 0 || n == 0)
                        {

                            if (destNode.GetType() == typeof(Monster) && (destNode.monsterStyle == 1))
                            {
                                destNode.isSelected = false;
                                destNode.isCurrent = false;
                                destNode.isInDiamondArr = false;
                                // Checked because the monster may have been selected without being
                                // listed in diamondArr.
                                if (GameConst.diamondArr.Contains(destNode))
                                {
                                    GameConst.diamondArr.Remove(destNode);
                                }
                                
                                XYAnimationControler.DiamondAnimationShow(destNode, true);
                            }



                        }
                    }
                }
            }
        }
    }

	void Start () {
	
	}

  
}
