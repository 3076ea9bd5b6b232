/*
 * Static helpers shared across the game. They copy files from streaming assets into persistent
 * storage, make weighted and distinct random draws, map color numbers, hero names, shop ids and
 * enums to one another, keep per-color element levels in a static array, build date and minute
 * stamps, and load prefabs from Resources into the "UpScene" hierarchy. Each random helper reseeds
 * Unity's global generator, which changes the random state for every other caller. Level lookups
 * return what setElementLevelWithColor stored earlier, and 0 before anything is set.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using System;
using HeroColor = HeroSlideShow.Color;

public class Tools : MonoBehaviour
{
    private static Dictionary<string, int> ik;

    /// <summary>
    /// Levels per color, indexed by colorType minus 1, so color types 1 to 6 map to slots 0 to 5.
    /// </summary>
    private static int[] level = new int[6];

    /// <summary>
    /// Both branches build the same path under persistentDataPath, and isWWW is not read, so the
    /// result is the same on every platform.
    /// </summary>
    public static string getFilePath(string filename, bool isWWW = true)
    {
        string path = String.Empty;
        if (Application.platform == RuntimePlatform.Android)
        {
            path = Application.persistentDataPath + "/" + filename;
        }
        else
        {
            path = Application.persistentDataPath + "/" + filename;
        }
        return path;
	}

	 /// <summary>
	 /// Coroutine that reads a streaming asset and writes its text under the same name in
	 /// persistentDataPath. Callers must run it with StartCoroutine, and the copy exists only after
	 /// the coroutine has finished.
	 /// </summary>
	 public static IEnumerator loadFile(string file){
         string sPath;
         if (Application.platform == RuntimePlatform.Android) {
             sPath = Application.streamingAssetsPath+ "/" + file;
         } else {
             sPath = "file://" + Application.streamingAssetsPath + "/" + file;
         }
         
         WWW www = new WWW(sPath);  
         yield return www;    
         
         
         System.IO.StreamWriter sw;
         // An existing file of the same name is overwritten.
         sw = new System.IO.StreamWriter(Application.persistentDataPath + "/" + file);   
         sw.Write(www.text);  

         sw.Close();  
     } 

    /// <summary>
    /// Writes the first length bytes of info to path + name. path must end with a separator,
    /// because the two are joined directly.
    /// </summary>
    static void CreateFile(string path ,string  name , byte[]  info , int length){
        Debug.Log("localPath"+path +name);
        System.IO.Stream sw;
        // Returns early when the file at path and name already exists.
        System.IO.FileInfo t =  new  System.IO.FileInfo(path + name);

    if(!t.Exists)
     {
        //如果此文件不存在则创建
        sw = t.Create();
     }
     else
     {
         return ;
     }
        // Reached only when the file was just created, so a file that already exists is never
        // rewritten.
        sw.Write(info , 0, length);
        sw.Close();
sw.Dispose();
    }

    public static void readWWW(WWW www)
    {
        Debug.Log(www.text);
    }

    /// <summary>
    /// Replaces the last character of oldName with a random digit from 1 to 3. For example,
    /// "grass2" can become "grass1", "grass2" or "grass3". An empty oldName makes Substring throw.
    /// </summary>
    public static string produceRandomGressName(string oldName){
        Node m_node = new Node();
        // Seeds from the hash code of a new throwaway Node, so each call reseeds the shared
        // generator.
        UnityEngine.Random.seed = m_node.GetHashCode();
        int index  = UnityEngine.Random.Range(1,4);
        string name = oldName.Substring(0,oldName.Length-1) + index.ToString();
        return name;
    }

    /// <summary>
    /// Picks an element id by weighted draw using the weights of the current level. The buckets are
    /// laid end to end in the order blue, purple, red, green, yellow, gold, key.
    /// </summary>
    public static int produceRandomElementId(bool isMap = false)
    {
        int val = 10101;
        DataWeight dw = DataSource.weightMap[LocalData.getInstance().getCurrentLevel(XYParameterControler.isFB)];
        int totalWeight = dw.blueweight + dw.greenweight + dw.goldweight + dw.purpleweight + dw.redweight +dw.yellowweight + dw.keyweight;
        // For maps the total leaves out gold and key. The draw then never goes past the first five
        // buckets, so only the five color ids can be returned.
        if(isMap){
            totalWeight = dw.blueweight + dw.greenweight +  dw.purpleweight + dw.redweight  +dw.yellowweight ;
        }
        int random = getRandom(totalWeight);
        int current = 0;
        // Worked example: with blue 10 and purple 20, a draw of 1 to 10 gives 10001 and a draw of
        // 11 to 30 gives 10021. If no bucket matches, for example when every weight is zero, the
        // default 10101 is returned.
        if(random <=(current +=dw.blueweight))
        {
            val = 10001;
        }else if(random <= (current += dw.purpleweight)){
            val = 10021;
        }else if(random <= (current += dw.redweight)){
            val=10041;
        }else if(random <= (current += dw.greenweight)){
            val=10061;
        }else if(random <= (current += dw.yellowweight)){
            val=10081;
        }else if(random <= (current += dw.goldweight)){
            val=20004;
        }else if(random <= (current += dw.keyweight))
        {
            val = 20021;
        }
        return val;
    }

    /// <summary>
    /// Returns a value from 1 to max inclusive. Unity's int Range leaves out its upper bound, which
    /// is why max + 1 is passed.
    /// </summary>
    public static int getRandom(int max)
    {
        Node m_node = new Node();
        UnityEngine.Random.seed = m_node.GetHashCode();
        int value = UnityEngine.Random.Range(1,max + 1);
        return value;
    }

    /// <summary>
    /// Maps color numbers 1 to 5 to hero colors. Any other value falls back to Red.
    /// </summary>
    public static HeroColor getHeroColor(int colorType)
    {
        switch(colorType)
        {
            case 1 :
                return HeroColor.Blue;
            case 2:
                return HeroColor.Purple;
            case 3:
                return HeroColor.Red;
            case 4:
                return HeroColor.Green;
            case 5:
                return HeroColor.Yellow;
            default:
                return HeroColor.Red;
        }
    }

    public static SkillStyle getBombRectSkillStyle(Node node)
    {
        // The exact type must match, so a subclass of Element also gets the zero style.
        if (node.GetType() == typeof(Element))
        {
            return (SkillStyle)((Element)node).skillStyle;
        }
        return SkillStyle.SkillZero;
    }

    public static SkillDistValue getSkillDistValue(Node node)
    {
        if (node.GetType() == typeof(Element))
        {
            return (SkillDistValue)((Element)node).skillDistValue;
        }
        return SkillDistValue.BombZero;
    }

    public static MonsterStyle getMonsterStyle(Monster ms)
    {
        return (MonsterStyle)ms.monsterStyle;
    }

    /// <summary>
    /// True when any hero in the scene's hero list has the node's color. Heroes with id -1 are
    /// skipped as empty slots.
    /// </summary>
    public static bool getElementHeroExist(Node node)
    {
        bool result = false;
        Scene scene = Scene.getInstance();
        foreach(DataHero dh in scene.heroList)
        {
            if (dh.id == -1) continue;
            if (node.colorType == dh.colorType)
            {
                return true;
            }
        }
        return result;
    }

    /// <summary>
    /// An empty node has no usable color, so Green is logged and returned as a fallback.
    /// </summary>
    public static HeroColor getElementHeroIndex(Node node)
    {
        if (!node.isEmpty)
            return getHeroColor(node.colorType);
        Debug.LogError("Make Mistake!!!default:HeroColor.Green");
        return HeroColor.Green;
    }

    public static string getHeroName(int color)
    {
        // Only 1 to 5 are accepted. Other values log an error and return an empty string, not
        // null.
        if (color > 0 && color < 6)
            return ((NewHeroColor)color).ToString();
        Debug.LogError("wrong color:" + color + "return null ");
        return string.Empty;
    }
    /// <summary>
    /// 根据名字获取宠物等级
    /// </summary>
    /// <returns>宠物等级</returns>
    /// <param name="name">宠物名字.</param>
    public static int getHeroLevelWithName(string name)
    {
        // An unknown name leaves colotType at 0, and getElementLevelWithColor then returns level
        // 0.
        int colotType = 0;
        switch (name) {
        case "bajie":
            colotType = 4;
            break;
        case "shaseng":
            colotType = 2;
            break;
        case "tangseng":
            colotType = 3;
            break;
        case "wukong":
            colotType = 5;
            break;
        case "xiaobailong":
            colotType =1;
            break;
        }
        return getElementLevelWithColor(colotType);
    }

    /// <summary>
    /// Ids not in the prop table are logged and not granted.
    /// </summary>
    public static void addRewardWithId(int _id, int num)
    {
        if (DataSource.propMap.ContainsKey (_id))
        {
            LocalData.getInstance().addGoods(_id, num);
        } 
        else 
        {
            Debug.LogError("DataProps not contains id:" + _id);
        }
    }

    public static int getElementLevelWithColor(int colorType)
    {
        // Returns 0 for colors outside 1 to 6 instead of indexing out of range.
        if(colorType>=1 && colorType <=6){
        return level[colorType -1];
        }
        return 0;
    }

    /// <summary>
    /// Does no range check, so colorType must be 1 to 6 or the array access throws.
    /// </summary>
    public static void setElementLevelWithColor(int colorType, int l_level)
    {
        level[colorType - 1] =  l_level;
    }

    public static string[] splitString(string mString)
    {
        // Only the whole string is trimmed, not each piece, so "a, b" gives "a" and " b". Both the
        // ASCII comma and the full-width comma split.
        return mString.Trim().Split(',', '，');
    }

    /// <summary>
    /// 获取当前的年/天数
    /// </summary>
    /// <returns>The X Y date.</returns>
    public static int getXYDate()
    {
        DateTime dt = DateTime.Now;
        // For example, day 45 of a year gives year * 1000 + 45. DayOfYear never exceeds 366, so
        // the year part and the day part never overlap.
        return dt.Year * 1000 + dt.DayOfYear;
    }

    /// <summary>
    /// 获取当前的分钟数
    /// </summary>
    /// <returns>The X Y minute.</returns>
    public static int getXYMinute()
    {
        //把1月1号当天 作为第0天
        DateTime dt = DateTime.Now;
        // For example, 01:30 on January 2 gives 1 * 1440 + 90 = 1530. The year is not included, so
        // the count starts again at 0 each January 1.
        return (dt.DayOfYear -1) * 24 * 60 + dt.Hour * 60 + dt.Minute;
    }

    /// <summary>
    /// 初始化妖怪
    /// </summary>
    /// <param name="name">妖怪名字.</param>
    public static void initMonster (string name, int order, string effectName)
    {
        // The prefab name is built from name. order only makes the instance name unique.
        GameObject obj = Resources.Load ("Prefab/XYMonster_"+name,typeof(GameObject)) as GameObject; 
        obj = GameObject.Instantiate (obj) as GameObject;
        // The prefab's world position is read before reparenting and reused as the local position
        // under the monster layer.
        Vector3 lp = obj.transform.position;
        obj.transform.parent = GameObject.Find("UpScene").transform.FindChild("LayerHero").FindChild("monster");
        obj.transform.localPosition = lp;
        obj.name = "monster_" + name + order;
        // The string "0" means no effect. Otherwise an effect prefab is placed beside the monster,
        // keeping its prefab position and its world scale as local values.
        if (effectName != "0") {
            GameObject effect = Resources.Load ("Prefab/XYEffect_monster_"+effectName,typeof(GameObject)) as GameObject; 
            effect = GameObject.Instantiate (effect) as GameObject;
            lp = effect.transform.position;
            Vector3 lps = effect.transform.lossyScale;
            effect.transform.parent = obj.transform.parent;
            effect.transform.localPosition = lp;
            effect.transform.localScale = lps;
            effect.name = "monster_effect_" + effectName;
        }
    }

    /// <summary>
    /// 初始化英雄
    /// </summary>
    /// <param name="name">名字.</param>
    /// <param name="level">等级.</param>
    public static void initHero (string name, int level)
    {
        GameObject obj;
        // Prefab tier by level: below 9 uses the plain prefab, 9 to 18 adds suffix "2", and 19 or
        // more adds suffix "3".
        if (level >= 9 && level < 19) {
            obj = Resources.Load ("Prefab/XYHero_"+name + "2",typeof(GameObject)) as GameObject;
        }
        else if(level >= 19)
        {
             obj = Resources.Load ("Prefab/XYHero_"+name + "3",typeof(GameObject)) as GameObject;
        }
        else{
            obj = Resources.Load ("Prefab/XYHero_"+name,typeof(GameObject)) as GameObject;
        }
        // The matching effect is created before the hero itself. It uses its own single threshold
        // at level 9.
        initBeijiWithName(name, level);
        obj = GameObject.Instantiate (obj) as GameObject;
        Vector3 lp = obj.transform.position;
        obj.transform.parent = GameObject.Find("UpScene").transform.FindChild("LayerHero");
        // The instance is named after the hero, which lets checkHero find it later by name.
        obj.transform.name = name;
        obj.transform.localPosition = lp;
    }

    public static void checkHero()
    {
        // Recreates, at level 0, any hero from the HeroName enum that has no child of that name
        // under LayerHero.
        string[] hero_names = Enum.GetNames(typeof(HeroName));
        foreach(string h in hero_names)
        {
            if (GameObject.Find("UpScene").transform.FindChild("LayerHero").FindChild(h) == null) {
                initHero(h, 0);
            }
        }
    }

    /// <summary>
    /// 初始化英雄
    /// </summary>
    /// <param name="name">名字.</param>
    /// <param name="level">等级.</param>
    public static void initBeijiWithName (string name, int level)
    {
        string str = "beiji";
        GameObject obj;
        if(level >= 9)
        {
           obj = Resources.Load ("Prefab/XYEffect_"+str+"_" + name + "2",typeof(GameObject)) as GameObject;
        }
        else
        {
          obj = Resources.Load ("Prefab/XYEffect_"+str+"_" + name,typeof(GameObject)) as GameObject;
        }
        obj = GameObject.Instantiate (obj) as GameObject;
        Vector3 lp = obj.transform.position;
        obj.transform.parent = GameObject.Find("UpScene").transform.FindChild("LayerHero").FindChild("monster");
        obj.transform.localPosition = lp;
        obj.name = str+"_"+name;
    }



    public static void initParticalSystem ()
    {
        // Creates one instance of each listed effect for every hero, then one extra prop effect.
        // All of them go under the monster layer and are named for later lookup.
        string[] effect_list = new string[2]{"huzhao", "ptgj"};
        string[] hero_list = Enum.GetNames(typeof(HeroName));
        foreach (string effect in effect_list)
        {
            foreach(string hero in hero_list)
            {
                GameObject obj = Resources.Load ("Prefab/XYEffect_"+effect+"_" + hero,typeof(GameObject)) as GameObject;
                obj = GameObject.Instantiate (obj) as GameObject;
                Vector3 lp = obj.transform.position;
                obj.transform.parent = GameObject.Find("UpScene").transform.FindChild("LayerHero").FindChild("monster");
                obj.transform.localPosition = lp;
                obj.name = effect+"_"+hero;
            }
        }

        GameObject dj = Resources.Load ("Prefab/XYEffect_daoju_huangjinsheng",typeof(GameObject)) as GameObject;
        dj = GameObject.Instantiate (dj) as GameObject;
        Vector3 lp1 = dj.transform.position;
        dj.transform.parent = GameObject.Find("UpScene").transform.FindChild("LayerHero").FindChild("monster");
        dj.transform.localPosition = lp1;
        dj.name = "XYEffect_daoju_huangjinsheng";
    }



    /// <summary>
    /// 显示错误提示信息
    /// </summary>
    /// <param name="parent">父标签.</param>
    /// <param name="info">提示信息.</param>
    public static void showErrorForm (Transform parent, string info)
    {
        // The error panel goes on the parent's layer, at local origin and unit scale, so it is
        // drawn by the same camera as the parent.
        GameObject obj = Resources.Load("Prefab/XYUI_Error",typeof(GameObject)) as GameObject;
        GameObject go = GameObject.Instantiate (obj) as GameObject;
        go.transform.parent = parent;
        go.layer = parent.gameObject.layer;
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;
        go.GetComponent<XYUIInformControler> ().initError (info);
    }


    public static GameObject getGuiderObject (Transform parent)
    {
        GameObject obj = Resources.Load ("Prefab/XYUI_Guider", typeof(GameObject)) as GameObject;
        GameObject go = GameObject.Instantiate (obj) as GameObject;
        go.transform.parent = parent;
        go.transform.localScale = Vector3.one;
        return go;
    }


    /// <summary>
    /// Draws distinct values from 1 to max until nums of them are collected. nums must not exceed
    /// max, or the loop never ends.
    /// </summary>
    public static List<int> getRandomNums (int max, int nums)
    {
        List<int> list = new List<int> ();
        while (list.Count < nums) {
            int index = getRandom(max);
            if(!list.Contains(index))
            {
                list.Add(index);
            }
        }
        return list;
    }

    /// <summary>
    /// Shops to name.
    /// </summary>
    /// <returns>The to name.</returns>
    /// <param name="shopId">Shop identifier.</param>
    public static string shopIdtoName(int shopId)
    {
        string sp_name = string.Empty;
        switch (shopId) {
        case 1:
            sp_name = "chuizi3";
            break;
        case 2:
            sp_name = "daojuLinglongta3";
            break;
        case 3:
            sp_name = "daojuHuangjinsheng3";
            break;
        case 4:
            sp_name = "daojuYingyangping3";
            break;
        case 5:
            sp_name = "daojuBajiaoshan3";
            break;
        case 6:
            sp_name = "daojuHulu";
            break;
        case 7:
            sp_name = "baoxiang1";
            break;
        case 8:
            sp_name = "baoxiang2";
            break;
        case 9:
            sp_name = "baoxiang3";
            break;
        default:
            break;
        }
        return sp_name;
    }


    public static void setTipsColor(UILabel label)
    {
        Color c = label.color;
        // Keeps the label's color when the flag is set. Otherwise keeps its RGB and sets alpha to
        // 0.3.
        if (XYParameterControler.isRMBTipsClear) {
            label.color = c;
        }else{
            label.color = new Color(c.r,c.g,c.b,0.3f);
        }
    }

    /// <summary>
    /// 触发任务
    /// </summary>
    /// <param name="type">任务类型.</param>
    /// <param name="itemNum">Number.</param>
    public static void fulfilMission(MissionType type, int itemNum = 1)
    {
        int mType = (int)type;
        // Buying ingots also triggers the first-recharge handling before the mission update.
        if (type == MissionType.PurchaseIngot) {
            LocalData.getInstance().trigerFirstChongzhi();
        }
        // Only mission types found in GameConst.missionidWithType are recorded, and the rest are
        // ignored.
        if (GameConst.missionidWithType.ContainsKey (mType)) {
            LocalData.getInstance ().setMissionFinish (GameConst.missionidWithType [mType], itemNum);
        }
    }

    /// <summary>
    /// 根据颜色返回英雄的序号
    /// </summary>
    /// <returns>The hero order with color.</returns>
    /// <param name="type">Type.</param>
    public static int getHeroOrderWithColor(ColorType type)
    {
        // Any color not listed keeps the default order 1.
        int result = 1;
        switch (type) {
        case ColorType.Blue:
            result = 1;
            break;
        case ColorType.Purple:
            result = 2;
            break;
        case ColorType.Green:
            result = 3;
            break;
        case ColorType.Yellow:
            result = 4;
            break;
        case ColorType.Red:
            result = 5;
            break;
        }
        return result;
    }

    /// <summary>
    /// Counts filled Element nodes by color over a fixed 7 by 7 board. The grid must be at least
    /// that size, and every colorType counted must be 1 to 6.
    /// </summary>
    public static int[] getElementNumWithColor(Node[,] nodes)
    {
        int[] nums = new int[6] {0,0,0,0,0,0}; 
        for(int row = 0; row < 7; row ++) {
            for(int column = 0; column < 7; column ++) {
                if (!nodes[row, column].isEmpty && nodes[row, column].GetType() == typeof(Element) && nodes[row, column].isElement()) {
                    nums[nodes[row, column].colorType -1]++;
                }
            }
        }
        return nums;
    }
}
