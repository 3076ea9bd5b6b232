/*
 * Holds one hero's display and stat data. The constructor leaves it empty with isHeroExist false.
 * initHero fills it from DataSource maps through setAtlasSpriteName, which sets isHeroExist to
 * true when it finishes. Callers read that flag through getHeroExist.
 */
using UnityEngine;

public class Hero {

    // 初始化为空人物数据
	public Hero()
	{
        hero = null;
        dh = null;
        de = null;
        heroId = 0;
        atlasName = string.Empty;
        spriteName = string.Empty;

        atlasNameSec = string.Empty;
        spriteNameSec = string.Empty;
        elementAtlas = string.Empty;
        elementSprite = string.Empty;
        diamondAtlas = string.Empty;
        diamondSprite = string.Empty;
        heroName = string.Empty;
        attackForce = 0;
        gradeNum = 0;
        needExp = 0;
        killer = null;
        isHeroExist = false;
	}

    public GameObject hero { get; set; }

    public DataHero dh { get; set; }

    public DataElement de { get; set; }

    public int heroId { get; set; }

    public string atlasName { get; set; }

    public string spriteName { get; set; }
    //info 
    public string atlasNameSec { get; set; }

    public string spriteNameSec { get; set; }
    //关键角色 进度条
    public string elementAtlas { get; set; }

    public string elementSprite { get; set; }
    //钻石
    public string diamondAtlas { get; set; }

    public string diamondSprite { get; set; }

    public string heroName { get; set; }

    public int attackForce { get; set; }

    public int gradeNum { get; set; }

    /// <summary>
    /// The constructor does not set color, so it starts null and no method shown here assigns it.
    /// </summary>
    public Sprite color { get; set; }

    public Sprite killer { get; set; }

    public bool isHeroExist { get; set; }

    public float needExp { get; set; }
    
    /// <summary>
    /// Derives display names and stats from the hero and its leveled element, then marks the hero
    /// as existing. It throws, and the hero stays not existing, if heroId or any looked-up key is
    /// missing from the maps.
    /// </summary>
    private void setAtlasSpriteName()
    {
        dh = DataSource.heroMap[heroId];
        // The hero's element is the entry at its skillId plus the same color-based level offset
        // that Element uses.
        de = DataSource.elementMap[dh.skillId + Tools.getElementLevelWithColor(dh.colorType)];

        needExp = de.needexp;
        heroName = dh.name;
        attackForce = de.attack;
        gradeNum = de.level;
        atlasName = de.atlas;
        spriteName = de.icon;

        // The secondary sprite has three cases. If skillDistValue is 0, it falls back to the
        // element icon and logs an error. Style-1 skills also use the icon. Any other skill uses
        // the sprite named by the skillDistValue number, such as "300".
        if (de.skillDistValue == 0) // 对应技能ID为0（形如200090001）
        {
            atlasNameSec = de.atlas;
            spriteNameSec = de.icon;
            Debug.LogError("de.did:" + de.skillDistValue + "is wrong!!!");
        }
        else if (de.skillstyle == 1)
        {
            atlasNameSec = de.atlas;
            spriteNameSec = de.icon;
        }
        else // skillDistValue  100,200,300,400,500
        {
            atlasNameSec = de.atlas;
            spriteNameSec = de.skillDistValue.ToString();
        }

        // The progress-bar sprite comes from the hero's own elementid, with no level offset
        // applied.
        DataElement de2 = DataSource.elementMap[dh.elementid];
        elementAtlas = de2.atlas;
        elementSprite = de2.icon;

        // The diamond sprite comes from the fixed monsterMap entry 20004, so it is the same for
        // every hero.
        DataMonster dm = DataSource.monsterMap[20004];
        diamondAtlas = dm.atlas;
        diamondSprite = dm.icon;
        isHeroExist = true;
    }
    public bool getHeroExist()
    {
        return isHeroExist;
    }

    private void initHeroAnimation()
    {

    }

    /// <summary>
    /// This is the only public way to fill the hero data, and it can throw when a map lookup fails.
    /// </summary>
    public void initHero()
    {
        setAtlasSpriteName();
    }
}
