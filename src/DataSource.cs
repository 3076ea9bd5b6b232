/*
 * Loads the game's static data tables into shared static lookup maps. At build time zipAllData
 * gzips each file in the streaming-assets folder, appends the blobs to res.db and writes a JSON
 * index of name, offset and length to res1.db. At run time InitDataSource runs init once. init
 * first calls readAllVf, which cuts each blob out of res.db, unzips it and stores the text in
 * vfMap under its bare file name. It then parses each table with LitJson into a list, moves the
 * rows into dictionaries keyed by id, level or group, and clears the list. All collections are
 * static, so every instance and caller sees the same data, and isReady reports when loading has
 * finished.
 */
using UnityEngine;
using System.Collections;
using LitJson;
using System.IO;
using System.Text;
using ICSharpCode.SharpZipLib.Zip;
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using ICSharpCode.SharpZipLib.GZip;
using ICSharpCode.SharpZipLib.BZip2;

public class DataSource : MonoBehaviour
{
    public static string kfc = "skbx";
    public static string mdl = "kxys";
    public static bool bFileSave = true;

    public const int MapRow = 7;
    public const int MapCol = 7;
    public const int wallRow = 6;
    public const int wallCol = 7;

    /// <summary>
    /// Working lists that hold parsed rows only between parsing and indexing in init; each is
    /// cleared once its map has been built.
    /// </summary>
    static List<DataMonster> monsterList;
    static List<DataElement> elementList;
    static List<DataWall> wallList;
    static List<DataHero> heroList;
    static List<DataBoss> bossList;
    static List<DataLevel> levelList;
    static List<DataWeight> weightList;
    static List<DataLotteryGoods> lotteryGoodsList;
    static List<DataLotterySkill> lotterySkillList;
    static List<DataRegistration> RegistrationList;
    static List<DataTips> TipsList;
    static List<DataShop> ShopList;
    static List<DramaData> DramaList;
    static List<FbLevel> FbLevelList;
    static List<DataMission> listMission;
    static List<DataAtlas> listAtlas;


    /// <summary>
    /// Maps a skill id to the first hero in DataHero.json with that skill; later heroes with the
    /// same skill are not recorded.
    /// </summary>
    public static Dictionary<int, int> skillToHeroid = new Dictionary<int, int>();
    public static Dictionary<int, int> elementToSkillId = new Dictionary<int, int>();
    /// <summary>
    /// Lottery goods grouped by lotteryNum, each group keeping the rows in file order.
    /// </summary>
    public static Dictionary<int, List<DataLotteryGoods>> lotteryGoodsMap = new Dictionary<int, List<DataLotteryGoods>>();
    public static Dictionary<int, DataLotterySkill> lotterySkillMap = new Dictionary<int, DataLotterySkill>();

    /// <summary>
    /// These maps are filled once by init using Add, so a repeated key in any table throws and
    /// stops loading.
    /// </summary>
    public static Dictionary<long, DataMonster> monsterMap = new Dictionary<long, DataMonster>();
    public static Dictionary<long, DataElement> elementMap = new Dictionary<long, DataElement>();
    public static Dictionary<long, DataWall> wallMap = new Dictionary<long, DataWall>();
    public static Dictionary<long, DataHero> heroMap = new Dictionary<long, DataHero>();
    /// <summary>
    /// Bosses grouped by their level; the int level widens to the long key.
    /// </summary>
    public static Dictionary<long, List<DataBoss>> bossMap = new Dictionary<long, List<DataBoss>>();
    public static Dictionary<long, DataLevel> levelMap = new Dictionary<long, DataLevel>();
    public static Dictionary<int, DataWeight> weightMap = new Dictionary<int, DataWeight>();
    /// <summary>
    /// Keyed by each prop's editId rather than by an id field.
    /// </summary>
    public static Dictionary<int, DataProps> propMap = new Dictionary<int, DataProps>();
    public static Dictionary<int, DataRegistration> mapRegistration = new Dictionary<int, DataRegistration>();
    /// <summary>
    /// Tips grouped by level, each group in file order.
    /// </summary>
    public static Dictionary<int, List<DataTips>> mapTips = new Dictionary<int, List<DataTips>>();
    public static Dictionary<int, DataShop> mapShop = new Dictionary<int, DataShop>();
    public static Dictionary<int, DataCharging> mapCharging = new Dictionary<int, DataCharging>();
    public static Dictionary<int, FbLevel> mapFbLevel = new Dictionary<int, FbLevel>();
    public static Dictionary<int, List<DramaData>> mapDramas = new Dictionary<int, List<DramaData>>();

