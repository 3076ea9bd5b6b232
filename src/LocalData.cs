/*
 * Keeps the player's save data as a list of Archive records; the last record is the current one,
 * held in the static curArc, and the whole list is saved after most changes. Loading runs once,
 * through the constructor that getInstance calls. It reads the stored text from a file or from
 * PlayerPrefs, as DataSource.bFileSave selects, then DES-decrypts it and parses it from JSON. It
 * starts a fresh archive when that text is empty, unreadable or of another VERSION. Saving runs
 * the reverse path: JSON, then DES, then Base64, then the store. The accessors read and write
 * curArc fields, keeping many counters in the others array by OTHERSENUM index and one-time events
 * as bits of currentStage.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Security.Cryptography;
using Newtonsoft.Json;
using System.Xml.Serialization;
using System.Collections;

//eg. use LocalData.getInstance ().XXX

public class LocalData
{
    /// <summary>
    /// Created lazily by getInstance, but the constructor is public too, and every construction
    /// reloads the stored data.
    /// </summary>
    private static LocalData _instance;

    /// <summary>
    /// Holds every saved archive in order; saveArchive writes the whole list, and on load the last
    /// entry becomes the current one.
    /// </summary>
    private IList<Archive> archs = new List<Archive>();

    /// <summary>
    /// Stamped into each new Archive and compared on load; if the stored current archive has a
    /// different string, the whole history is deleted and restarted.
    /// </summary>
    public static string VERSION = "v05.01";  //版本号

    /// <summary>
    /// Static, so every LocalData instance shares it; nearly every accessor dereferences it, so
    /// loadArchive, run by the constructor, must set it before any other call.
    /// </summary>
    private static Archive curArc = null;

    /// <summary>
    /// Serves as the IV for both DES directions; encryption and decryption must use the same bytes,
    /// or stored archives stop decrypting.
    /// </summary>
    private static byte[] Keys = new byte[] { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };

    public int getLotteryNum()
    {
        return curArc.lotteryNum;
    }

    /// <summary>
    /// Counts one lottery draw, capped at 500: 499 becomes 500, and at 500 the value stays 500; it
    /// saves either way.
    /// </summary>
    public void addLotteryOnce()
    {
		if (curArc.lotteryNum < 500)
		{
			curArc.lotteryNum++;
		}
		else
		{
			curArc.lotteryNum = 500;
		}
        saveArchive();
    }
    
    public int getGoldBoxNum()
    {
        return curArc.goldBoxNum;
    }

    /// <summary>
    /// Advances the gold box index and wraps it within 1..DataSource.mapGoldBox.Count: with 5
    /// entries, 5 becomes 6, which exceeds 5 and resets to 1. A fresh archive starts at 0, so the
    /// first call yields 1.
    /// </summary>
    public void addGoldBoxNum() 
    {
        curArc.goldBoxNum++;
        if (curArc.goldBoxNum > DataSource.mapGoldBox.Count)
        {
            // 循环
            curArc.goldBoxNum = 1;
        }
        saveArchive();
    }

    /// <summary>  
    /// DES加密字符串  
    /// </summary>  
    /// <param name="encryptString">待加密的字符串</param>  
    /// <param name="encryptKey">加密密钥,要求为8位</param>  
    /// <returns>加密成功返回加密后的字符串，失败返回源串</returns>  
    public static string EncryptDES(string encryptString, string encryptKey)
    {
        try
        {
            // Only the first eight characters become the key; a shorter key makes Substring throw,
            // which lands in the catch and returns the plain input.
            byte[] rgbKey = Encoding.UTF8.GetBytes(encryptKey.Substring(0, 8));
            byte[] rgbIV = Keys;
            byte[] inputByteArray = Encoding.UTF8.GetBytes(encryptString);
            DESCryptoServiceProvider dCSP = new DESCryptoServiceProvider();
            MemoryStream mStream = new MemoryStream();
            CryptoStream cStream = new CryptoStream(mStream, dCSP.CreateEncryptor(rgbKey, rgbIV), CryptoStreamMode.Write);
            cStream.Write(inputByteArray, 0, inputByteArray.Length);
            cStream.FlushFinalBlock();
            // The ciphertext bytes are returned as Base64 so they can be stored as text in a file
            // or in PlayerPrefs.
            return Convert.ToBase64String(mStream.ToArray());
        }
        catch (System.Exception ex)
        {
            UnityEngine.Debug.Log(ex.StackTrace);
            // On failure the input comes back unencrypted, so saveArchive then stores the plain
            // JSON.
            return encryptString;
        }
    }

    /// <summary>  
    /// DES解密字符串  
    /// </summary>  
    /// <param name="decryptString">待解密的字符串</param>  
    /// <param name="decryptKey">解密密钥,要求为8位,和加密密钥相同</param>  
    /// <returns>解密成功返回解密后的字符串，失败返源串</returns>  
    public static string DecryptDES(string decryptString, string decryptKey)
    {
        try
        {
            byte[] rgbKey = Encoding.UTF8.GetBytes(decryptKey);
            byte[] rgbIV = Keys;
            // Convert.FromBase64String skips whitespace, so the line break that setArchiveStr
            // appends in file mode does not break decoding.
            byte[] inputByteArray = Convert.FromBase64String(decryptString);
            DESCryptoServiceProvider DCSP = new DESCryptoServiceProvider();
            MemoryStream mStream = new MemoryStream();
            CryptoStream cStream = new CryptoStream(mStream, DCSP.CreateDecryptor(rgbKey, rgbIV), CryptoStreamMode.Write);
            cStream.Write(inputByteArray, 0, inputByteArray.Length);
            cStream.FlushFinalBlock();
            return Encoding.UTF8.GetString(mStream.ToArray());
        }
        catch
        {
            // Bad Base64, a wrong key or bad padding all return the input unchanged; loadArchive
            // then fails to parse that text as JSON and falls back to a fresh archive.
            return decryptString;
        }
    }

    /// <summary>
    /// Clears the stored save in whichever backend DataSource.bFileSave selects; in PlayerPrefs
    /// mode DeleteAll removes every preference key, not only "archive".
    /// </summary>
    private static void deleteArchiveStr()
    {
        if (DataSource.bFileSave)
        {
            string path = UnityEngine.Application.persistentDataPath + "/archive.db";
            File.Delete(path);
        }
        else
        {
            UnityEngine.PlayerPrefs.DeleteAll();
        }
    }

    /// <summary>
    /// Writes the encrypted text to persistentDataPath/archive.db, overwriting any earlier file, or
    /// to the PlayerPrefs key "archive"; in file form WriteLine adds a trailing line break.
    /// </summary>
    private static void setArchiveStr(string arcStr)
    {
        if (DataSource.bFileSave)
        {
            string path = UnityEngine.Application.persistentDataPath + "/archive.db";
            StreamWriter sw = new StreamWriter(path);
            char[] arc = arcStr.ToCharArray();
            sw.WriteLine(arc);
            sw.Flush();
            sw.Close();
        }
        else
        {
            UnityEngine.PlayerPrefs.SetString("archive", arcStr);
        }
    }

    /// <summary>
    /// Reads back what setArchiveStr wrote, from the same backend; in file mode a missing file
    /// makes StreamReader throw, and loadArchive answers that by creating a new archive.
    /// </summary>
    private static string getArchiveStr()
    {
        string arcStr = string.Empty;
        if (DataSource.bFileSave)
        {
            string path = UnityEngine.Application.persistentDataPath + "/archive.db";
            StreamReader sr = new StreamReader(path);
            arcStr = sr.ReadToEnd();
            sr.Close();
        }
        else
        {
            arcStr = UnityEngine.PlayerPrefs.GetString("archive");
        }
        return arcStr;
    }

    /// <summary>
    /// Serializes the entire archs list, not only curArc, and encrypts it with the key built from
    /// DataSource.kfc and DataSource.mdl; loadArchive must build the same key to read it back. Each
    /// mutating method that calls this rewrites the full store.
    /// </summary>
    public void saveArchive()
    {
        string arcStr = JsonConvert.SerializeObject(archs);
        string ecStr = EncryptDES(arcStr ,DataSource.kfc+DataSource.mdl);
        
        setArchiveStr(ecStr);
    }

    /// <summary>
    /// 记录第一次进游戏时间
    /// </summary>
    /// <param name="time"></param>
    public void setFirstGameTime(int time)
    {
        curArc.others[(int)OTHERSENUM.FIRSTTIME] = time;
        saveArchive();
    }

    /// <summary>
    /// 获取第一次进游戏时间
    /// </summary>
    public int getFirstGameTIme( )
    {
        return curArc.others[(int)OTHERSENUM.FIRSTTIME];
    }

    public void setBGMOn(bool on) {
		if (on)
		{
			curArc.others[(int)OTHERSENUM.BGMOn] = 1;
		}
		else
		{
			curArc.others[(int)OTHERSENUM.BGMOn] = 0;
		}
        saveArchive();
    }

    public bool isBGMOn() {
        return curArc.others[(int)OTHERSENUM.BGMOn] == 1 ? true : false;
    }

    /// <summary>
    /// Bit 8 of currentStage records that the first game has happened, so this returns true until
    /// trigeFirstGame sets the bit. The bits used in this class are 1 Tili gift, 2 new-hand gift, 4
    /// hammer gift, 8 first game, 16 first share, 32 and 128 Chongzhi flags, 64 level-20 gift, 512
    /// rich gift, 1024 unlock Fuben and 2048 timer gift. Each is set with |= and nothing in this
    /// class clears them.
    /// </summary>
    public bool isFirstGame()
    {
        return (curArc.currentStage & 8) == 8 ? false : true;
    }

    public void trigeFirstGame()
    {
        curArc.currentStage |= 8;
        saveArchive();
    }

    /// <summary>
    /// Uses the same inverted sense as isFirstGame: it returns true until bit 16 is set.
    /// </summary>
    public bool isFirstShare()
    {
        return (curArc.currentStage & 16) == 16 ? false : true;
    }

    public void trigeFirstShare()
    {
        curArc.currentStage |= 16;
        saveArchive();
    }

    public bool isTrigerRichGift()
    {
        return (curArc.currentStage & 512) == 512 ? true : false;
    }

    public void trigeRichGift()
    {
        curArc.currentStage |= 512;
        saveArchive();
    }

    public bool isTrigerUnlockFuben()
    {
        return (curArc.currentStage & 1024) == 1024 ? true : false;
    }

    public void trigeUnlockFuben()
    {
        curArc.currentStage |= 1024;
        saveArchive();
    }

    public bool isTrigerTimerGift()
    {
        return (curArc.currentStage & 2048) == 2048 ? true : false;
    }

    public void trigeTimerGift()
    {
        curArc.currentStage |= 2048;
        saveArchive();
    }

    public bool isTrigerNewHandGift()
    {
        return (curArc.currentStage & 2) == 2 ? true : false;
    }

    public void trigeNewHandGift()
    {
        curArc.currentStage |= 2;
        saveArchive();
    }

    public bool isTrigerTiliGift()
    {
        return (curArc.currentStage & 1) == 1 ? true : false;
    }

    public void trigeTiliGift()
    {
        UnityEngine.Debug.Log("trigerTiligift");
        curArc.currentStage |= 1;
        saveArchive();
    }

    public bool isTrigerHammerGift()
    {
        return (curArc.currentStage & 4) == 4 ? true : false;
    }

    public void trigerHammerGift()
    {
        curArc.currentStage |= 4;
        saveArchive();
    }

    public bool isTrigerChongzhiGift()
    {
        return (curArc.currentStage & 32) == 32 ? true : false;
    }

    /// <summary>
    /// Sets bit 32 in memory only; it reaches storage on the next saveArchive made by any other
    /// method.
    /// </summary>
    public void trigerChongzhiGift()
    {
        curArc.currentStage |= 32;
    }

    public bool isTriger20LevelGift()
    {
        return (curArc.currentStage & 64) == 64 ? true : false;
    }

    public void triger20LevelGift()
    {
        curArc.currentStage |= 64;
        saveArchive();
    }

    /// <summary>
    /// Returns true once trigerFirstChongzhi has set bit 128.
    /// </summary>
    public bool isFirstChongzhi()
    {
        return (curArc.currentStage & 128) == 128 ? true : false;
    }

    /// <summary>
    /// Like trigerChongzhiGift, this does not save by itself.
    /// </summary>
    public void trigerFirstChongzhi()
    {
        curArc.currentStage |= 128;
    }

    public void setAccount(string account)
    {
        curArc.account = account;
        saveArchive();
    }

    public String getAccount()
    {
        return curArc.account;
    }

    public Dictionary<int, int> getMissionsId()
    {
        return curArc.missionProcess;
    }

    /// <summary>
    /// Removing an id that is not tracked changes nothing, but the archive is saved regardless.
    /// </summary>
    public void setMissionClose(int id)
    {
        if (curArc.missionProcess.ContainsKey(id))
        {
            curArc.missionProcess.Remove(id);
        }
        saveArchive();
    }

    /// <summary>
    /// Replaces all tracked missions with the given ids, each at progress 0. A duplicate id in the
    /// list makes Dictionary.Add throw after the earlier ids were added, leaving the dictionary
    /// partly filled and unsaved.
    /// </summary>
    public void setMissionsId(List<int> list)
    {
        int remove = 0;
        curArc.missionProcess.Clear();
        foreach (int ls in list)
        {
            curArc.missionProcess.Add(ls,0);
            remove++;
        }
        saveArchive();
    }

    /// <summary>
    /// Adds the ids at progress 0 next to those already tracked; an id that is already present
    /// makes Add throw.
    /// </summary>
    public void addMissionsId(List<int> list)
    {
        foreach (int ls in list)
        {
            curArc.missionProcess.Add(ls, 0);
        }
        saveArchive();
    }

    /// <summary>
    /// Adds times to the mission's progress count; the mission must already be tracked, because the
    /// indexer throws KeyNotFoundException for an unknown id.
    /// </summary>
    public void setMissionFinish(int mission, int times = 1)
    {
        curArc.missionProcess[mission] += times;
        saveArchive();
    }

    public void setSoundOn(bool on)
    {
        if (on)
        {
            curArc.others[(int)OTHERSENUM.SoundOn] = 1;
        }
        else
        {
            curArc.others[(int)OTHERSENUM.SoundOn] = 0;
        }
        saveArchive();
    }

    public bool isSoundOn()
    {
        return curArc.others[(int)OTHERSENUM.SoundOn] == 1 ? true : false;
    }

    /// <summary>
    /// Starts a new archive entry as a deep copy of the last one, made by a JSON round trip so that
    /// arrays and the mission dictionary are not shared. It stamps the copy with the current
    /// Time.time, makes it current and saves the longer list. Earlier entries stay in archs and are
    /// saved along with it.
    /// </summary>
    public void saveArchiveExt()
    {
        string arcStr = JsonConvert.SerializeObject(archs[archs.Count - 1]);
        Archive newArc = JsonConvert.DeserializeObject<Archive>(arcStr);
        newArc.mt = UnityEngine.Time.time;
        archs.Add(newArc);
        curArc = newArc;
        saveArchive();
    }

    /// <summary>
    /// Deletes the stored data, replaces the history with one default Archive and saves it at once,
    /// so a reset is written to storage immediately.
    /// </summary>
    private void formatAndCreartArchive()
    {
        UnityEngine.Debug.Log("formatAndCreartArchive");
        deleteArchiveStr();
        archs = new List<Archive>();
        Archive newArc = new Archive(UnityEngine.Time.time);
        archs.Add(newArc);
        curArc = newArc;
        saveArchive();
    }

    /// <summary>
    /// Any exception while reading, decrypting, parsing or indexing ends in formatAndCreartArchive,
    /// so a failed load gives a fresh archive instead of a null curArc. This includes a JSON empty
    /// list, where archs[-1] throws.
    /// </summary>
    private void loadArchive() 
    {
        try
        {
            string arcStr = getArchiveStr();
            arcStr = DecryptDES(arcStr, DataSource.kfc+DataSource.mdl);
            if (string.IsNullOrEmpty(arcStr))
            {
                formatAndCreartArchive();
            }
            else
            {
                archs = JsonConvert.DeserializeObject<IList<Archive>>(arcStr);
                curArc = archs[archs.Count - 1];
                // Only the version of the current, last archive is checked, and a mismatch
                // discards every stored entry, not just the last one.
                if (!curArc.version.Equals(VERSION))
                {
                    formatAndCreartArchive();
                }
            }
        }
        catch (System.Exception ex)
        {
            UnityEngine.Debug.LogError(ex.StackTrace);
            formatAndCreartArchive();
        }
    }

    /// <summary>
    /// Level 0 means locked. Hero ids are 1-based, so id 1 reads skillLevel[0], and with 15 slots
    /// any id outside 1..15 throws.
    /// </summary>
    public bool checkSkillLock(int heroid)
    {
        return curArc.skillLevel[heroid - 1] == 0;
    }

    public bool checkSkillLockBySkillId(int skillId)
    {
        // Maps the skill id to its hero id through DataSource.skillToHeroid, then checks it the
        // same way as checkSkillLock.
        return curArc.skillLevel[DataSource.skillToHeroid[skillId] - 1] == 0;
    }

    /// <summary>
    /// With bLock false this returns the unlocked heroes of the style, with true the locked ones;
    /// the order follows how DataSource.heroMap enumerates them.
    /// </summary>
    public List<long> getSkillByHeroType(HEROSTYLE heroStyle, bool bLock)
    {
        List<long> retList = new List<long>();
        foreach (DataHero hero in DataSource.heroMap.Values)
        {
            if (hero.herostyle == (int)heroStyle && checkSkillLock(hero.id) == bLock)
            {
                retList.Add(hero.id);
            }
        }
        return retList;
    }

    /// <summary>
    /// Raises the level only when the result stays at most 20: 19 plus 1 gives 20 and is saved,
    /// while 20 plus 1 is ignored with no log and no save.
    /// </summary>
    public void skillLevelUp(long skillId, int addLevel = 1)
    {
        int heroId = DataSource.skillToHeroid[(int)skillId];
        if (curArc.skillLevel[heroId - 1] + addLevel <= 20)
        {
            curArc.skillLevel[heroId - 1] += addLevel;
            saveArchive();
        }
    }

    public void addGoods(int goodsid, int num)
    {
        // The prop's type field is used directly as an index into others, so prop types must match
        // OTHERSENUM values.
        curArc.others[DataSource.propMap[goodsid].type] += num;
        saveArchive();
    }

    public int getGoodsNum(int goodsType)
    {
        return curArc.others[goodsType];
    }

    #region json

    /// <summary>
    /// classify skills by HEROSTYLE
    /// </summary>
    public enum HEROSTYLE
    {
        /// <summary>
        /// Values 1..5 are stored as style-1 indices into curSkills; MAX equals YELLOW, so
        /// curSkills has exactly five slots.
        /// </summary>
        PURPLE = 1,
        RED,
        GREEN,
        BULE,
        YELLOW,
        MAX = 5,
    }

    /// <summary>
    /// Json.NET serializes it as part of the archs list. The parameterless constructor leaves the
    /// arrays null for deserialization to fill, while Archive(float) builds a new player's
    /// defaults.
    /// </summary>
    public class Archive
    {
        public string version;  //存档版本
        public int lotteryNum;  //抽奖次数
        public int goldBoxNum;  //甲子老妖奖励的序号
        public int currentLevel; //当前关卡
        public int currentMaxFBLevel; //当前副本关卡
        public int currentMaxFB2Level; //当前副本关卡
        public int currentMaxFB3Level; //当前副本关卡
        public int currentFBLevel; //当前副本关卡
        public int currentMaxLevel;  //最大关卡
        public int currentGuideStage; //当前引导阶段
        public int currentStage;    //当前状态
        public String account; //账号
        public int[] skillLevel;   //技能等级，对应DataSource->id，从0开始
        public long[] curSkills;    //当前过关武器，0~4分别对应HEROSTYLE
        public int[] others;    //桃子，仙丹，元宝，锤子，等杂物  -> {pantao, xiandan, yuanbao, chuizi}
        /// <summary>
        /// Maps a mission id to its progress count; setMissionsId and addMissionsId fill it, and
        /// setMissionFinish advances it.
        /// </summary>
        public Dictionary<int, int> missionProcess;

        /// <summary>
        /// 存档创建时间
        /// </summary>
        public float mt;

        public float angle;  //发射炮台起始角度

        /// <summary>
        /// MemberwiseClone is shallow, so the copy shares skillLevel, curSkills, others and
        /// missionProcess with the original.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }

        public Archive()
        {
        }

        public Archive(float mt)
        {
            this.mt = mt;
            this.version = VERSION;
            this.currentStage = 0;
            this.currentLevel = 0;
            this.currentMaxFBLevel = 0;
            this.currentMaxFB2Level = 0;
            this.currentMaxLevel = 1;
            this.currentGuideStage = 1;
            this.account = string.Empty;
            // Fifteen skill slots indexed by hero id minus 1; slot 12, which is hero id 13, starts
            // at level 1, so that hero is unlocked from the start.
            this.skillLevel = new int[15];
            this.curSkills = new long[(int)HEROSTYLE.MAX];
            // Sized by OTHERSENUM.MAX, which is 25 counters. Anything not set below starts at 0,
            // including BGMOn and SoundOn, so music and sound report off on a new archive.
            this.others = new int[(int)OTHERSENUM.MAX];
            this.missionProcess = new Dictionary<int,int>();
            this.skillLevel[12] = 1;
            // A new player starts with 20 BAOZI and a BAOZI cap of 20.
            this.others[(int)OTHERSENUM.BAOZI] = 20;
            this.others[(int)OTHERSENUM.BAOZIMAX] = 20;
            this.others[(int)OTHERSENUM.LASTGETPOWERTIME] = 0;
            this.others[(int)OTHERSENUM.LASTSIGNDATE] = 0;
            this.others[(int)OTHERSENUM.MAXSIGNDAY] = 0;
            this.others[(int)OTHERSENUM.SIGNDAY] = 0;
            this.others[(int)OTHERSENUM.FIRSTTIME] = 0;
        }
    }

    /// <summary>
    /// 对应存档others
    /// </summary>
    public enum OTHERSENUM
    {
        /// <summary>
        /// Indexes into Archive.others. The explicit values leave 12 to 14 without names and place
        /// KEY at 16, which makes MAX 25.
        /// </summary>
        PANTAO = 0,
        XIANDAN,
        YUANBAO,
        CHUIZI,
        JINGANGZHUO,
        LINLONGTA,
        HUANGJINSHEN,
        YINYANGERQIPING,
        BAJIAOSHAN,
        BAOXIANG,
        HULU,
        BAOZI,
        BAOZIMAX = 15,
        KEY = 16,
        SIGNDAY,
        MAXSIGNDAY,
        LASTSIGNDATE,
        LASTGETPOWERTIME,
        LASTPLAYDATE,
        FIRSTTIME,
        BGMOn,
        SoundOn,
        MAX,
    }

    #endregion

    public static LocalData getInstance()
    {
        if (_instance == null)
        {
            _instance = new LocalData();
        }
        return _instance;
    }

    /// <summary>
    /// Loading happens here, so any new LocalData re-reads storage and replaces the static curArc
    /// for all instances.
    /// </summary>
    public LocalData()
    {
        loadArchive();
    }

    /// <summary>
    /// Changes the angle in memory only; it is written by the next saveArchive.
    /// </summary>
    public void setAngle(float angle)
    {
        curArc.angle = angle;
    }

    public float getAngle()
    {
        return curArc.angle;
    }
    
    /// <summary>
    /// The isFB argument is overwritten by XYParameterControler.isFB, so the global flag decides.
    /// In a dungeon with no stored level, the first level of the current dungeon is derived as
    /// 200+(fbLevel-1)*10+1: fbLevel 1 gives 201 and fbLevel 3 gives 221. That assignment is not
    /// saved.
    /// </summary>
    public int getCurrentLevel(bool isFB=false)
    {
        isFB = XYParameterControler.isFB;
        if (isFB)
        {
            // 副本 id = 200+
            if (curArc.currentFBLevel == 0)
            {
                setCurrentFBLevel(200 + (XYParameterControler.fbLevel - 1) * 10 + 1);
            }
            return curArc.currentFBLevel;
        }
        // A stored 0 is turned into 1 in memory, without saving.
        if (curArc.currentLevel == 0) curArc.currentLevel = 1;
        return curArc.currentLevel;
    }

    public int getCurrentMaxLevel()
    {
        return curArc.currentMaxLevel;
    }
	
	/// <summary>
	/// Caps the highest unlocked level at 80; at 80 the call only logs. Each real increase is
	/// reported to XYTalkingData before the save.
	/// </summary>
	public void addCurrentMaxLevel() {
        UnityEngine.Debug.Log("addMax" + (curArc.currentMaxLevel+1));
		if (curArc.currentMaxLevel < 80)
		{
            curArc.currentMaxLevel ++;
			XYTalkingData.getInstance().updateLevel(0);
			saveArchive ();
		}
	}
    
    public int getCurrentGuideStage()
    {
        return curArc.currentGuideStage;
    }

    public void addCurrentGuideStage()
    {
        curArc.currentGuideStage++;
        saveArchive();
    }
    
    //道具  葫芦
    public int getDaojuHuluNum()
    {
        return curArc.others[(int)OTHERSENUM.HULU];
    }
    /// <summary>
    /// A change that would take the count below zero is rejected whole, without saving: with 2
    /// held, -3 does nothing, while -2 leaves 0. The other Daoju adders below follow the same rule.
    /// </summary>
    public void addDaojuHuluNum(int num)
    {
        if (getDaojuHuluNum() + num < 0) {
            return;
        }
        curArc.others[(int)OTHERSENUM.HULU] += num;
        saveArchive();
    }

    //道具  阴阳凡人瓶
    public int getDaojuYinyangping()
    {
        return curArc.others[(int)OTHERSENUM.YINYANGERQIPING];
    }
    public void addDaojuYinyangping(int num)
    {
        if (getDaojuYinyangping() + num < 0)
        {
            return;
        }
		curArc.others[(int)OTHERSENUM.YINYANGERQIPING] += num;
        saveArchive();
    }

    //道具  玲珑塔
    public int getDaojuLinglongta()
    {
        return curArc.others[(int)OTHERSENUM.LINLONGTA];
    }
    public void addDaojuLinglongta(int num)
    {
        if (getDaojuLinglongta() + num < 0)
        {
            return;
        }
        curArc.others[(int)OTHERSENUM.LINLONGTA] += num;
        saveArchive();
    }

    //道具  芭蕉扇
    public int getDaojuBajiaoshan()
    {
        return curArc.others[(int)OTHERSENUM.BAJIAOSHAN];
    }
    public void addDaojuBajiaoshan(int num)
    {
        if (getDaojuBajiaoshan() + num < 0)
        {
            return;
        }
        curArc.others[(int)OTHERSENUM.BAJIAOSHAN] += num;
        saveArchive();
    }

    //道具  黄金绳
    public int getDaojuHuangjinsheng()
    {
        return curArc.others[(int)OTHERSENUM.HUANGJINSHEN];
    }
    public void addDaojuHuangjinsheng(int num)
    {
        if (getDaojuHuangjinsheng() + num < 0)
        {
            return;
        }
        curArc.others[(int)OTHERSENUM.HUANGJINSHEN] += num;
        saveArchive();
    }

    /// <summary>
    /// Changes the level in memory only; it is stored by the next saveArchive.
    /// </summary>
    public void setCurrentLevel(int level)
    {
        curArc.currentLevel = level;
    }

    /// <summary>
    /// Advances the progress counter of the dungeon that XYParameterControler.fbLevel selects (1 to
    /// 3). Reaching exactly 11 grants 100 Yuanbao once, because later increments go past 11. Any
    /// other fbLevel value changes nothing but still saves.
    /// </summary>
    public void addCurrentMaxFBLevel()
    {
        int tmpFbLevel=XYParameterControler.fbLevel;
             
        if (tmpFbLevel == 1)
        {
            curArc.currentMaxFBLevel++;
            UnityEngine.Debug.Log("fbLevel:" + curArc.currentMaxFBLevel);
            if (curArc.currentMaxFBLevel == 11)
            {
                UnityEngine.Debug.Log("通关副本奖励100元宝");
                addYuanbaoNum(100);
            }
        }
        else if (tmpFbLevel == 2)
        {
            curArc.currentMaxFB2Level++;
            UnityEngine.Debug.Log("fbLevel2:" + curArc.currentMaxFB2Level);

            if (curArc.currentMaxFB2Level == 11)
            {
                UnityEngine.Debug.Log("通关副本奖励100元宝");
                addYuanbaoNum(100);
            }
        }
        else if (tmpFbLevel == 3)
        {
            curArc.currentMaxFB3Level++;
            UnityEngine.Debug.Log("fbLevel3:" + curArc.currentMaxFB3Level);

            if (curArc.currentMaxFB3Level == 11)
            {
                UnityEngine.Debug.Log("通关副本奖励100元宝");
                addYuanbaoNum(100);
            }
        }
        saveArchive();
    }

    /// <summary>
    /// Returns 0 for any fbLevel outside 1 to 3.
    /// </summary>
    public int getCurrentMaxFBLevel()
    {
        int tmpFbLevel = XYParameterControler.fbLevel;

        if (tmpFbLevel == 1)
        {
            return curArc.currentMaxFBLevel;
        }
        else if (tmpFbLevel == 2)
        {
            return curArc.currentMaxFB2Level;
        }
        else if (tmpFbLevel == 3)
        {
            return curArc.currentMaxFB3Level;
        }
        return 0;
    }

    public void setCurrentFBLevel(int  level)
    {
        curArc.currentFBLevel = level;
    }

    public int getCurrentFBLevel()
    {
        return curArc.currentFBLevel;
    }

    public int getHeroLevel(int heroID)
    {
        // id case by index + 1
        return curArc.skillLevel[heroID - 1];
    }

    /// <summary>
    /// Rejects levels above 20 with an error log. No lower bound is checked, so setting 0 makes
    /// checkSkillLock report the hero as locked again.
    /// </summary>
    public void setHeroLevel(int heroID, int level)
    {
        if (level > 20)
        {
            UnityEngine.Debug.LogError("heroId"+heroID+"level > 20" + level);
            return ;
        }
        // id case by index + 1
        curArc.skillLevel[heroID - 1] = level;
        saveArchive();
        return;
    }

    public int getLevelWithID(int id)
    {
        int heroId=DataSource.skillToHeroid[id];
        return curArc.skillLevel[heroId - 1];
    }

    /// <summary>
    /// In the first dungeon (fbLevel 1) with isFB true, the offer is fixed per stage pair instead
    /// of read from unlocks: stages 201 and 202 give hero 3, and any other stage gives an empty
    /// list. The red, purple, yellow and green versions below map 209/210 to 14, 205/206 to 4,
    /// 207/208 to 12 and 203/204 to 9.
    /// </summary>
    public List<long> getUnLockedBlueHerosID(bool isFB = false)
    {
        if (isFB && XYParameterControler.fbLevel == 1) {
            List<long> retList = new List<long>();
            if (getCurrentFBLevel() == 201 || getCurrentFBLevel() == 202)
            {
                retList.Add(3);
            }
            return retList;
        }

        return getSkillByHeroType(HEROSTYLE.BULE, false);
    }

    public List<long> getUnLockedRedHerosID(bool isFB = false)
    {
        if (isFB && XYParameterControler.fbLevel == 1)
        {
            List<long> retList = new List<long>();
            if (getCurrentFBLevel() == 209 || getCurrentFBLevel() == 210)
            {
                retList.Add(14);
            }
            return retList;
        }
        return getSkillByHeroType(HEROSTYLE.RED, false);
    }

    public List<long> getUnLockedPurpleHerosID(bool isFB = false)
    {
        if (isFB && XYParameterControler.fbLevel == 1)
        {
            List<long> retList = new List<long>();
            if (getCurrentFBLevel() == 205 || getCurrentFBLevel() == 206)
            {
                retList.Add(4);
            }
            return retList;
        }
        return getSkillByHeroType(HEROSTYLE.PURPLE, false);
    }

    public List<long> getUnLockedYellowHerosID(bool isFB = false)
    {
        if (isFB && XYParameterControler.fbLevel == 1)
        {
            List<long> retList = new List<long>();
            if (getCurrentFBLevel() == 207 || getCurrentFBLevel() == 208)
            {
                retList.Add(12);
            }
            return retList;
        }
        return getSkillByHeroType(HEROSTYLE.YELLOW, false);
    }

    public List<long> getUnLockedGreenHerosID(bool isFB = false)
    {
        if (isFB && XYParameterControler.fbLevel == 1)
        {
            List<long> retList = new List<long>();
            if (getCurrentFBLevel() == 203 || getCurrentFBLevel() == 204)
            {
                retList.Add(9);
            }
            return retList;
        }
        return getSkillByHeroType(HEROSTYLE.GREEN, false);
    }

    /// <summary>
    /// Collects the level values of the nonzero slots, not their hero ids: levels {0,3,0,1,...}
    /// give [3,1].
    /// </summary>
    public List<long> getUnlockedSkillsWithLevel()
    {
        List<long> retList = new List<long>();
        for (int i = 0; i < curArc.skillLevel.Length; i++)
        {
            if (curArc.skillLevel[i] > 0) 
            {
                retList.Add(curArc.skillLevel[i]);
            }
        }
        return retList;
    }

    /// <summary>
    /// Reads XYParameterControler instead of the isFB argument. In the first dungeon the list holds
    /// the stage's fixed hero, or none outside 201..210, followed by four zeros. Otherwise it holds
    /// the five saved choices in the order blue, red, purple, yellow, green, which differs from
    /// HEROSTYLE order.
    /// </summary>
    public List<long> getCurrentHerosID(bool isFB = false)
    {
        List<long> retList = new List<long>();
        if (XYParameterControler.isFB&& XYParameterControler.fbLevel==1)
        {
            //第一个副本关卡
            switch(getCurrentFBLevel())
            {
                case 201:
                case 202:
                    retList.Add(3);
                    break;
                case 203:
                case 204:
                    retList.Add(9);
                    break;
                case 205:
                case 206:
                    retList.Add(4);
                    break;
                case 207:
                case 208:
                    retList.Add(12);
                    break;
                case 209:
                case 210:
                    retList.Add(14);
                    break;
            }
            retList.Add(0);
            retList.Add(0);
            retList.Add(0);
            retList.Add(0);
        }
        else { 
            retList.Add(curArc.curSkills[(int)HEROSTYLE.BULE - 1]);
            retList.Add(curArc.curSkills[(int)HEROSTYLE.RED - 1]);
            retList.Add(curArc.curSkills[(int)HEROSTYLE.PURPLE - 1]);
            retList.Add(curArc.curSkills[(int)HEROSTYLE.YELLOW - 1]);
            retList.Add(curArc.curSkills[(int)HEROSTYLE.GREEN - 1]);
        }
        return retList;
    }

    /// <summary>
    /// These setters change curSkills in memory only; the next saveArchive stores them.
    /// </summary>
    public void setCurrentBlueHeroID(long id)
    {
        //下标 => heroStyle-1
        curArc.curSkills[(int)HEROSTYLE.BULE - 1] = id;
    }
    public void setCurrentRedHeroID(long id)
    {
        //下标 => heroStyle-1
        curArc.curSkills[(int)HEROSTYLE.RED - 1] = id;
    }
    public void setCurrentYellowHeroID(long id)
    {
        //下标 => heroStyle-1
        curArc.curSkills[(int)HEROSTYLE.YELLOW - 1] = id;
    }
    public void setCurrentPurpleHeroID(long id)
    {
        //下标 => heroStyle-1
        curArc.curSkills[(int)HEROSTYLE.PURPLE - 1] = id;
    }
    public void setCurrentGreenHeroID(long id)
    {
        //下标 => heroStyle-1
        curArc.curSkills[(int)HEROSTYLE.GREEN - 1] = id;
    }

    /// <summary>
    /// Adds num without any bound check.
    /// </summary>
    public void addPantaoNum(int num)
    {
        curArc.others[(int)OTHERSENUM.PANTAO] += num;
        saveArchive();
    }

    public int getPantaoNum()
    {
        return curArc.others[(int)OTHERSENUM.PANTAO];
    }

    /// <summary>
    /// Clamps at zero instead of rejecting: with 30 held, -50 leaves 0.
    /// </summary>
    public void addYuanbaoNum(int num)
    {
        int left = curArc.others[(int)OTHERSENUM.YUANBAO] + num;
        if (left < 0)
        {
            left = 0;
        }
        curArc.others[(int)OTHERSENUM.YUANBAO] = left;
        saveArchive();
    }

    public int getYuanbaoNum()
    {
        return curArc.others[(int)OTHERSENUM.YUANBAO];
    }

    /// <summary>
    /// A spend larger than the stock is rejected and only logged, leaving both the count and the
    /// store unchanged; addChuiziNum below works the same way.
    /// </summary>
    public void addXiandanNum(int num)
    {
        int left = curArc.others[(int)OTHERSENUM.XIANDAN] + num;
        if (left < 0)
        {
            UnityEngine.Debug.Log("仙丹/人参果不足");
        }
        else {
            curArc.others[(int)OTHERSENUM.XIANDAN] = left;
            saveArchive();
        }
    }

    public int getXiandanNum()
    {
        return curArc.others[(int)OTHERSENUM.XIANDAN];
    }

    public void addChuiziNum(int num)
    {
        int left = curArc.others[(int)OTHERSENUM.CHUIZI] + num;
        if (left < 0)
        {
            UnityEngine.Debug.Log("锤子不足");
        }
        else
        {
            curArc.others[(int)OTHERSENUM.CHUIZI] = left;
            saveArchive();
        }
    }

    public int getChuiziNum()
    {
        return curArc.others[(int)OTHERSENUM.CHUIZI];
    }

    /// <summary>
    /// Clamps the result into 0..BAOZIMAX: with a cap of 20, 18+5 stores 20 and 3-10 stores 0.
    /// </summary>
    public void addBaoziNum(int num)
    {
        int count = curArc.others[(int)OTHERSENUM.BAOZI] + num;
        if (count < 0) {
            count = 0;
        }
        if (count < curArc.others[(int)OTHERSENUM.BAOZIMAX])
        {
            curArc.others[(int)OTHERSENUM.BAOZI] = count;
        }
        else
        {
            curArc.others[(int)OTHERSENUM.BAOZI] = curArc.others[(int)OTHERSENUM.BAOZIMAX];
        }
        saveArchive();
    }

    public void addKeyNum(int key)
    {
        curArc.others[(int)OTHERSENUM.KEY] += key;
        saveArchive(); 
    }

    public int getKeyNum()
    {
        return curArc.others[(int)OTHERSENUM.KEY];
    }

    public int getBaoziNum()
    {
        return curArc.others[(int)OTHERSENUM.BAOZI];
    }

    public int getBaoziMaxNum()
    {
        return curArc.others[(int)OTHERSENUM.BAOZIMAX];
    }

    /// <summary>
    /// 增加豆子最大值
    /// </summary>
    /// <param name="num">天数1:20 2:15</param>
    public void addBaoziMax(int num)
    {
        // The 5000 check looks at the value before adding, so one call can pass it, e.g. 4990+20
        // gives 5010; after that, further calls return without change.
        if (curArc.others[(int)OTHERSENUM.BAOZIMAX] >= 5000) {
            return;
        }
        curArc.others[(int)OTHERSENUM.BAOZIMAX] += num;
        saveArchive();
    }

    /// <summary>
    /// 获取上次点击日期
    /// </summary>
    /// <returns></returns>
    public int getLastPlayDate()
    {
        return curArc.others[(int)OTHERSENUM.LASTPLAYDATE];
    }

    /// <summary>
    /// 设置上次点击日期
    /// </summary>
    /// <returns></returns>
    public void setLastPlayDate(int date)
    {
        // Changes the value in memory only; it is not saved here.
        curArc.others[(int)OTHERSENUM.LASTPLAYDATE] = date;
    }

    /// <summary>
    /// 获取领取仙豆的签到信息
    /// </summary>
    public int getNumOfSignDays()
    {
        return curArc.others[(int)OTHERSENUM.SIGNDAY];
    }

    /// <summary>
    /// 必须签到7天 中断清空
    /// </summary>
    public void clearNumOfSignDays()
    {
        // Resets the count in memory only; it is stored by the next saveArchive.
        curArc.others[(int)OTHERSENUM.SIGNDAY] = 0;
    }

    public int getMaxOfSignDays()
    {
        return curArc.others[(int)OTHERSENUM.MAXSIGNDAY];
    }
    /// <summary>
    /// Counts one more sign-in day in a seven-day cycle. After day 7 the next call restarts at 1
    /// and sets MAXSIGNDAY to 8; otherwise MAXSIGNDAY follows the highest day reached. Trace: 6
    /// gives 7 with max 7, and 7 gives 1 with max 8. From then on the max stays 8, since SIGNDAY
    /// never exceeds 7.
    /// </summary>
    public void addNumOfSignDays()
    {
        if (getNumOfSignDays() == 7)
        {
            curArc.others[(int)OTHERSENUM.MAXSIGNDAY] = 7+1;  // 第一次签到的时候+1 MAX到 8 
            curArc.others[(int)OTHERSENUM.SIGNDAY] = 1;  //最后一天签满之后  清空记录  并把最大签到值加1变成8
        }
        else { 
            curArc.others[(int)OTHERSENUM.SIGNDAY]++;
        }

        if (getNumOfSignDays() >curArc.others[(int)OTHERSENUM.MAXSIGNDAY]) {
            curArc.others[(int)OTHERSENUM.MAXSIGNDAY]=getNumOfSignDays();
        }
        saveArchive();
    }
	/// <summary>
    /// 获取上次签到日期
    /// </summary>
    public int getLastSignDate()
    {
		return curArc.others[(int)OTHERSENUM.LASTSIGNDATE];
    }
    /// <summary>
    /// Counts a day only when date is one more than the last stored sign-in, or when none is stored
    /// yet (0). With last 104, date 105 counts, while 107 or a repeat of 104 only records the date.
    /// So callers must pass values in which consecutive days differ by 1.
    /// </summary>
    public void setLastSignDate(int date)
    {
        if (curArc.others[(int)OTHERSENUM.LASTSIGNDATE] == (date - 1) || curArc.others[(int)OTHERSENUM.LASTSIGNDATE]==0) { 
            addNumOfSignDays();
        }
        curArc.others[(int)OTHERSENUM.LASTSIGNDATE] = date;
        saveArchive();
    }   

    /// <summary>
    /// 获取上次获得豆子时间
    /// </summary>
    /// <returns></returns>
    public int getLastGetPowerTime()
    {
        return curArc.others[(int)OTHERSENUM.LASTGETPOWERTIME];
    }

    /// <summary>
    /// 设置获得豆子时间
    /// </summary>
    /// <param name="time"></param>
    public void setLastGetPowerTime(int time)
    {
        curArc.others[(int)OTHERSENUM.LASTGETPOWERTIME] = time;
        saveArchive();
    }

    /// <summary>
    /// In a dungeon this returns the level table's name alone; otherwise the level number comes
    /// first, e.g. "3:" followed by the name of level 3.
    /// </summary>
    public string getCurrentLevelName(bool isFB=false)
    {
        if (XYParameterControler.isFB)
        {
            return DataSource.mapFbLevel[getCurrentFBLevel()].name;
        }
        return string.Empty + getCurrentLevel() + ":" + DataSource.levelMap[getCurrentLevel()].name;
    }

    /// <summary>
    /// Pads the current level to three digits: level 7 gives mapdata007.json, and dungeon level 201
    /// gives mapdata201.json.
    /// </summary>
    public string getCurrentMap(bool isFB = false)
    {
        return "mapdata" + string.Format("{0:000}", getCurrentLevel(isFB)) + ".json";
    }


    /// <summary>
    /// Like getCurrentGress, this reads from the dungeon level table or the normal level table
    /// depending on XYParameterControler.isFB.
    /// </summary>
    public string getCurrentSceneMap(bool isFB = false)
    {
        if (XYParameterControler.isFB)
        {
            return DataSource.mapFbLevel[getCurrentFBLevel()].mapdata+".txt";
        }
        return DataSource.levelMap[getCurrentLevel()].mapdata+".txt";
    }

    /// <summary>
    /// Builds a sprite name from "grass", the level's sprites value and "_1".
    /// </summary>
    public string getCurrentGress()
    {
        if (XYParameterControler.isFB)
        {
            return "grass" + DataSource.mapFbLevel[getCurrentFBLevel()].sprites + "_1";
        }
        return "grass" + DataSource.levelMap[getCurrentLevel()].sprites + "_1";
    }
}
