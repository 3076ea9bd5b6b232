/*
 * Holds game-wide settings: build switches, object tags, grid sizes, animation, node and sound
 * names, and on-screen message text. It also keeps mutable static state such as the current step,
 * diamond count, node lists and mission map. That state is shared by all code and is not reset by
 * anything here.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


/// <summary>
/// Being a static class it cannot be instantiated; members are read as GameConst.Name.
/// </summary>
public static class GameConst
{

    /// <summary>
    /// 无移动端标识。可切换线上线下。线上为false,线下为true。true开启输出调试信息。false关闭。
    /// </summary>
    public const bool noMOBILES = false;
    /// <summary>
    /// 是否所有接口走网络。
    /// </summary>
    public const bool isAllNet = false;
    /// <summary>
    /// 是否显示角色面板中正在开发中
    /// </summary>
    public const bool showAbout = false;
    /// <summary>
    /// 在国庆节的活动当天出现大节巨惠转盘
    /// </summary>
    public const bool isNationalDay = false;
    /// <summary>
    /// 是否是360渠道，是将4399的排行榜屏蔽。将SDK767放出来
    /// </summary>
    public const bool is360 = false;

    /// <summary>
    /// 是图片按钮的标识
    /// </summary>
    public const string ButtonTAG = "Button";
    /// <summary>
    /// 技能元素的标识
    /// </summary>
    public const string SkillSpriteName = "SkillSprite";
    /// <summary>
    /// 被消除球的标识
    /// </summary>
    public const string CircleSpriteTag = "CircleSprite";
    /// <summary>
    /// 2DUI的标识
    /// </summary>
    public const string UITAG = "2DUI";
    /// <summary>
    /// 英雄技能个数
    /// </summary>
    public const int HERO_SKILL_NUM = 4;
    /// <summary>
    /// 英雄的标识
    /// </summary>
    public const string HeroTAG = "HeroTray";
    /// <summary>
    /// 英雄技能的标识
    /// </summary>
    public const string HeroSkillTAG = "HeroSkillTray";
    /// <summary>
    /// 最小颜色，对应萌猫
    /// </summary>
    public const int ElementColorMinCount = 1;
    /// <summary>
    /// 最大颜色，对应米勒
    /// </summary>
    public const int ElementColorMaxCount = 6;
    /// <summary>
    /// 地图行
    /// </summary>
    public const int MapRow = 7;
    /// <summary>
    /// 地图列
    /// </summary>
    public const int MapCol = 7;
    /// <summary>
    /// 墙的行
    /// </summary>
    public const int WallRow = 7;
    /// <summary>
    /// 墙的列
    /// </summary>
    public const int WallCol = 6;
    /// <summary>
    /// Boss英雄ID，为兼容Boss英雄饰品动态化
    /// </summary>
    public const long IDFORBOSS = 20015;


    /// <summary>
    /// Size of one grid cell on each axis; equal values make square cells.
    /// </summary>
    public const float blockDimensionX = 90.0f;
    public const float blockDimensionY = 90.0f;
    /// <summary>
    /// Vector3 is a struct, so readonly keeps this origin from being reassigned, and readers get a
    /// copy.
    /// </summary>
    public static readonly Vector3 baseCoor = new Vector3(0f, 0, 0);

    /// <summary>
    /// 元素类型
    /// </summary>
    public const string Element = "element";
    /// <summary>
    /// 怪物类型
    /// </summary>
    public const string Monster = "monster";
    /// <summary>
    /// 横向墙
    /// </summary>
    public const string WallH = "wallh";
    /// <summary>
    /// 纵向墙
    /// </summary>
    public const string WallV = "wallv";

    /// <summary>
    /// 最高级别
    /// </summary>
    public const float MAXLevel = 20;
    /// <summary>
    /// 是否默认出现移动提示
    /// </summary>
    public static readonly bool isDoUIOperand = false;

    /// <summary>
    /// Mutable shared state, unlike the constants around it; it starts at 0.
    /// </summary>
    public static int currentStepId = 0;

    /// <summary>
    /// Shared running diamond count, starting at 0.
    /// </summary>
    public static int currentDiamondAmount = 0;

    //动画播放组
    public static string[] animString = { "Tips", "Down" };
    /// <summary>
    /// These two names repeat the entries of animString, so a rename must change both places.
    /// </summary>
    public const string ANIMATE_Tips = "Tips";
    public const string ANIMATE_DOWN = "Down";
    /// <summary>
    /// Names of the two shake animations and the click-highlight animation.
    /// </summary>
    public const string ANIMATE_SHAKE1 = "Shake1";
    public const string ANIMATE_SHAKE2 = "Shake2";
    public const string ANIMATE_CLICKLIGHT = "clicklight";
    /// <summary>
    /// Names of scene nodes and effect objects, matched as plain strings.
    /// </summary>
    public const string PlayField = "PlayField";
    public const string LayerNode = "LayerNode";
    public const string TXBaohulu = "TXbaohulu";
    public const string TXLinglongta = "TXlinglongta";
    public const string pantao = "pantao";
    /// <summary>
    /// Static readonly rather than const, so it can differ only if this initializer changes.
    /// </summary>
    public static readonly bool isHintShake = false;

    /// <summary>
    /// Alpha used for tips, 0.3 on the usual 0 to 1 scale.
    /// </summary>
    public const float TipsAlpha = 0.3f;
    #region

    /// <summary>
    /// Unlike the other sound names in this region, this one ends with an underscore.
    /// </summary>
    public const string SoundClickDown = "element_";
    public const string SoundElementMiss = "elementmiss";
    public const string SoundClickUp = "releaselement";
    public const string SoundGood = "good";
    public const string SoundGreat = "great";
    public const string SoundExcellent = "excellent";
    public const string SoundAmazing = "amazing";
    public const string SoundUnbelievable = "unbelievable";
    public const string SoundThrowSkill = "throwball";
    public const string SoundThreeConnect = "threeconnect";
    public const string SoundBGMBosscomon = "bosscomon";
    public const string SoundButton = "button";
    public const string SoundPage = "page";
    public const string SoundMenuClose = "menuclose";
    public const string SoundMenuOpen = "menuopen";
    public const string SoundGetSkill = "getskill";
    public const string SoundMoneyGod = "moneygod";
    public const string SoundGoldBox = "goldbox";
    public const string SoundGoalComplete = "goalcomplete";
    public const string SoundHeroUp = "heroup";
    #endregion

    #region

    /// <summary>
    /// On-screen pop-up messages; editing them changes the text players see.
    /// </summary>
    public const string PopTiliInsufficient = "体力不足，请补充";
    public const string PopBuySuccess = "恭喜您，购买成功！";
    public const string PopAddPowerSuccess = "体力已经补充满！";
    public const string PopSignedOver = "今日您已签过到！";
    public const string PopSignedSuccess = "领取成功！";
    public const string PopNetError = "请连接网络后再签到！";
    public const string PopDateError = "抱歉当前不符合签到条件！";
    public const string PopNoneHammer = "锤子数量不足，请购买！";
    public const string PopNoneBoss = "不存在怪物，无法使用！";
    public const string PopUsedBoss = "怪物已被束缚，无须再使用！";
    public const string PopKeySort = "当前钥匙不足！";
    public const string PopAddMoveShot = "可购买的次数为0！";
    public const string PopIngotSort = "元宝不足！";
    public const string PopMissioinOver = "今日任务已完成！";
    #endregion
    /// <summary>
    /// 英雄ID，按SORT顺序排列
    /// </summary>
    public static readonly int[] hero = new int[] { 1, 4, 7, 10, 13 };
    /// <summary>
    /// 技能ID，唯一
    /// </summary>
    public static readonly int[] skill = new int[] { 01, 02, 03, 04, 05 };
    /// <summary>
    /// 地图文件
    /// </summary>
    public static readonly string MapFile = "mapdata.json";
    /// <summary>
    /// 当前关卡
    /// </summary>
    public static readonly string Level = "1";
    /// <summary>
    /// 索引位置
    /// </summary>
    public static System.Collections.ArrayList nodeArr = new System.Collections.ArrayList();
    /// <summary>
    /// 爆裂节点
    /// </summary>
    public static System.Collections.ArrayList bombArr = new System.Collections.ArrayList();
    /// <summary>
    /// 紫钻石
    /// </summary>
    public static System.Collections.ArrayList diamondArr = new System.Collections.ArrayList();
    /// <summary>
    /// 经验条位置
    /// </summary>
    public static List<int> expDictpos = new List<int>();
    /// <summary>
    /// 经验条经验值
    /// </summary>
    public static List<float> expArr = new List<float>();
    //monsterItem的位置
    public static Vector3 monsterPosition = new Vector3(409f, 840f, 0f);
    //SkillCoverLocalPosition+SkillLocalScale(140,140,1)+SkillSpriteLocalScale(2,2,1)
    public static Vector3 skillCoverLocalPosition = new Vector3(-4f, 35f, 0f);
    //skill item local example
    public static Vector3 skillCoverLocalPositionExample = new Vector3(-6f, -6f, 0f);

    /// <summary>
    /// Position, rotation and scale for a monster: 180 degrees about Y turns it to face the other
    /// way, and it is scaled by 1.2 in x and y but not in z.
    /// </summary>
    public static Vector3 monsterPos = new Vector3(3f, 0f, 0f);
    public static Vector3 monsterRotate = new Vector3(0f, 180f, 0f);
    public static Vector3 monsterScale = new Vector3(1.2f, 1.2f, 1f);

    /// <summary>
    /// intervalMinuteHalf is kept as a separate literal equal to half of this, so the two must be
    /// changed together.
    /// </summary>
    public const int intervalMinute = 6;
    public const int intervalMinuteHalf = 3;
    /// <summary>
    /// Purchase confirmation text listing four ingot amounts and four fees that pair up by
    /// position, so an edit to one list must keep the other in the same order.
    /// </summary>
    public const string TipsIngotStore = "尊敬的用户，点击购买40、99、285、580元宝，即同意花费4元、9元、19元、29元信息费/条，确认购买？";
    /// <summary>
    /// Starts empty; as a static dictionary it is shared by all code for the life of the process.
    /// </summary>
    public static Dictionary<int,int> missionidWithType = new Dictionary<int,int>();
}