    /// <summary>
    /// Gold boxes grouped by openNum; mapGoldBoxDrop below holds one drop row per level.
    /// </summary>
    public static Dictionary<int, List<DataGoldBox>> mapGoldBox = new Dictionary<int, List<DataGoldBox>>();
    public static Dictionary<int, DataGoldBoxDrop> mapGoldBoxDrop = new Dictionary<int, DataGoldBoxDrop>();
	
	public static Dictionary<int, DataMission> mapMission = new Dictionary<int, DataMission>();
    public static Dictionary<int, DataAtlas> mapAtlas = new Dictionary<int, DataAtlas>();

    static List<DataGoldBox> listGoldBox;
    static List<DataGoldBoxDrop> listGoldBoxDrop;


    /// <summary>
    /// Set true only as the last step of init, after the tips control has been told to start; read
    /// through isReady.
    /// </summary>
    static bool state = false;

    /// <summary>
    /// Bare file name (for example "DataHero.json") mapped to the unzipped UTF-8 text, filled by
    /// readAllVf.
    /// </summary>
    private static Dictionary<string, string> vfMap = new Dictionary<string, string>();

    void Awake()
    {
    }
    /// <summary>
    /// Static, so one successful InitDataSource on any instance stops every later instance from
    /// loading again.
    /// </summary>
    public static bool isInited = false;

    /// <summary>
    /// Entry point for loading; the flag is set only after init returns, so the maps are built at
    /// most once per process.
    /// </summary>
    public void InitDataSource()
    {
        if (!isInited)
        {
            init();
            isInited = true;
        }
    }

    void Start()
    {
    }

    /// <summary>
    /// Logs an error and returns null for an unknown id, so callers must handle a null hero.
    /// </summary>
    public static DataHero getHeroDataWithId(long _id)
    {
        if (heroMap.ContainsKey(_id))
        {
            return heroMap[_id];
        }
        else
        {
            Debug.LogError("Key:" + _id + "NotFound,in heroMap");
            return null;
        }
    }

    public static bool isReady()
    {
        return state;
    }

    /// <summary>
    /// One record of the res1.db index; zipAllData serializes and readAllVf deserializes this same
    /// class, so the JSON keys are n, o and l. o and l are the byte offset and length of the
    /// compressed blob inside res.db.
    /// </summary>
    class virtualFile
    {
        public string n;//FILE NAME
        public int o;//OFFSERT
        public int l;//LENGTH
    }

    /// <summary>
    /// Feeds the gzip blob through GZipInputStream in 4096-byte reads until Read returns 0,
    /// collects the output in memory, then decodes it as UTF-8.
    /// </summary>
    static string unzipBytes(byte[] bytes)
    {
        GZipInputStream gzip = new GZipInputStream(new MemoryStream(bytes));
        MemoryStream outStream = new MemoryStream();
        int n = 0;
        byte[] buffer = new byte[4096];
        while ((n = gzip.Read(buffer, 0, buffer.Length)) != 0)
        {
            outStream.Write(buffer, 0, n);
        }
        outStream.Close();
        return Encoding.UTF8.GetString(outStream.ToArray());
    }

