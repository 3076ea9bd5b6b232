/*
 * Fills the skill page with every atlas entry of style 2, resolving each to its DataElement. Each
 * skill goes into a color container and a "skill<order>" slot, and is shown with its icon when the
 * player's level for that element id is above zero, or with the lock sprite otherwise. Every slot
 * gets its click popup whether locked or not.
 */
using UnityEngine;

public class XYTujianSkill : MonoBehaviour {


    void OnEnable()
    {
        init();
        
    }

    public void init()
    {
        foreach(DataAtlas data in DataSource.mapAtlas.Values)
        {
            if (data.style == 2)
            {
                DataElement dataElement = DataSource.elementMap[data.atlasID];

                initSkill(dataElement, data.innerOrder, data.qualityD, data);
                
            }
        }
    }

    /// <summary>
    /// 初始化技能显示
    /// </summary>
    /// <param name="data">技能数据</param>
    /// <param name="order">技能显示位置</param>
    /// <param name="_icon">技能ICON</param>
    private void initSkill(DataElement data,int order,string _icon,DataAtlas dataAtlas)
    {
        // Color picks the container and order the slot, e.g. Red with innerOrder 3 resolves to
        // "skill_red/skill3".
        string color = string.Empty;
        string skillName = "skill" + order.ToString();

        switch ((ColorType)data.colorType)
        {
            case ColorType.Blue:
                color = "skill_blue";
                break;
            case ColorType.Green:
                color = "skill_green";
                break;
            case ColorType.Purple:
                color = "skill_purple";
                break;
            case ColorType.Red:
                color = "skill_red";
                break;
            case ColorType.Yellow:
                color = "skill_yellow";
                break;
            default:
                break;
        }

        Transform item = transform.FindChild(color).FindChild(skillName);
        
        item.GetComponent<XYTujianItem>().init(dataAtlas.ID);
        item = item.FindChild("item");

        //通过ID来判断该技能是否已经解锁
        int level = LocalData.getInstance().getLevelWithID(data.id);
        // A level of zero or less counts as not yet learned.
        if (level>0)
        {
            item.GetComponent<UI2DSprite>().SetDimensions(110, 110);
            item.GetComponent<UI2DSprite>().sprite2D = ResControler.getInstance().getSprite(data.atlas, data.icon);
            // skillstyle 2 skills overlay a cover sprite named by skillDistValue; other skills
            // hide the cover so a reused slot is reset.
            if (data.skillstyle == 2)
            {
                item.FindChild("cover").gameObject.SetActive(true);
                item.FindChild("cover").GetComponent<UI2DSprite>().sprite2D = ResControler.getInstance().getSprite(data.atlas, data.skillDistValue.ToString());
            }
            else
            {
                item.FindChild("cover").gameObject.SetActive(false);
            }
        }
        else
        {
            string spriteName = "TJ_lockS";
            item.GetComponent<UI2DSprite>().SetDimensions(125, 125);
            item.FindChild("cover").gameObject.SetActive(false);
            item.GetComponent<UI2DSprite>().sprite2D = ResControler.getInstance().getSprite("UI/"+spriteName, spriteName);
        }
    }
}
