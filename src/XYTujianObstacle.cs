/*
 * Fills the obstacle page with atlas entries of style 4, looking up each obstacle's icon in
 * DataSource.monsterMap by atlasID once unlocked. check decides unlocking: levelappear up to 200
 * compares against the main stage progress, while 201–230 map to three side dungeons in bands of
 * ten, each setting XYParameterControler.fbLevel before comparing the dungeon progress with the
 * offset level.
 */
using UnityEngine;

public class XYTujianObstacle : MonoBehaviour {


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
            if (data.style == 4)
            {
                initObstacle(data);
            }
        }
    }

    private void initObstacle(DataAtlas data)
    {
        Transform obj = transform.FindChild("Item" + data.innerOrder);


        if (check(data.levelappear))
        {
            obj.GetComponent<XYTujianItem>().init(data.ID);
            obj.GetComponent<UI2DSprite>().sprite2D = ResControler.getInstance().getSprite("UI/" + data.qualityD, data.qualityD);

            DataMonster dataMonster = DataSource.monsterMap[data.atlasID];

            obj.FindChild("item").GetComponent<UI2DSprite>().SetDimensions(104, 104);
            obj.FindChild("item").GetComponent<UI2DSprite>().sprite2D = ResControler.getInstance().getSprite(dataMonster.atlas, dataMonster.icon);


        }
        else
        {
            string lockSpriteName = "TJ_lockS";
            obj.FindChild("item").GetComponent<UI2DSprite>().SetDimensions(133, 133);
            obj.FindChild("item").GetComponent<UI2DSprite>().sprite2D = ResControler.getInstance().getSprite("UI/" + lockSpriteName, lockSpriteName);
        }
    }

    /// <summary>
    /// All comparisons are strict; e.g. 213 falls in the second band, sets fbLevel to 2 and unlocks
    /// when getCurrentMaxFBLevel() exceeds 3. Levels above 230 always return false, and fbLevel
    /// keeps the value from the last dungeon-band entry checked.
    /// </summary>
    private bool check(int level)
    {
        if (level <= 200)
        {//普通副本
            if (LocalData.getInstance().getCurrentMaxLevel() > level)
            {
                return true;
            }

            return false;
        }
        else if (level > 200 && level <= 210)
        {//封妖山
            XYParameterControler.fbLevel = 1;

            if (LocalData.getInstance().getCurrentMaxFBLevel() > level - 200)
            {
                return true;
            }
            return false;
        }
        else if (level > 210 && level <= 220)
        {//流沙河
            XYParameterControler.fbLevel = 2;
            if (LocalData.getInstance().getCurrentMaxFBLevel() > level - 210)
            {
                return true;
            }
            return false;
        }
        else if (level > 220 && level <= 230)
        {//蟠桃园
            XYParameterControler.fbLevel = 3;
            if (LocalData.getInstance().getCurrentMaxFBLevel() > level - 220)
            {
                return true;
            }
            return false;
        }
        return false;
    }
}