    /// <summary>
    /// Reads all of res.db into memory, then uses the index in res1.db to cut out and unzip each
    /// entry; both paths come from Tools.getFilePath.
    /// </summary>
    public static void readAllVf()
    {
        FileStream dataFile = new FileStream(Tools.getFilePath("res.db", true), FileMode.Open, FileAccess.Read);
        byte[] dataBytes = new byte[dataFile.Length];
        dataFile.Read(dataBytes, 0, dataBytes.Length);
        dataFile.Close();
        FileStream indexFile = new FileStream(Tools.getFilePath("res1.db", true), FileMode.Open, FileAccess.Read);
        byte[] indexBytes = new byte[indexFile.Length];
        indexFile.Read(indexBytes, 0, indexBytes.Length);
        indexFile.Close();


        string indexJson = Encoding.UTF8.GetString(indexBytes);
        // The index is the JSON array that zipAllData wrote, one entry per packed file, in packing
        // order.
        var entries = JsonConvert.DeserializeObject<IList<virtualFile>>(indexJson);
        for (int i = 0; i < entries.Count; i++)
        {
            // For entries {A, o=0, l=100} and {B, o=100, l=50}, B's slice is bytes 100 to 149 of
            // res.db; an o+l past the end of the data makes Array.Copy throw.
            byte[] slice = new byte[entries[i].l];
            Array.Copy(dataBytes, entries[i].o, slice, 0, entries[i].l);

            string text = unzipBytes(slice);
            // vfMap is never cleared, so this must run only once per process: a second pass, or
            // two entries with the same name, would make Add throw.
            vfMap.Add(entries[i].n, text);
        }

    }

