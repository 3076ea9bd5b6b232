/*
 * Fills the hero page of the collection: each hero in DataSource.heroMap is placed in one of five
 * grid slots by its color, with its base portrait and two skin portraits unlocked at levels 10 and
 * 20. Slots are activated and added to the UIGrid on first use. levels keeps the highest level
 * seen per slot, so heroes sharing a color show the best one, and it persists across repeated init
 * calls from OnEnable.
 */
using UnityEngine;


public class XYTujianHero  : MonoBehaviour {

    //五行布局控制
    private Transform items;


    //需要记录每个英雄最高的等级，然后在九级十九级的时候加载不同的皮肤
    private int[] levels = new int[5];
    void OnEnable()
    {

        init();
    }

	/// <summary>
	/// 初始化，控制每个英雄等级的同时控制所使用的图片是否要更换
	/// </summary>
	public void init()
    {
        // Heroes whose color is not one of the five cases are skipped; the Blue case uses the
        // literal name "bailongma" rather than a HeroName value.
        items = transform.FindChild("Scroll View").FindChild("Grid");
        //遍历每个英雄

        foreach (DataHero hero in DataSource.heroMap.Values)
        {
            switch ((ColorType)hero.colorType)
            {
                case ColorType.Blue:
                    initHero("bailongma", 5, hero.id);
                    break;
                case ColorType.Red:
                    initHero(HeroName.tangseng.ToString(), 1, hero.id);
                    break;
                case ColorType.Yellow:
                    initHero(HeroName.wukong.ToString(), 2, hero.id);
                    break;
                case ColorType.Green:
                    initHero(HeroName.bajie.ToString(), 3, hero.id);
                    break;
                case ColorType.Purple:
                    initHero(HeroName.shaseng.ToString(), 4, hero.id);
                    break;
                default:
                    break;
            }

        }
    }


    public void onclick(GameObject obj)
    {

    }

   

	/// <summary>
	/// 初始化英雄的图片信息
	/// </summary>
	private void initHero(string _heroName, int index, int heroId)
    {
        //通过id获取英雄的等级信息

        int _level = LocalData.getInstance().getHeroLevel(heroId);
        // index is 1-based, so slot 1 uses levels[0]; e.g. a stored 12 and a new hero at 7 leaves
        // _level 12, while a new 15 raises the stored value to 15.
        if (_level < levels[index - 1])
        {
            _level = levels[index - 1];
        }
        else
        {
            levels[index - 1] = _level;
        }
        //首先判断英雄是否已经解锁

        Transform obj = items.FindChild("Item" + index);
        // Hidden slots are treated as locked; the first time a hero fills one it is shown and the
        // grid is re-laid out.
        if (!obj.gameObject.activeSelf)
        {
            obj.gameObject.SetActive(true);
            items.GetComponent<UIGrid>().AddChild(obj);
            items.GetComponent<UIGrid>().Reposition();

        }

        //填充内容
        string icon_1 = "P_" + _heroName;

        obj.FindChild("hero1").FindChild("icon").GetComponent<UI2DSprite>().SetDimensions(176, 176);
        obj.FindChild("hero1").FindChild("icon").GetComponent<UI2DSprite>().sprite2D  = ResControler.getInstance().getSprite("UI/" + icon_1, icon_1);

        // Level 10 or more shows "P_<name>2" in hero5, otherwise the lock sprite at 180x220; the
        // name comparison avoids reloading a sprite that is already shown.
        if (_level >= 10)
        {
            string icon_2 = icon_1 + "2";

            if (obj.FindChild("hero5").FindChild("icon").GetComponent<UI2DSprite>().sprite2D.name != icon_2)
            {
                obj.FindChild("hero5").FindChild("icon").GetComponent<UI2DSprite>().SetDimensions(176, 176);
                obj.FindChild("hero5").FindChild("icon").GetComponent<UI2DSprite>().sprite2D = ResControler.getInstance().getSprite("UI/" + icon_2, icon_2);
            }
        }
        else
        {
            string cover_lock = "TJ_lockB";
            //仅在不同的时候才改变显示 
            if (obj.FindChild("hero5").FindChild("icon").GetComponent<UI2DSprite>().sprite2D.name != cover_lock)
            {
                obj.FindChild("hero5").FindChild("icon").GetComponent<UI2DSprite>().SetDimensions(180, 220);
                obj.FindChild("hero5").FindChild("icon").GetComponent<UI2DSprite>().sprite2D = ResControler.getInstance().getSprite("UI/" + cover_lock, cover_lock);
            }
                
        }
        // Same rule for hero10 at level 20 with the "3" portrait.
        if (_level >= 20)
        {
            string icon_3 = icon_1 + "3";
            if (obj.FindChild("hero10").FindChild("icon").GetComponent<UI2DSprite>().sprite2D.name != icon_3)
            {
                obj.FindChild("hero10").FindChild("icon").GetComponent<UI2DSprite>().SetDimensions(176, 176);
                obj.FindChild("hero10").FindChild("icon").GetComponent<UI2DSprite>().sprite2D = ResControler.getInstance().getSprite("UI/" + icon_3, icon_3);
            }
        }
        else
        {
            string cover_lock = "TJ_lockB";
            if (obj.FindChild("hero10").FindChild("icon").GetComponent<UI2DSprite>().sprite2D.name != cover_lock)
            {
                obj.FindChild("hero10").FindChild("icon").GetComponent<UI2DSprite>().SetDimensions(180, 220);
                obj.FindChild("hero10").FindChild("icon").GetComponent<UI2DSprite>().sprite2D = ResControler.getInstance().getSprite("UI/" + cover_lock, cover_lock);
            }
        }
    }
}
