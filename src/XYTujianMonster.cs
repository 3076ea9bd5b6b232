/*
 * Fills the monster page with every atlas entry of style 3, placing each in the child named "Item"
 * plus its innerOrder. An entry unlocks only when the player's current max level is strictly above
 * levelappear, e.g. levelappear 5 needs max level 6; only unlocked entries get init called for the
 * click popup, and locked ones show the lock sprite with the icon moved back to the origin.
 */
using UnityEngine;

public class XYTujianMonster : MonoBehaviour {


    void OnEnable()
    {
        init();

    }
    /// <summary>
    /// 初始化
    /// </summary>
    private void init()
    {
        foreach (DataAtlas data in DataSource.mapAtlas.Values)
        {
            if (data.style == 3)
            {
                initMonster(data);
            }
        }
    }

    private void initMonster(DataAtlas data)
    {
        Transform obj = transform.FindChild("Item" + data.innerOrder);

        if (LocalData.getInstance().getCurrentMaxLevel() > data.levelappear)
        {
            obj.GetComponent<XYTujianItem>().init(data.ID);

            obj.GetComponent<UI2DSprite>().sprite2D = ResControler.getInstance().getSprite("UI/" + data.qualityD, data.qualityD);
            obj.FindChild("icon").GetComponent<UI2DSprite>().SetDimensions(220, 220);
            obj.FindChild("icon").transform.localPosition = new Vector3(0, 16, 0);
			obj.FindChild("icon").GetComponent<UI2DSprite>().sprite2D = ResControler.getInstance().getSprite("UI/" + data.pic, data.pic);

        }
        else
        {
            string lockSpriteName = "TJ_lockB";
            obj.FindChild("icon").transform.localPosition = new Vector3(0, 0, 0);
            obj.FindChild("icon").GetComponent<UI2DSprite>().SetDimensions(180, 220);
            obj.FindChild("icon").GetComponent<UI2DSprite>().sprite2D = ResControler.getInstance().getSprite("UI/" + lockSpriteName, lockSpriteName);
        }
    }
}