    /// <summary>
    /// Reads a whole file into one array sized from the stream length.
    /// </summary>
    static byte[] getFileBytes(string path)
    {
        FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read);
        byte[] b = new byte[fs.Length];
        fs.Read(b, 0, b.Length);
        fs.Close();
        return b;
    }

    static string memUnZip( byte[] press)
    {
        return Encoding.UTF8.GetString (press);
    }

    /// <summary>
    /// Returns null, not the empty string, when the name is absent, because TryGetValue overwrites
    /// s with its default on a miss.
    /// </summary>
    public static string getJsonFromZipFile(string path)
    {
        string s = string.Empty;
        vfMap.TryGetValue(path, out s);
        return s;
    }

    /// <summary>
    /// Gzips a byte array in memory and returns the compressed bytes.
    /// </summary>
    static byte[] memZip(byte[] binary)
    {
        MemoryStream ms = new MemoryStream();
        GZipOutputStream outStrem = new GZipOutputStream(ms);
        outStrem.Write(binary, 0, binary.Length);
        // Closing the gzip stream writes its trailer; MemoryStream.ToArray still works after the
        // stream is closed, so the order Close then ToArray is intended.
        outStrem.Close();
        ms.Close();
        return ms.ToArray();
    }

    /// <summary>
    /// Packs the data files for shipping: each file in the streaming-assets folder is gzipped and
    /// appended to res.db, and its name, offset and length go into the JSON index res1.db that
    /// readAllVf reads.
    /// </summary>
    public static void zipAllData()
    {
        List<virtualFile> list=new List<virtualFile>();
        // Directory.GetFiles without a search option lists only the top folder, so files in
        // subfolders are not packed.
        string[] files = Directory.GetFiles (Application.streamingAssetsPath);
        FileStream fsSingle;
        FileStream fs;

        if (Application.platform == RuntimePlatform.Android) 
        {
            fsSingle = new FileStream ("file://" + Application.streamingAssetsPath + "/res.db",FileMode.Create ,FileAccess.Write);
            fs = new FileStream ("file://" + Application.streamingAssetsPath + "/res1.db",FileMode.Create ,FileAccess.Write);

        } 
        else
        {
            fsSingle = new FileStream (Application.streamingAssetsPath + "/res.db", FileMode.Create, FileAccess.Write);
            fs = new FileStream (Application.streamingAssetsPath + "/res1.db", FileMode.Create, FileAccess.Write);          
        }
        // Running byte total of res.db so far, which becomes the next entry's offset.
        int offset = 0;
        // Names are split on either slash, so vf.n is the bare file name.
        char[] sp={'\\', '/'};
        for (int i = 0; i < files.Length; i++)
        {
            // Skips Unity .meta files and this method's own outputs so a rerun does not pack an
            // old res.db; the test is a substring match on the full path.
            if (files[i].Contains (".meta") || files[i].Contains ("res.db") || files[i].Contains("res1.db"))
            {
                continue;
            }
            // Each file is compressed on its own, so readAllVf can unzip any entry from its slice
            // alone.
            byte[] b = memZip (getFileBytes (files [i]));
            virtualFile vf = new virtualFile ();
            string[] names = files [i].Split (sp);
            vf.n = names [names.Length - 1];
            vf.l = b.Length;
            vf.o = offset;
            list.Add (vf);
            fsSingle.Write (b, 0, b.Length);
            // Files zipping to 100 and then 50 bytes get offsets 0 and 100, and offset ends at
            // 150, the length of res.db.
            offset += b.Length;
        }
            
        // The index is written only after every blob, so all offsets and lengths are final.
        string content = JsonConvert.SerializeObject (list);
        byte[] contentBytes = Encoding.UTF8.GetBytes (content);
        fs.Write (contentBytes, 0, contentBytes.Length);
        fs.Flush ();
        fs.Close ();
        fsSingle.Flush ();
        fsSingle.Close ();
        Debug.Log ("Zip All Data Success!!");
    }


    /// <summary>
    /// 把所有数据读取到内存
    /// </summary>
    void init()
    {
        // Must come first: getJsonFromZipFile reads only from vfMap, which this fills.
        readAllVf();
        List<string> listParams = new List<string>();

        listParams.Add("DataMonster");
        listParams.Add("DataElement");
        listParams.Add("DataWall");
        listParams.Add("DataHero");
        listParams.Add("DataBoss");
        listParams.Add("DataLevel");
        listParams.Add("DataWeight");
        listParams.Add("DataProps");
        listParams.Add("DataLotteryGoods");
        listParams.Add("DataLotterySkill");
        listParams.Add("DataRegistration");
        listParams.Add("DataTips");
        listParams.Add("DataShop");
        listParams.Add("DataCharging");
        listParams.Add("DramaData");
        listParams.Add("FbLevel");
        listParams.Add("DataGoldBox");
        listParams.Add("DataGoldBoxDrop");
        listParams.Add("DataMission");
        listParams.Add("DataAtlas");

        for (int i = 0; i < listParams.Count; i++)
        {
            // The lookup key is the bare file name, which is how zipAllData stored vf.n.
            string path = listParams[i] + ".json";
            string result = getJsonFromZipFile(path);
            // Every name in listParams has a case here; adding a table needs a new name above, a
            // case here and an indexing loop below.
            switch (listParams[i])
            {
                case "DataMonster":
                    {
                        monsterList = JsonMapper.ToObject<List<DataMonster>>(result);
                        break;
                    }
                case "DataElement":
                    {
                        elementList = JsonMapper.ToObject<List<DataElement>>(result);
                        break;
                    }
                case "DataWall":
                    {
                        wallList = JsonMapper.ToObject<List<DataWall>>(result);
                        break;
                    }
                case "DataHero":
                    {
                        heroList = JsonMapper.ToObject<List<DataHero>>(result);
                        break;
                    }
                case "DataBoss":
                    {
                        bossList = JsonMapper.ToObject<List<DataBoss>>(result);
                        break;
                    }
                case "DataLevel":
                    {
                        levelList = JsonMapper.ToObject<List<DataLevel>>(result);
                        break;
                    }
                case "DataWeight":
                    {
                        weightList = JsonMapper.ToObject<List<DataWeight>>(result);
                        break;
                    }
                case "DataProps":
                    {
                        propList = JsonMapper.ToObject<List<DataProps>>(result);
                        break;
                    }
                case "DataLotteryGoods":
                    {
                        lotteryGoodsList = JsonMapper.ToObject<List<DataLotteryGoods>>(result);
                        break;
                    }
                case "DataLotterySkill":
                    {
                        lotterySkillList = JsonMapper.ToObject<List<DataLotterySkill>>(result);
                        break;
                    }
                case "DataRegistration":
                    {
                        RegistrationList = JsonMapper.ToObject<List<DataRegistration>>(result);
                        break;
                    }
                case "DataTips":
                    {
                        TipsList = JsonMapper.ToObject<List<DataTips>>(result);
                        break;
                    }
                case "DataShop":
                    {
                        ShopList = JsonMapper.ToObject<List<DataShop>>(result);
                        break;
                    }
                case "DataCharging":
                    {
                        chargeList = JsonMapper.ToObject<List<DataCharging>>(result);
                        break;
                    }
                case "DramaData":
                    {
                        DramaList = JsonMapper.ToObject<List<DramaData>>(result);
                        break;
                    }
                case "FbLevel":
                    {
                        FbLevelList = JsonMapper.ToObject<List<FbLevel>>(result);
                        break;
                    }
                case "DataGoldBox":
                     {
                         listGoldBox = JsonMapper.ToObject<List<DataGoldBox>>(result);
                         break;
                     }
                case "DataGoldBoxDrop":
                     {
                         listGoldBoxDrop = JsonMapper.ToObject<List<DataGoldBoxDrop>>(result);
                         break;
                     }
                case "DataMission":
                     {
						listMission = JsonMapper.ToObject<List<DataMission>>(result);
                         break;
                     }
                case "DataAtlas":
                     {
                         listAtlas = JsonMapper.ToObject<List<DataAtlas>>(result);
                         break;
                     }
            }
        }
        // Indexing phase: each list is copied into its map and then cleared.
        foreach (var item in monsterList)
        {
            monsterMap.Add(item.id, item);
        }
        // Clear empties the list only; the row objects stay reachable through the map.
        monsterList.Clear();
        foreach (var item in elementList)
        {
            elementMap.Add(item.id, item);
        }
        elementList.Clear();
        foreach (var item in wallList)
        {
            wallMap.Add(item.id, item);
        }
        wallList.Clear();
        foreach (var item in heroList)
        {
            // Keeps the first hero seen for each skill; heroMap itself still gets every hero.
            if (!skillToHeroid.ContainsKey(item.skillId))
            {
                skillToHeroid.Add(item.skillId, item.id);
            }
            heroMap.Add(item.id, item);
        }
        heroList.Clear();
        foreach (var it in propList)
        {
            propMap.Add(it.editId, it);
        }
        propList.Clear();
        // Grouping pattern: TryGetValue leaves goods null on a miss, so a new list is stored first
        // and later rows with that lotteryNum append to it. For lotteryNum 1, 2, 1 the map gets 1
        // → [first, third] and 2 → [second].
        foreach (var item in lotteryGoodsList)
        {
            List<DataLotteryGoods> goods = null;
            lotteryGoodsMap.TryGetValue(item.lotteryNum, out goods);
            if (goods == null)
            {
                goods = new List<DataLotteryGoods>();
                lotteryGoodsMap.Add(item.lotteryNum, goods);
            }
            goods.Add(item);
        }
        lotteryGoodsList.Clear();
        foreach (var item in lotterySkillList)
        {
            lotterySkillMap.Add(item.skillId, item);
        }
        lotterySkillList.Clear();
        // Collects the distinct boss levels in first-seen order.
        List<int> bossLevels = new List<int>();
        foreach (var item in bossList)
        {
            if (!bossLevels.Contains(item.level))
            {
                bossLevels.Add(item.level);
            }
        }
        // Rescans the whole boss list once per level, so the cost is levels times bosses. For
        // levels 3, 1, 3 this gives bossMap[3] = [first, third] and bossMap[1] = [second].
        foreach (var item in bossLevels)
        {
            List<DataBoss> lst = new List<DataBoss>();
            foreach (var item2 in bossList)
            {
                if (item2.level == item)
                {
                    lst.Add(item2);
                }
            }
            bossMap.Add(item, lst);
        }
        bossList.Clear();
        foreach (var item in levelList)
        {
            levelMap.Add(item.id, item);
        }
        levelList.Clear();
        foreach (var item in weightList)
        {
            weightMap.Add(item.level, item);
        }
        weightList.Clear();
        foreach (var item in RegistrationList)
        {
            mapRegistration.Add(item.id, item);
        }
        RegistrationList.Clear();
        // Same two-pass grouping as for bosses, here for tips by level.
        List<int> differentTipsLevel = new List<int>();
        foreach (var item in TipsList)
        {
            if (!differentTipsLevel.Contains(item.level))
            {
                differentTipsLevel.Add(item.level);
            }
        }
        foreach (var item in differentTipsLevel)
        {
            List<DataTips> list = new List<DataTips>();
            foreach (var item2 in TipsList)
            {
                if (item2.level == item)
                {
                    list.Add(item2);
                }
            }
            mapTips.Add(item, list);
        }
        TipsList.Clear();
        foreach (var item in ShopList)
        {
            mapShop.Add(item.shopID, item);
        }
        ShopList.Clear();
        // Charging rows keyed by ChargingID.
        foreach (var item in chargeList)
        {
            mapCharging.Add(item.ChargingID, item);
        }
        chargeList.Clear();
        // Drama lines grouped by levelId in file order, using the same pattern as the lottery
        // goods.
        foreach (var item in DramaList)
        {
            List<DramaData> dramas = null;
            mapDramas.TryGetValue(item.levelId, out dramas);
            if (dramas == null)
            {
                dramas = new List<DramaData>();
                mapDramas.Add(item.levelId, dramas);
            }
            dramas.Add(item);
        }
        DramaList.Clear();
        foreach (var item in FbLevelList)
        {
            mapFbLevel.Add(item.id, item);
        }
        FbLevelList.Clear();

        // Gold boxes grouped by openNum in file order.
        foreach (var item in listGoldBox)
        {
            List<DataGoldBox> ls = null;
            mapGoldBox.TryGetValue(item.openNum, out ls);
            if (ls == null)
            {
                ls = new List<DataGoldBox>();
                mapGoldBox.Add(item.openNum, ls);
            }
            ls.Add(item);
        }
        listGoldBox.Clear();
        foreach (var item in listGoldBoxDrop)
        {
            mapGoldBoxDrop.Add(item.level, item);
        }
        listGoldBoxDrop.Clear();

		foreach (var item in listMission)
        {
			mapMission.Add(item.missionId, item);
        }
        listMission.Clear();

        foreach (var item in listAtlas)
        {
            mapAtlas.Add(item.ID, item);
        }
        listAtlas.Clear();

        // Needs a child named "UITips" with an XYUITipsControler on this object; this runs before
        // state is set, so isReady stays false until waitInit returns.
        transform.FindChild("UITips").GetComponent<XYUITipsControler>().waitInit();
        state = true;
    }


    public int lotteryIndex = 0;
    /// <summary>
    /// Parsed prop and charging rows, used by init in the same way as the lists above.
    /// </summary>
    static List<DataProps> propList;
    static List<DataCharging> chargeList;

    IEnumerator DataLoader(string path)
    {
        www = new WWW(path);
        yield return www;
        if (www.error != null)
        {
        }
    }

    WWW www;

    static Dictionary<string, int> ix;
}
