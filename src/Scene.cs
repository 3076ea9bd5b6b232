/*
 * Runs one battle level on a 7x7 board: it loads the level map, builds nodes, walls, floor tiles
 * and touch buttons, and turns each dragged chain of same-coloured cells into damage against a
 * queue of bosses. Control moves through the STAGE state machine: Update reads input in PLAY_STAGE
 * and DAOJU_STAGE and checks for a boss attack, while FixedUpdate runs the falling, boss, skill
 * and refill phases. The board grids, buttons and the chain record (clickRecord with
 * ClickRecordTop) are static and shared with the node, skill and AI classes. Awake must set the
 * singleton before Start, and inside Start the level data, prefabs and hero slots must be ready
 * before the map is built. Items, the scripted tutorial and the win and fail flow hook into the
 * same states through changeState.
 */
using UnityEngine;
using System.Collections;
using System;
using LitJson;
using System.Collections.Generic;
using Newtonsoft.Json;
using System.Linq;
using HeroColor = HeroSlideShow.Color;
using PropsType = LocalData.OTHERSENUM;

/// <summary>
/// Each value is one phase of the turn loop that FixedUpdate and Update switch on; changeState
/// moves between them and keeps the previous one in lastStage. The transitions made in this class
/// go from PLAY_STAGE to ATTACK_STAGE or BOSS_STAGE, then SKILLSHOW_STAGE, BOSS_STAGE,
/// PREPAER_STAGE, RPSKILL_STAGE, BOSS_HANDLE_STAGE, MONSTER_AI_STAGE, PREPAER_STAGE1 and
/// TUTORIAL_STAGE, which opens PLAY_STAGE again.
/// </summary>
public enum STAGE
{
    /// <summary>
    /// Set at the end of Start; FixedUpdate repeats firstFalling until every placed node has
    /// landed, then moves to LOADBOSS_STAGE.
    /// </summary>
    INIT_STAGE,
    /// <summary>
    /// loadBoss runs on each fixed step until the upper scene has finished moving; then the blood
    /// bar is set up and the level goes on to TALK_STATE or TUTORIAL_STAGE.
    /// </summary>
    LOADBOSS_STAGE,
    /// <summary>
    /// The only state in which Update reads chain input and checks the win flag, the move limit and
    /// the idle hints.
    /// </summary>
    PLAY_STAGE,
    /// <summary>
    /// Plays the current hero's skill fill; when that hero slot is empty it goes straight to
    /// BOSS_STAGE.
    /// </summary>
    SKILLSHOW_STAGE,
    /// <summary>
    /// Has no handler in either loop, so nothing moves on until a callback such as
    /// animationExplosionEndCallback calls changeState.
    /// </summary>
    ATTACK_STAGE,
    /// <summary>
    /// FixedUpdate calls operateBoss here, which counts a boss step, handles boss death and moves
    /// on to PREPAER_STAGE.
    /// </summary>
    BOSS_STAGE,
    /// <summary>
    /// No handler; dungeon levels enter it before the tutorial step, and it is left only when
    /// something calls changeState.
    /// </summary>
    TALK_STATE,
    /// <summary>
    /// Plays the current hero's skill replacement, or goes to BOSS_HANDLE_STAGE when that hero slot
    /// is empty.
    /// </summary>
    RPSKILL_STAGE,
    /// <summary>
    /// Handled in Update, where bossHandler decides whether the boss throws a monster this turn.
    /// </summary>
    BOSS_HANDLE_STAGE,
    /// <summary>
    /// Runs the around-eat, multi-eat and no-dead monster AI when any of it is due; otherwise it
    /// goes to PREPAER_STAGE1.
    /// </summary>
    MONSTER_AI_STAGE,
    /// <summary>
    /// Refill that follows BOSS_STAGE; once the board has settled the flow goes on to
    /// RPSKILL_STAGE.
    /// </summary>
    PREPAER_STAGE,
    /// <summary>
    /// Refill that follows the monster AI; once settled it clears the idle timer and returns to
    /// TUTORIAL_STAGE.
    /// </summary>
    PREPAER_STAGE1,
    /// <summary>
    /// Item targeting mode: Update sends taps to onDaojuTouchAction instead of the chain input.
    /// </summary>
    DAOJU_STAGE,
    /// <summary>
    /// Passed at the start of every turn: it runs initGuide and then either pauses for the drop box
    /// animation or opens PLAY_STAGE.
    /// </summary>
    TUTORIAL_STAGE,
    /// <summary>
    /// Initial value and pause state; neither loop acts on it, and once isAllOver is set
    /// changeState refuses to leave it.
    /// </summary>
    PAUSA_STATG

}

/// <summary>
/// 游戏场景中的逻辑和数据的管理类
/// </summary>
public class Scene : MonoBehaviour
{

    /// <summary>
    /// 是否为debug模式
    /// </summary>
    public bool isDebugMode = false;
    /// <summary>
    /// debug模式下的地图
    /// </summary>
    public string debugMap = string.Empty;
    /// <summary>
    /// 技能释放完毕
    /// </summary>
    public bool isAttackOver = false;
    /// <summary>
    /// 是否已经完成游戏
    /// </summary>
    private bool isSuccess;
    /// <summary>
    /// 上部场景
    /// </summary>
    private Transform upScene;
    /// <summary>
    /// 2D摄像机
    /// </summary>
    private Camera m2DCamera;
    /// <summary>
    /// 3D摄像机
    /// </summary>
    private Camera m3DCamera;
    /// <summary>
    /// 按钮层的父物体
    /// </summary>
    private Transform layerButton;
    /// <summary>
    /// 节点层的父物体
    /// </summary>
    private Transform layerNode;
    /// <summary>
    /// 底端层的父物体
    /// </summary>
    private Transform layerBottom;
    /// <summary>
    /// 道具层的父物体
    /// </summary>
    private Transform layerDaoju;
    /// <summary>
    /// 盾牌预设体
    /// </summary>
    private Transform ShieldNode;
    /// <summary>
    /// debug模式下连线的初始x值
    /// </summary>
    private int debugX = 0;
    /// <summary>
    /// debug模式下连线的初始y值
    /// </summary>
    private int debugY = 0;
    /// <summary>
    /// 按钮预设体
    /// </summary>
    public static GameObject buttonPrefab;
    /// <summary>
    /// 节点预设体
    /// </summary>
    public static GameObject nodePrefab;
    /// <summary>
    /// 光圈预设体
    /// </summary>
    public static GameObject AperturePrefab;

    //--------------各个场景的状态控制--------------------
    /// <summary>
    /// 场景状态
    /// </summary>
    public STAGE stage = STAGE.PAUSA_STATG;
    /// <summary>
    /// 最后一个场景状态
    /// </summary>
    private STAGE lastStage;
    /// <summary>
    /// 延时计数器
    /// </summary>
    public float timedelayValue = 0;

    //---------------处理统计数据-----------------
    /// <summary>
    /// 消除当前的总伤害
    /// </summary>
    private int currentSumHurt = 0;
    /// <summary>
    /// 用户完成消除后剩余的血量
    /// </summary>
    private int currentRemainBlood = 0;
    /// <summary>
    /// 当前关卡奖励的仙丹
    /// </summary>
    public int currentRewardXiandan = 0;
    /// <summary>
    /// 当前关卡奖励的元宝
    /// </summary>
    public int currentRewardYuanbao = 0;
    /// <summary>
    /// 当前关卡奖励的钥匙
    /// </summary>
    public int currentRewardKey = 0;
    /// <summary>
    /// 当前关卡奖励的锤子
    /// </summary>
    public int currentRewardChuizi = 0;
    /// <summary>
    /// 当前关卡奖励的蟠桃
    /// </summary>
    public int currentRewardPantao = 0;

    /// <summary>
    /// 当前关卡使用的道具1
    /// </summary>
    public int usedDaojuA = 0;
    /// <summary>
    /// 当前关卡使用的道具2
    /// </summary>
    public int usedDaojuB = 0;
    /// <summary>
    /// 当前关卡使用的道具3
    /// </summary>
    public int usedDaojuC = 0;
    /// <summary>
    /// 当前关卡使用的道具4
    /// </summary>
    public int usedDaojuD = 0;
    /// <summary>
    /// 当前关卡使用的道具5
    /// </summary>
    public int usedDaojuE = 0;
    /// <summary>
    /// 当前关卡超出步数的次数
    /// </summary>
    public int overStepTimes = 0;
    /// <summary>
    /// 当前关卡环绕类型的怪物地图
    /// </summary>
    public static Node[,] nodeDatas = new Node[8, 7];
    /// <summary>
    /// 按钮数据
    /// </summary>
    public static GameObject[,] buttons = new GameObject[7, 7];
    /// <summary>
    /// 连线检测数据结构
    /// </summary>
    public static ButtonCoor[] clickRecord = new ButtonCoor[49];
    /// <summary>
    /// 消除栈顶部,用于检测连接按钮的栈数据
    /// </summary>
    private static int clickRecordTop = 0;
    /// <summary>
    /// Length of the current chain. Every write goes through the setter, which picks a line texture
    /// tier and reapplies it to each recorded button; writing the private field directly, as the
    /// guide branch of onClickUp does, skips that.
    /// </summary>
    public static int ClickRecordTop { 
        get { return clickRecordTop;}
        set { 
            clickRecordTop = value ;
            // Tier limits: under 6 cells, 6 to 9, 10 to 15, then 16 and up, the same limits
            // getCurrentHurt uses for its multipliers. Example: pushing the sixth cell sets 6 and
            // turns all six recorded lines to the stage2 texture. Popping back to 5 turns them to
            // stage1 again.
            if (clickRecordTop < 6) {
                setLinerenderTexture("selection_line_stage1");
            }
            else if (clickRecordTop >=6 &&clickRecordTop < 10 ) {
                setLinerenderTexture("selection_line_stage2");
            }
            else if (clickRecordTop >= 10 && clickRecordTop < 16) {
                setLinerenderTexture("selection_line_stage3");
            }
            else {
                setLinerenderTexture("selection_line_stage4");
            }
        }
    }
    /// <summary>
    /// 每关的砖块数据
    /// </summary>
    public Wall[,] wallVDatas = new Wall[7, 8];
    /// <summary>
    /// Horizontal walls, 8 rows by 7 columns. For cell (x, y), wallHDatas[x, y] is the wall below
    /// it and wallHDatas[x + 1, y] the wall above it, as explosion, checkCanMove and isBlocked read
    /// them. wallVDatas is 7 by 8: wallVDatas[x, y] is left of the cell and wallVDatas[x, y + 1]
    /// right of it.
    /// </summary>
    public Wall[,] wallHDatas = new Wall[8, 7];
    /// <summary>
    /// 每关的底板数据
    /// </summary>
    public BottomNode[,] bottomNodes = new BottomNode[7, 7];
    /// <summary>
    /// 当前关的地图数据
    /// </summary>
    private string currentMap = "mapdata.json";
    /// <summary>
    /// 当前使用的道具id
    /// </summary>
    private DaojuID currentDaojuId = DaojuID.None;
    /// <summary>
    /// 当前道具对应的节点
    /// </summary>
    public List<Node> daojuNode = new List<Node>();
    //------------英雄技能数据-----------------
    public List<DataHero> heroList = new List<DataHero>();
    /// <summary>
    /// Indexed by hero slot, which initHeroAndSkill fills from herostyle - 1 and which
    /// responseToUserAction reaches through Tools.getHeroColor(colorType) - 1. A slot with no hero
    /// still holds a Hero and a HeroSkill, so code that indexes by colour finds an object.
    /// </summary>
    public Hero[] heroArray = new Hero[5];
    public HeroSkill[] skillArray = new HeroSkill[5];
    /// <summary>
    /// One tray per hero that is present, built in initSkillTray; responseToUserAction scans the
    /// list by colour when a chain starts.
    /// </summary>
    public List<SkillTray> skillTrays = new List<SkillTray>();
    /// <summary>
    /// Fixed slot order set in initHeroAndSkill: 0 purple, 1 red, 2 green, 3 blue, 4 yellow.
    /// </summary>
    public GameObject[] heroObjArr = new GameObject[5];
    public GameObject[] skillObjArr = new GameObject[5];

    //----------------逻辑部分数据---------------
    /// <summary>
    /// 上一次点击的坐标
    /// </summary>
    private float last_posx = -1, last_posy = -1;
    /// <summary>
    /// 当前点击按钮的坐标(x_y)
    /// </summary>
    private int now_x = -1, now_y = -1;
    /// <summary>
    /// 当前鼠标的坐标
    /// </summary>
    private float now_posx = -1, now_posy = -1;
    /// <summary>
    /// 每关的boss队列
    /// </summary>
    private List<Boss> bossList = new List<Boss>();
    /// <summary>
    /// 多方向吞食的怪物列表 Multi-direction
    /// </summary>
    public List<Node> multiEatMonsterList = new List<Node>();
    /// <summary>
    /// 环绕型吞食的怪物列表 Around
    /// </summary>
    public List<Node> arroundEatMonsterList = new List<Node>();
    /// <summary>
    /// 其他不死型怪物列表 没有AI形状 只有被炸才会消失的怪物
    /// </summary>
    public List<Node> noDeadMonsterList = new List<Node>();
    /// <summary>
    /// 用于检测钻孔时连续算法时的辅助值
    /// </summary>
    private long currentId = -1;
    /// <summary>
    /// 正方向连接按钮中的节点队列，用于消除时使用
    /// </summary>
    public Queue selectedQueue = new Queue();
    /// <summary>
    /// 用于处理被选中的怪物队列
    /// </summary>
    public List<Node> selectedMonster = new List<Node>();
    /// <summary>
    /// 当前处于拖曳状态的英雄技能坐标
    /// </summary>
    public int currentHeroSkillIndex = -1;
    /// <summary>
    /// 消除结束后执行爆炸的累计器
    /// </summary>
    private int nodeDieRecord = 0;
    /// <summary>
    /// 消除结束后执行动画演示的数据依据
    /// </summary>
    private List<int> nodeColorRecord = new List<int>();
    /// <summary>
    /// 统计使用英雄的数据，应用绿色英雄钻孔功能
    /// </summary>
    private List<int> skillColorRecord = new List<int>();
    /// <summary>
    /// 选中的中心元素队列
    /// </summary>
    public int selectedQueueCount = 0;//四向技能使用
    /// <summary>
    /// 组合技能后，处于操作区的旋转按钮位置
    /// </summary>
    public  int startBombPosition = -1; //位于组合技

    /// <summary>
    /// 环绕型怪物攻击间隔steps
    /// </summary>
    private int arroundEatStepInterval = 2;
    /// <summary>
    /// Counts valid chains since the last around-eat attack. onClickUp adds one per chain while the
    /// interval is nonzero, and MONSTER_AI_STAGE runs the attack when it is a multiple of
    /// arroundEatStepInterval. Example: with interval 2, the attack comes after the 2nd and 4th
    /// chains.
    /// </summary>
    private int arroundEatStepRecord = 0;

    /// <summary>
    /// 多方向怪物攻击间隔steps
    /// </summary>
    private int multiEatStepInterval = 2;
    /// <summary>
    /// Same counter for multi-eat monsters. MONSTER_AI_STAGE sets it back to 0 whenever the
    /// multi-eat attack fires.
    /// </summary>
    private int multiEatStepRecord = 0;


    /// <summary>
    /// boss锁定剩余steps(当不需要锁时为-1)
    /// </summary>
    private int bossLockTime = -1;

    /// <summary>
    /// 场景单例接口
    /// </summary>
    public static Scene sceneInstance;

    /// <summary>
    /// 空的英雄子弹数据，代表无该英雄
    /// </summary>
    public DataHero eDh = new DataHero();
    /// <summary>
    /// 表示当前面板，英雄是否存在使用
    /// </summary>
    private bool isDoUIOperate;
    /// <summary>
    /// 某个英雄是否存在，如果消除了某个英雄，则高亮，技能图标往上层级
    /// </summary>
    public bool isElementHeroExist;

    /// <summary>
    /// 检查用户是否正在打开箱子，便于禁掉Update获取不当操作
    /// </summary>
    public bool isOpeningBox = false;

    /// <summary>
    /// 是否为新手引导
    /// </summary>
    private bool isGuider = false;
    /// <summary>
    /// 新手引导的阶段
    /// </summary>
    private int guideStage =0;
    /// <summary>
    /// 是否为副本
    /// </summary>
    private bool isFB = false;
    /// <summary>
    /// 是否完成所有关
    /// </summary>
    private bool isAllOver = false;
    /// <summary>
    /// 新手指引的当前关卡
    /// </summary>
    private int currentLevel;

    /// <summary>
    /// 新手指引的预设体
    /// </summary>
    private GameObject guidePrefab;
    /// <summary>
    /// 新手指引的实体
    /// </summary>
    private GameObject guiderObj;

    /// <summary>
    /// 新手引导的路径
    /// </summary>
    private List<Vector3> guidePath = new List<Vector3>();
    /// <summary>
    /// Tells showGuide whether guidePath[0] is a local position on the board layer (true) or a
    /// world position taken from an item button (false). The item steps of initGuide set it to
    /// false and the board steps set it back to true.
    /// </summary>
    private bool isLocalPath = true;
    /// <summary>
    /// 新手引导的坐标
    /// </summary>
    private List<ButtonCoor> guideCoor = new List<ButtonCoor>();


    /// <summary>
    /// 当前的Boss的id列表
    /// </summary>
    private int currentBossIndex = 0;
    /// <summary>
    /// 当前正在打的Boss
    /// </summary>
    public Boss currentBoss;
    /// <summary>
    /// 当前Boss
    /// </summary>
    public Transform currentBossTrans;


    /// <summary>
    /// 当前正在打的Boss的过渡标识符
    /// </summary>
    private bool bossChangeFlag = false;

    /// <summary>
    /// 当前地图中的消除钻的关键节点
    /// </summary>
    public List<KeyNode> keyNodeList = new List<KeyNode>();

    /// <summary>
    /// 获取实例接口
    /// </summary>
    /// <returns>返回Scene对象</returns>
    public static Scene getInstance()
    {
        // Returns whatever Awake last stored, so it is null until a Scene has awakened.
        return sceneInstance;
    }

    /// <summary>
    /// 场景数据初始化
    /// </summary>
    void Start()
    {
        // Any exception during setup is shown through Tools.showErrorForm instead of stopping the
        // scene. The stage then stays PAUSA_STATG, because INIT_STAGE is only set as the last
        // step.
        try
        {
            // Static fields such as clickRecordTop keep their values across scene loads, so the
            // counters are cleared on every start and not only on the first one.
            isGuider = false;
            isOpeningBox = false;
            // Goes through the property, which also runs setLinerenderTexture; with a length of 0
            // its loop touches no button.
            ClickRecordTop = 0;
            currentSumHurt = 0;
            currentRemainBlood = 0;
            currentRewardXiandan = 0;
            currentRewardYuanbao = 0;
            currentRewardChuizi = 0;
            currentRewardPantao = 0;
            currentRewardKey = 0;
            last_posx = -1;
            last_posy = -1;
            now_x = -1;
            now_y = -1;
            now_posx = -1;
            now_posy = -1;
            timedelayValue = 0;
            // 初始化结点
            layerNode = transform.FindChild("PlayField").FindChild("LayerNode");
            //初始化地板
            layerBottom = transform.FindChild("PlayField").FindChild("LayerBottom");
            //初始化按钮
            layerButton = transform.FindChild("PlayField").FindChild("LayerButton");
            //初始化道具层
            layerDaoju = transform.FindChild("PlayField").FindChild("LayerDaoju");

            // upScene has to be found before initLevelData, which imports the scene map into its
            // SaveCurrentUpScene component.
            upScene = GameObject.Find("UpScene").transform;
            ShieldNode = layerNode.FindChild("ShieldPrefab");
            m2DCamera = transform.FindChild("Camera").GetComponent<Camera>();
            m3DCamera = GameObject.Find("CameraForUpLayer").transform.GetComponent<Camera>();

            isFB = XYParameterControler.isFB;
            // Fills currentLevel, heroList and bossList; Panel.init, initSkillTray and
            // initHeroAndSkill below all read what it sets.
            initLevelData();

            //设置界面Panel上的当前关卡如和最大剩余步伐 传至panel是为下部之前调用
            Panel.getInstance().init(currentLevel);
            // Prefabs are loaded before initWithMapData, because createButton at its end
            // instantiates buttonPrefab.
            initPrefabResources();
            initSkillTray();
            initHeroAndSkill();
            initWithMapData();

            // FixedUpdate starts the first falling only once the stage changes here, so no partly
            // built board is ever animated.
            stage = STAGE.INIT_STAGE;
        }
        catch (Exception e)
        {
            Tools.showErrorForm(layerNode.root, e.Message + "\n" + e.StackTrace);
        }
    }


    /// <summary>
    /// Set when a press lands on a hero tray. The next mouse release clears it and skips onClickUp,
    /// so the chain is not ended by that release.
    /// </summary>
    public void setDoUIOperate(bool result)
    {
        isDoUIOperate = result;
    }
    public bool getDoUIOperate()
    {
        return isDoUIOperate;
    }
    /// <summary>
    /// Set at the start of each chain from Tools.getElementHeroExist; responseToUserAction reads it
    /// to decide whether a hero's skill bar moves.
    /// </summary>
    public void setElementHeroExist(bool result)
    {
        isElementHeroExist = result;
    }
    public bool getElementHeroExist()
    {
        return isElementHeroExist;
    }

    /// <summary>
    /// 返回到上一个场景状态
    /// </summary>
    public void backLastStage()
    {
        // Only one level of history is kept, so a second call without a changeState in between
        // restores the same state again.
        stage = lastStage;
    }
    /// <summary>
    /// 转换场景状态
    /// </summary>
    /// <param name="_stage">当前场景的状态</param>
    /// <param name="i">默认值为1，新手指引或非正常转换禁止，记录上一个场景状态</param>
    public void changeState(STAGE _stage, int i = 1)
    {

        // Once gameOver has set isAllOver and the stage is PAUSA_STATG, every later transition is
        // ignored, so late animation callbacks cannot start play again.
        if(isAllOver && stage== STAGE.PAUSA_STATG)
        {
            return;
        }

        // lastStage is what backLastStage, onContinue and onAddFiveStep return to. Example:
        // onOverStep switches PLAY_STAGE to PAUSA_STATG, which leaves PLAY_STAGE in lastStage for
        // onAddFiveStep.
        lastStage = stage;
        stage = _stage;

    }
    /// <summary>
    /// 根据mapData数据转换
    /// </summary>
    private void initWithMapData()
    {
        // The chain record and every grid cell are given fresh objects first, so each slot is
        // non-null before map entries replace some of them; the rest of the class indexes these
        // grids without null checks.
        for (int i = 0; i < clickRecord.Length; i++)
        {
            clickRecord[i] = new ButtonCoor(-1, -1);
        }

        for (int i = 0; i < wallVDatas.GetLength(0); i++)
        {
            for (int j = 0; j < wallVDatas.GetLength(1); j++)
            {
                wallVDatas[i, j] = new Wall();
            }
        }
        for (int i = 0; i < wallHDatas.GetLength(0); i++)
        {
            for (int j = 0; j < wallHDatas.GetLength(1); j++)
            {
                wallHDatas[i, j] = new Wall();
            }
        }
        // Includes row 7, the spawn row above the visible board that fillThePanel uses.
        for (int i = 0; i < nodeDatas.GetLength(0); i++)
        {
            for (int j = 0; j < nodeDatas.GetLength(1); j++)
            {
                nodeDatas[i, j] = new Node();
            }
        }
        for (int i = 0; i < bottomNodes.GetLength(0); i++)
        {
            for (int j = 0; j < bottomNodes.GetLength(1); j++)
            {
                bottomNodes[i, j] = new BottomNode();
            }
        }
        if (isDebugMode)
        {
        }
        else
        {
            // The map file is read from the zip archive as text with one JSON object per
            // CRLF-separated line; empty lines are dropped by the split.
            string content = DataSource.getJsonFromZipFile(currentMap);
            string[] infoArr = content.Split(new string[] { "\r\n" }, System.StringSplitOptions.RemoveEmptyEntries);

            foreach (string info in infoArr)
            {
                MapData data = new MapData();
                // Each line is parsed by LitJson into the private MapData shape; x and y are the
                // board row and column.
                data = JsonMapper.ToObject<MapData>(info);
                if (data != null)
                {
                    int x = data.x;
                    int y = data.y;
                    int id = data.id; 
                    string type = data.type;

                    // An entry with id 20024 is forced onto floor 0, so it is built as a
                    // BottomNode in the bottom layer instead of a board object.
                    if (data.id == 20024)
                    {
                        data.floor = 0;
                    }

                    // Floor 1 holds the main layer: walls, elements and monsters. Type names are
                    // compared without case.
                    if (data.floor == 1)
                    {

                        if (type.ToLower() == "wallh".ToLower())
                        {
                            // An id missing from the wall table logs an error and returns at once,
                            // which also skips the remaining map lines, createButton and
                            // createExtraGrass.
                            if (!DataSource.wallMap.ContainsKey(id))
                            { 
                                UnityEngine.Debug.LogError("wallMap not contain key:"+id);
                                return;
                            }
                            // A horizontal wall given at (x, y) is stored in row x + 1, the wall
                            // above cell (x, y). A vertical wall goes to column y + 1, the wall on
                            // the cell's right.
                            wallHDatas[x + 1, y].initWithData(layerNode, id, x + 1, y, "wallh");
                        }
                        else if (type.ToLower() == "wallv".ToLower())
                        {
                            if (!DataSource.wallMap.ContainsKey(id))
                            {
                                UnityEngine.Debug.LogError("wallMap not contain key:" + id);
                                return;
                            }
                            wallVDatas[x, y + 1].initWithData(layerNode, id, x, y + 1, "wallv");
                        }
                        else if (type.ToLower() == "element".ToLower())
                        {
                            if (!DataSource.elementMap.ContainsKey(id))
                            {
                                UnityEngine.Debug.LogError("element not contain key:" + id);
                                return;
                            }
                            // An element with icon "random" is swapped for a random id from
                            // Tools.produceRandomElementId(true); ids above 20000 get a Monster
                            // object instead of an Element.
                            nodeDatas[x, y] = new Element();
                            int _id = id;
                            if (DataSource.elementMap[id].icon.ToLower() == "random")
                            {
                                _id = Tools.produceRandomElementId(true);
                                if (_id > 20000)
                                {
                                    nodeDatas[x, y] = new Monster();
                                }
                            }
                            nodeDatas[x, y].initWithData(layerNode, _id, x, y, true);
                            // Placed nodes start hidden and marked as moving, so the first falling
                            // animates them in and isFirstFallingOver waits until each one has
                            // landed.
                            if (!nodeDatas[x, y].isEmpty)
                            {
                                nodeDatas[x, y].node.SetActive(false);
                                nodeDatas[x, y].isMoving = true;
                            }

                        }
                        else if (type.ToLower() == "monster".ToLower())
                        {
                            if (!DataSource.monsterMap.ContainsKey(id))
                            {
                                UnityEngine.Debug.LogError("monsterMap not contain key:" + id);
                                return;
                            }
                            nodeDatas[x, y] = new Monster();
                            nodeDatas[x, y].initWithData(layerNode, id, x, y, true);
                            // Monster id 20004 starts its diamond animation as soon as it is
                            // placed.
                            if (nodeDatas[x, y].id==20004)
                            {
                                XYAnimationControler.DiamondAnimationShow(nodeDatas[x, y], true);
                            }
                        }
                        else
                        {
                            // An unknown type is only logged with its loc value; loading goes on
                            // with the next line.
                            UnityEngine.Debug.LogError("map wrong type:" + type + " at:" + data.loc);
                        }
                    }
                    else if (data.floor == 2)
                    {
                        x = data.x;
                        y = data.y;

                        Node tempNode = nodeDatas[x, y];
                        nodeDatas[x, y] = new Monster();
                        nodeDatas[x, y].initWithData(layerNode, id, x, y, false);
                        tempNode.node.transform.localPosition = nodeDatas[x, y].node.transform.localPosition;
                        tempNode.node.SetActive(true);
                        tempNode.x = x;
                        tempNode.y = y;
                        tempNode.isMoving = false;
                        nodeDatas[x, y].innerNode = tempNode;
                        //外部怪物第二层级显示 设置高于element[1]
                        nodeDatas[x, y].node.GetComponent<UI2DSprite>().depth = 1;
                        // A surround monster takes the inner node's colour and becomes selectable,
                        // so chains of that colour can run through the wrapped cell.
                        if (nodeDatas[x, y].aiType == AIType.surround.ToString())
                        {
                            nodeDatas[x, y].colorType= tempNode.colorType;
                            nodeDatas[x, y].isCurrent = true;
                            nodeDatas[x, y].canBeSelected = true;
                        }
                    }
                    else if (data.floor == 0)
                    {
                        // Floor 0 entries become floor tiles in layerBottom; they do not replace
                        // anything in nodeDatas.
                        bottomNodes[x, y].initWithData(layerBottom, id, data.x, data.y, true);
                    }
                }
            }
        }
        // Buttons are created after the map, one for each of the 7x7 cells; createExtraGrass then
        // adds the border pieces.
        createButton();
        createExtraGrass();
    }

    public void createExtraGrass()
    {
        //生成底部和左部的mosster
        Monster mmItem = new Monster();
        // One Monster object is reused to place id 20013 at positions just outside the 7x7 board:
        // y = -1 and y = 7 for x 0..6, then x = -1 for y -1..7. Nothing is written to nodeDatas.
        for (int i = 0; i < 7; i++)
        {
            mmItem.initWithData(layerNode, 20013, i, -1, false);
            mmItem.initWithData(layerNode, 20013, i, 7, false);
        }
        for (int i = -1; i < 8; i++)
        {
            mmItem.initWithData(layerNode, 20013, -1, i, false);
        }
    }
    /// <summary>
    /// 初次生成下落填满表格
    /// </summary>
    private void firstFalling()
    {
        // Rows 0 to 6 only; spawn row 7 stays empty until the first refill. Called on every fixed
        // step of INIT_STAGE until isFirstFallingOver reports true.
        for (int i = 0; i < nodeDatas.GetLength(0) - 1; i++)
        {
            for (int j = 0; j < nodeDatas.GetLength(1); j++)
            {
                // 初始化表格的下落动画 XY缺省值为7 “+1”是调整下落高度与战斗下落高度一致
                int x = nodeDatas[i, j].x + 7 + 1;
                // Example: the node at row 2 gets a start row of 2 + 7 + 1 = 10, the same height
                // as nodes dropped during battle.
                int y = nodeDatas[i, j].y;
                nodeDatas[i, j].falling(x, y, GameConst.baseCoor.x, GameConst.baseCoor.y);
            }
        }
    }
    /// <summary>
    /// 初次下落是否完成
    /// </summary>
    /// <returns>返回初次掉落是否完成</returns>
    private bool isFirstFallingOver()
    {
        // True once no non-empty node in rows 0 to 6 is still marked as moving; empty cells are
        // not counted.
        for (int i = 0; i < nodeDatas.GetLength(0) - 1; i++)
        {
            for (int j = 0; j < nodeDatas.GetLength(1); j++)
            {
                if (!nodeDatas[i, j].isEmpty && nodeDatas[i, j].isMoving)
                {
                    return false;
                }
            }
        }
        return true;
    }
    /// <summary>
    /// 唤醒单例接口
    /// </summary>
    void Awake()
    {
        // Awake calls in a loaded scene run before any Start, so other scripts can use getInstance
        // from their Start methods.
        sceneInstance = this;
    }
    /// <summary>
    /// 解析需要显示场景上部的数据
    /// </summary>
    private void initLevelData()
    {

        // The level number and map file name come from LocalData, and the upper scene layout is
        // imported into upScene.
        currentLevel = LocalData.getInstance().getCurrentLevel(false);
        //tga 开启关卡
        XYTalkingData.getInstance().onMissionBegin(currentLevel.ToString());
        currentMap = LocalData.getInstance().getCurrentMap(false);
        upScene.GetComponent<SaveCurrentUpScene>().import(LocalData.getInstance().getCurrentSceneMap(false));

        //设置英雄数据显示对应得面板属性
        for (int i = 1; i <= 6; i++)
        {
            Tools.setElementLevelWithColor(i, 0);
        }

        foreach (long heroId in LocalData.getInstance().getCurrentHerosID(false) )
        {
            // An id of 0 or less marks an empty slot. The single shared eDh object, set to id -1,
            // is added for each one, and initHeroAndSkill later finds empty slots by comparing
            // against that same reference.
            if (heroId <= 0)
            {
                eDh.id = -1;
                eDh.colorType = -1;
                heroList.Add(eDh);
                continue;
            }
            // Serialising and deserialising the heroMap entry with Newtonsoft gives a separate
            // DataHero, so adding level offsets below leaves the table entry unchanged.
            string s_json = JsonConvert.SerializeObject(DataSource.heroMap[heroId]);
            DataHero curHero = JsonConvert.DeserializeObject<DataHero>(s_json);
            //当前等级
            int heroLevel=0;
            // In dungeon tier 1 every hero uses level offset 9; otherwise the offset is the stored
            // level minus one. Example: stored level 3 gives offset 2, so skill id 10101 becomes
            // 10103 and the element id shifts by 2 as well.
            if (XYParameterControler.isFB && XYParameterControler.fbLevel == 1)
            {
                //全部为t1 若处于副本
                heroLevel = 9;
            }
            else
            {
                heroLevel = LocalData.getInstance().getHeroLevel  (curHero.id) - 1;
            }
            curHero.skillId = curHero.skillId + heroLevel;
            curHero.elementid = curHero.elementid + heroLevel;
            //获取英雄对应颜色，设置checkHeroList排序需要通过颜色值
            Tools.setElementLevelWithColor(DataSource.elementMap[curHero.skillId].colorType, heroLevel);

            Tools.initHero(curHero.name, heroLevel);
            heroList.Add(curHero);
        }
        Tools.checkHero();
        // Bosses for this level are sorted by their order field, which fixes the fight order used
        // through currentBossIndex. A level with no entry leaves bossList empty, and the whole
        // level runs without a boss or a blood bar.
        if (DataSource.bossMap.ContainsKey(currentLevel))
        {
            var query = from items in DataSource.bossMap[currentLevel]
                        orderby items.order
                        select items;
            
            foreach (DataBoss curDataBoss in query)
            {
                Boss curBoss = new Boss(curDataBoss);
                Tools.initMonster(curDataBoss.bossname, curDataBoss.order, curDataBoss.bossEffect);
                bossList.Add(curBoss);
            }
        }
        
    }

    /// <summary>
    /// 获取Boss的额剩余血量
    /// </summary>
    /// <returns></returns>
    public int getRemainBlood()
    {
        // Adds the blood of every boss after the current one to the current remainder, and moves
        // currentBossIndex to the end of the list, so a second call returns only
        // currentRemainBlood. Example: remainder 30 with later bosses of 100 and 80 gives 210.
        int remain = 0;
        remain = currentRemainBlood;

        currentBossIndex++;
        while (currentBossIndex < bossList.Count)
        {
            remain += bossList[currentBossIndex].blood;
            currentBossIndex++;
        }

        return remain;
    }

    /// <summary>
    /// 播放Boss声音
    /// </summary>
    /// <param name="obj"></param>
    private void playBossSound(GameObject obj)
    {
        // Does nothing when no boss is active; the argument is not read and callers pass null.
        if (currentBoss != null)
        {
            XYSoundEffectControler.getInstance().playSoundImmediately(currentBoss.gameSound);
        }
    }
    /// <summary>
    /// 加载场景上的strengh值并上移
    /// </summary>
    private void loadBoss()
    {
        // Called on every fixed step of LOADBOSS_STAGE. The upper scene is restarted each time,
        // but a boss is picked only on the first call, because currentBoss is non-null afterwards.
        upScene.GetComponent<UpSceneMove>().reStart();
        if (currentBoss == null)
        {
            if (bossList.Count > 0)
            {
                currentBoss = bossList[currentBossIndex];
                // A boss with a nonzero specialStep replaces the attack interval of the AI type
                // its monster uses, around-eat or multi-eat, for as long as that boss is active.
                if (currentBoss.specialStep != 0)
                {
                    DataMonster monster = DataSource.monsterMap[currentBoss.monsterId];
                    if (monster.aiType == AIType.arroundEat.ToString())
                    {
                        arroundEatStepInterval = currentBoss.specialStep;
                    }
                    else if (monster.aiType == AIType.multiEat.ToString())
                    {
                        multiEatStepInterval = currentBoss.specialStep;
                    }
                }
                // The boss sprite is found by name under the "monster" object, as "monster_" plus
                // the boss name, and moved into view.
                currentBossTrans = GameObject.Find("monster").transform.FindChild("monster_" + currentBoss.bossName);
                upScene.GetComponent<UpSceneMove>().Move(currentBossTrans, true);
                playBossSound(null);

            }
        }

    }
    /// <summary>
    /// 获取当前的得到的攻击值
    /// </summary>
    /// <param name="isClick">是否为正常生产的数值</param>
    /// <returns></returns>
    public int getCurrentHurt(bool isClick)
    {
        // Returns the damage added by the last cell in the chain, so at least one cell must be
        // recorded. Monster ids and the boss's defence colour give 0. The multiplier depends on
        // how many element ids the chain holds, and the first cell of each tier adds a bonus that
        // brings the earlier cells up to the new rate.
        int baseAttack;
        //临时变量
        int curHurt = 0;

        int elementCount = 0;
        DataElement _item;
        //使用vector的记录时，若没有则会抛出异常，自动捕获退出；
        if (isClick)
        {
            if (clickRecord[clickRecordTop - 1].id > 20000)
            {
                return 0;
            }
            _item = DataSource.elementMap[clickRecord[clickRecordTop - 1].id];
        }
        else
        {
            if (clickRecord[clickRecordTop - 1].id > 20000)
            {
                return 0;
            }
            _item = DataSource.elementMap[clickRecord[ClickRecordTop - 1].id];
        }
        //如果为怪物或不存在时则只加分 处理boss防御色
        if (currentBoss != null && currentBoss.defenceColorType != 0)
        {
            if (_item.colorType == currentBoss.defenceColorType)
            {
                return 0;
            }
        }

        // Example with attack 10: cells one to five give 10 each (50). The sixth gives 12 +
        // (int)(5 * 10 * 0.2) = 22, so the total is 72 = 6 x 12. The tenth gives 15 + 27 = 42, so
        // the total is 150 = 10 x 15. The sixteenth gives 20 + 75 = 95, so the total is 320 = 16 x
        // 20.
        baseAttack = _item.attack;

        //统计血量取消次数
        for (int i = 0; i < ClickRecordTop; i++)
        {
            if (clickRecord[i].id < 20000)
            {
                elementCount++;
            }
        }

        // Under six elements there is no combo art, and the combo sprite is cleared.
        if (elementCount < 6)
        {
            //初始化文字label
            transform.FindChild("GuidePanel").FindChild("combo").GetComponent<UI2DSprite>().sprite2D = null;

            //攻击倍数
            float beishu = 1f;
            
            curHurt = baseAttack;
        }
        else if (elementCount >= 6 && elementCount < 10)
        {
            float beishu = 1.2f;
            //添加动画控制
            if (elementCount == 6)
            {
                //设置字语动画显示Well done
                transform.FindChild("GuidePanel").FindChild("combo").GetComponent<UI2DSprite>().sprite2D = ResControler.getInstance().getSprite("Tips", "combol1_2");//设置字语动画显示
                XYAnimationControler.getInstance().playComboAnimation(transform.FindChild("GuidePanel").FindChild("combo").gameObject);

            }
            //血量累加到一个current区间的上一个区间最值上
            //血量累加到一个区间的上一个区间最值上
            curHurt = (int)(baseAttack * beishu);
           
            if (elementCount == 6)
            {
                //当前bar增加
                curHurt += (int)((elementCount - 1) * baseAttack * 0.2f);
            }
            
        }
        else if (elementCount >= 10 && elementCount < 16)
        {
            float beishu = 1.5f;
            //当前bar增加
           
            if (elementCount == 10)
            {
                //添加字样
                transform.FindChild("GuidePanel").FindChild("combo").GetComponent<UI2DSprite>().sprite2D = ResControler.getInstance().getSprite("Tips", "combol1_5");//设置字语动画显示
                XYAnimationControler.getInstance().playComboAnimation(transform.FindChild("GuidePanel").FindChild("combo").gameObject);
            }
            
            curHurt = (int)(baseAttack * beishu);
            if (elementCount == 10)
            {
                curHurt += (int)((elementCount - 1) * baseAttack * 0.3f);
            }
        }
        else if (elementCount >= 16)
        {
            if (elementCount == 16)
            {
                //添加字样
                transform.FindChild("GuidePanel").FindChild("combo").GetComponent<UI2DSprite>().sprite2D = ResControler.getInstance().getSprite("Tips", "combol2"); 
                XYAnimationControler.getInstance().playComboAnimation(transform.FindChild("GuidePanel").FindChild("combo").gameObject);
            }
            float beishu = 2f;
            curHurt = (int)(baseAttack * beishu);

            if (elementCount == 16)
            {
                //当前bar增加
                curHurt += (int)((elementCount - 1) * baseAttack * 0.5f);
            }
        }
        return curHurt;
    }
    /// <summary>
    /// 正常消除后血量判断，比较完成区间值
    /// </summary>
    /// <param name="id">消除元素的id</param>
    /// <param name="isUserAction">是否为正常的用户点击操作</param>
    public void clickCallback(long id, bool isUserAction = false)
    {
        // A user drag charges the tiered chain damage. getCurrentHurt is called twice with the
        // same chain, so the sum and the blood bar change by the same amount. The combo art may
        // run on each call.
        if (isUserAction)
        {
            currentSumHurt += getCurrentHurt(true);
            //血量判断组件
            Panel.getInstance().BloodRemain -= getCurrentHurt(true);
        }
        else
        {
            // The other path, used by the Linglongta item, charges an element's plain attack with
            // no tier. The boss's defence colour plays the lock animation and adds nothing.
            DataElement _item = DataSource.elementMap[id];
            if (currentBoss != null && currentBoss.defenceColorType != 0)
            {
                if (_item.colorType == currentBoss.defenceColorType)
                {
                    XYSpineAnimationControler.getInstance().playLockAnimation(Tools.getHeroName(_item.colorType));
                    return;
                }
            }

            //纪录当前可以累加的总值
            currentSumHurt += _item.attack;
            //血量判断组件
            Panel.getInstance().BloodRemain -= _item.attack;
        }
    }
    /// <summary>
    /// 撤销某个值造成的伤害
    /// </summary>
    /// <param name="id">当前点击的Id</param>
    public void undoClickCallback(long id = 0)
    {
        // Id 0 undoes the chain's top cell through getCurrentHurt, so it must be called before the
        // length drops, as onClickUp does; the value then matches what was added when that cell
        // was pushed. Any other id undoes a plain attack, as ClearBombJust needs for cells a bomb
        // added.
        if (id == 0)
        {
            currentSumHurt -= getCurrentHurt(false);
            //血量判断组件
            Panel.getInstance().BloodRemain += getCurrentHurt(false);
        }
        else
        {
            // The defence colour check mirrors clickCallback, which charged nothing for those
            // elements, so nothing is given back either.
            DataElement _item = DataSource.elementMap[id];
            //如果是防御色元素 则不加数值
            if (currentBoss != null && currentBoss.defenceColorType != 0)
            {
                if (_item.colorType == currentBoss.defenceColorType)
                {
                    return;
                }
            }

            currentSumHurt -= _item.attack;
            //血量判断组件
            Panel.getInstance().BloodRemain += _item.attack;
        }
    }
    /// <summary>
    /// 游戏场景中消除节点时，进行的结算回调;
    /// </summary>
    /// <param name="type">消除的结点类型</param>
    public void objectDestroyCallback(long _id, bool checkJiangli = false)
    {
        // With checkJiangli the monster's reward counts go both into the level totals shown on the
        // success screen and straight into the saved stock through LocalData.
        if (checkJiangli)
        {
            DataMonster monster = DataSource.monsterMap[_id];
            currentRewardPantao += monster.pantaoNum;
            currentRewardYuanbao += monster.ingotNum;
            currentRewardChuizi += monster.chuiziNum;
            currentRewardXiandan += monster.xiandanNum;
            currentRewardKey += monster.keyNum;

            LocalData.getInstance().addPantaoNum(monster.pantaoNum);
            LocalData.getInstance().addYuanbaoNum(monster.ingotNum);
            LocalData.getInstance().addXiandanNum(monster.xiandanNum);
            LocalData.getInstance().addChuiziNum(monster.chuiziNum);
            LocalData.getInstance().addKeyNum(monster.keyNum);
        }

        // Element ids between 10000 and 20000 carry their colour's level offset from
        // initLevelData; taking it away gives Panel the base id. Example: colour level 2, id 10103
        // becomes 10101.
        if (_id > 10000 && _id < 20000)
        {
            _id = _id - Tools.getElementLevelWithColor(DataSource.elementMap[_id].colorType);
        }

        Panel.getInstance().objectDestroyCallback(_id);
    }
    /// <summary>
    /// 单个控件爆炸结束统一回调
    /// </summary>
    /// <param name="color">当前英雄颜色</param>
    public void animationExplosionEndCallback(int color)
    {
        // Called once for each exploding element. selectedQueueCount starts at the queue size set
        // by onClickUp or onDaojuLinglongtaClick2, and only the call that brings it to 0 ends the
        // attack.
        selectedQueueCount--;
        trigerNodeRecord(color);
        if (selectedQueueCount == 0)
        {
            //道具显示
            if (stage == STAGE.DAOJU_STAGE)
            {
                // An item explosion has no onClickUp to take a blood snapshot, so the remainder is
                // saved here.
                currentRemainBlood = Panel.getInstance().BloodRemain;
                currentSumHurt = 0;
            }
            //消除炸弹数据
            ClearBombJust(false);
            //节点爆炸动画效果播放后，头像闪烁
            if (currentBoss != null)
            {
                Panel.getInstance().showCover();
                // Each colour that took part plays its hero attack animation. The last flag is set
                // when that colour also triggered a skill this turn, as recorded in
                // skillColorRecord.
                foreach (int colorType in nodeColorRecord)
                {
                    //根据是否为绿色英雄区分播放英雄头像的攻击动画
                    if (skillColorRecord.Contains(colorType))
                    {
                       
                        XYSpineAnimationControler.getInstance().playHeroAnimation(Tools.getHeroName(colorType), "gongji", false,true);
                    }
                    else
                    {
                        XYSpineAnimationControler.getInstance().playHeroAnimation(Tools.getHeroName(colorType), "gongji",false, false);
                    }
                }
                // With no colour recorded nothing is animating, so the state moves to
                // SKILLSHOW_STAGE here and the cover is hidden.
                if (nodeColorRecord.Count == 0)
                {
                    changeState(STAGE.SKILLSHOW_STAGE);
                    Panel.getInstance().hideCover();
                }
                //胜利动画时显示技能梯度效果，之前为切换状态
                skillArray[currentHeroSkillIndex].setSkillShowStart(true);
                //清理色值统计数据
                nodeColorRecord.Clear();
            }
            else
            {
                changeState(STAGE.SKILLSHOW_STAGE);
                skillArray[currentHeroSkillIndex].setSkillShowStart(true);
                //清理色值统计数据
                nodeColorRecord.Clear();
            }
        }
    }
    /// <summary>
    /// boss进度处理
    /// </summary>
    /// <param name="justBlood">为false播放扣血使用，为true直接显示</param>
    public void operateBoss(bool justBlood = false)
    {
 
        // Called on every fixed step of BOSS_STAGE, and ends by moving to PREPAER_STAGE. With no
        // boss it only marks the current hero's skill for replacement; the index check guards
        // against an unset slot.
        if (currentBoss == null)
        {
            
            if (currentHeroSkillIndex>=0&&heroArray[currentHeroSkillIndex].getHeroExist())
            {
                skillObjArr[currentHeroSkillIndex].GetComponent<FinishAnim>().setReplaceSkillState(true);
            }
            changeState(STAGE.PREPAER_STAGE, 1);
            return;
        }
        // A normal call counts one boss step, which bossHandler tests against intervalStep. With
        // justBlood the boss's blood is taken from BloodRemain2 and no step is counted.
        if (!justBlood)
        {
            currentBoss.currentStep++;
        }
        else
        {
            currentBoss.blood = (int)Panel.getInstance().BloodRemain2;
            currentSumHurt = 0;
            currentRemainBlood = currentBoss.blood;
        }

        if (currentBoss.blood <= 0)
        {
            currentBossDead();
            //锛头锁时间复位
            bossLockTime = -1;
            //取消动画
            XYAnimationControler.getInstance().stopDaojuHuangjinshengAnimation();

            // The negative remainder carries over to the following bosses: each one's BloodRemain
            // starts at its blood plus the remainder. Example: remainder -30 and a next boss of
            // 100 give 70, and that boss fights on. A remainder of -120 would kill it too, and the
            // loop goes on to the boss after it.
            while (currentBossIndex < bossList.Count - 1)
            {
                currentBossIndex++;
                currentBoss = bossList[currentBossIndex];
                Panel.getInstance().BloodSum = currentBoss.blood;

                Panel.getInstance().BloodRemain = currentBoss.blood + currentRemainBlood;
                Panel.getInstance().BloodRemain2 = currentBoss.blood + currentRemainBlood;
                currentRemainBlood = Panel.getInstance().BloodRemain;
                Debug.Log("1,remainBlood:" + currentRemainBlood);

                currentBossTrans = GameObject.Find("monster").transform.FindChild("monster_" + currentBoss.bossName);

                if (currentRemainBlood <= 0)
                {
                    currentBoss.blood = currentRemainBlood;
                    currentBossDead();
                }
                else
                {
                    break;
                }
            }

            // A living boss is moved into view with its sound, shield animation and special AI
            // interval. If none is left, the blood bar is hidden and currentBoss becomes null,
            // which switches the rest of the level to boss-free handling.
            if (currentRemainBlood > 0)
            {
                if (currentBoss.specialStep != 0)
                {//特殊AI刷新
                    DataMonster monster = DataSource.monsterMap[currentBoss.monsterId];
                    if (monster.aiType == AIType.arroundEat.ToString())
                    {
                        arroundEatStepInterval = currentBoss.specialStep;
                    }
                    else if (monster.aiType == AIType.multiEat.ToString())
                    {
                        multiEatStepInterval = currentBoss.specialStep;
                    }
                }
                upScene.GetComponent<UpSceneMove>().Move(currentBossTrans, true);
                currentBossTrans.gameObject.SetActive(true);
                playBossSound(null);
                //防御色置灰
                if (currentBoss.defenceColorType > 0)
                {
                    XYSpineAnimationControler.getInstance().playShieldAnimation(Tools.getHeroName(currentBoss.defenceColorType));
                }
                bossChangeFlag = true;

            }
            else
            {
                Panel.getInstance().hideBloodBar();
                currentBoss = null;
            }

        }
        // Indexes currentHeroSkillIndex without the range check used above, so a chain or item
        // must have set it before a boss turn.
        if (heroArray[currentHeroSkillIndex].getHeroExist())
        {
            skillObjArr[currentHeroSkillIndex].GetComponent<FinishAnim>().setReplaceSkillState(true);
        }
        // With justBlood the caller keeps control of the state.
        if (!justBlood)
        {
            changeState(STAGE.PREPAER_STAGE, 1);
        }

    }
    /// <summary>
    /// 当前Boss死亡状态
    /// </summary>
    private void currentBossDead()
    {

        //mission fulfil need
        Tools.fulfilMission(MissionType.KillMonster, 1);
        //防御色复原置灰
        if (currentBoss.defenceColorType > 0)
        {
            XYSpineAnimationControler.getInstance().stopShieldAnimation(Tools.getHeroName(currentBoss.defenceColorType));
        }

        //死亡奖励
        string[] ids = Tools.splitString(currentBoss.rewardId);
        // rewardId and rewardNum are parallel lists. If their lengths differ, nothing is awarded
        // and only an error is logged.
        string[] nums = Tools.splitString(currentBoss.rewardNum);

        if (ids.Length == nums.Length)
        {
            for (int i = 0; i < ids.Length; i++)
            {
                // Each pair is parsed on its own, so one bad entry is logged and the others are
                // still awarded. Ids of 0 or less are skipped.
                try
                {
                    int _tid = int.Parse(ids[i]);
                    int _tnum = int.Parse(nums[i]);
                    if (_tid > 0)
                    {
                        addRewardWithId(_tid, _tnum);
                        //奖励动画-仿照技能下落
                        DataProps props = DataSource.propMap[_tid];

                        // A sprite of the reward's icon is created at a fixed point under the
                        // scene and played with the scale-up tween.
                        GameObject _obj = new GameObject();
                        _obj.AddComponent(typeof(UI2DSprite).ToString());
                        _obj.GetComponent<UI2DSprite>().sprite2D = ResControler.getInstance().getSprite("UI/" + props.icon, props.icon);
                        _obj.layer= gameObject.layer;
                        _obj.transform.parent = transform;
                        _obj.transform.localScale = Vector3.one;
                        _obj.transform.localPosition = new Vector3(164f, 208f, 0f);
                        XYAnimationControler.getInstance().scale_upTweenAnimation(_obj, true, false);
                    }
                }
                catch (Exception e)
                {
                    Debug.LogError("exception:" + e.ToString() + ",at operateBoss,with operate parse string to int");
                    Debug.LogError("wrong boss rewardData,at level:" + currentLevel + ",bossId:" + currentBoss.id);
                }
            }
        }
        else
        {
            Debug.LogError("wrong boss rewardData,at level:" + currentLevel + ",bossId:" + currentBoss.id);
        }
        //显示boss名字
        objectDestroyCallback(GameConst.IDFORBOSS,false);

        //让boss隐藏到最基层，避免干扰视线
        currentBossTrans.transform.localPosition = new Vector3(3f, 0, 0);
    }

    /// <summary>
    /// AI怪物列表的初始化
    /// </summary>
    private void initTheAIMonsterList()
    {
        // Rebuilt from the board before each boss turn in bossHandler, rows 0 to 6. The type check
        // compares type names, so only objects of exactly Monster count.
        multiEatMonsterList.Clear();
        arroundEatMonsterList.Clear();
        noDeadMonsterList.Clear();
        for (int i = 0; i < 7; i++)
        {
            for (int j = 0; j < 7; j++)
            {
                if (!nodeDatas[i, j].isEmpty && nodeDatas[i, j].GetType().ToString() == typeof(Monster).ToString())
                {
                    if (nodeDatas[i, j].aiType == AIType.multiEat.ToString())
                    {
                        multiEatMonsterList.Add(nodeDatas[i, j]);
                    }
                    else if (nodeDatas[i, j].aiType == AIType.arroundEat.ToString())
                    {
                        // An around-eat monster with no reachable empty cell or plain element
                        // around it is left out of the attack list.
                        if (!isSurrendByWall(nodeDatas[i, j]))
                        {
                            arroundEatMonsterList.Add(nodeDatas[i, j]);
                        }
                    }
                    else if (nodeDatas[i, j].aiType == AIType.nodead.ToString())
                    {
                        noDeadMonsterList.Add(nodeDatas[i, j]);
                    }
                }
            }
        }

    }
    /// <summary>
    /// Boss攻击
    /// </summary>
    /// <returns>Boss是否正在攻击</returns>
    private bool bossHandler()
    {
        // Returns true when the boss attacks this turn; Update then waits in ATTACK_STAGE,
        // otherwise it ends the attack and moves to MONSTER_AI_STAGE.
        bool resultBool = false;

        if (bossChangeFlag)
        {
            bossChangeFlag = false;
        }
        initTheAIMonsterList();
        // The Huangjinsheng item sets the lock to 6, and each boss turn uses one. On the turn
        // after it reaches 0, it becomes -1, the rope animation stops and the attack check runs in
        // that same call.
        if (bossLockTime > 0)
        {
            bossLockTime--;
        }
        else
        {
            if (bossLockTime == 0)
            { 
                bossLockTime--;
                XYAnimationControler.getInstance().stopDaojuHuangjinshengAnimation();
            }
            // The boss attacks when its step count is a nonzero multiple of intervalStep. Example:
            // interval 3 attacks at steps 3, 6, 9. The monster is thrown at the key node chosen by
            // XYAIControler.
            if (currentBoss != null && currentBoss.monsterId != 0 && currentBoss.currentStep != 0 && currentBoss.currentStep % currentBoss.intervalStep == 0)
            {
                _KeyNode findnode = XYAIControler.getInstance().getKeyNode(nodeDatas);
                Debug.LogError("throwmonster at "+ findnode.x + findnode.y);
                XYSpineAnimationControler.getInstance().playBossAnimation(currentBoss.bossName, "gongji",false);
                XYSpineAnimationControler.getInstance().playBossEffectAnimation(currentBoss.bossEffect);
                XYSoundEffectControler.getInstance().playSound("throwmonster");

                XYAnimationControler.getInstance().bossThrowMonsterAnimation(nodeDatas[findnode.x, findnode.y]);
            
                resultBool = true;
            }

        }

        return resultBool;
    }
    /// <summary>
    /// 预置资源初始化，将按钮，包括盾牌等预设预先加载
    /// </summary>
    void initPrefabResources()
    {
        // The prefabs are loaded from Resources into static fields. A missing button prefab is
        // only logged, and createButton would then fail.
        AperturePrefab = Resources.Load("Aperture_Circle") as GameObject;
        buttonPrefab = Resources.Load("Button", typeof(GameObject)) as GameObject;
        if (buttonPrefab == null)
        {
            Debug.LogError("button isnull");
        }
        nodePrefab = Resources.Load("Node", typeof(GameObject)) as GameObject;
    }
    /// <summary>
    /// 初始化技能面板 高亮处理
    /// </summary>
    private void initSkillTray()
    {
        // Each present hero's tray object is found by name, "SkillTray" plus the colour name;
        // empty slots (id -1) get no tray.
        foreach (DataHero dateItem in heroList.ToArray())
        {
            if (dateItem.id != -1)
            {
                skillTrays.Add (new SkillTray(transform.FindChild("SkillTray"+((ColorType)dateItem.colorType).ToString()).gameObject,dateItem,false));
            }
        }
      
    }

    /// <summary>
    /// 初始化英雄和技能图像和界面显示
    /// </summary>
    private void initHeroAndSkill()
    {
        //设置这样的原因是为了解决生成的图层遮挡问题
        heroObjArr[3] = transform.Find("HeroBlue").gameObject;
        heroObjArr[4] = transform.Find("HeroYellow").gameObject;
        heroObjArr[2] = transform.Find("HeroGreen").gameObject;
        heroObjArr[1] = transform.Find("HeroRed").gameObject;
        heroObjArr[0] = transform.Find("HeroPurple").gameObject;
        
        skillObjArr[3] = transform.Find("SkillTrayBlue").gameObject;
        skillObjArr[4] = transform.Find("SkillTrayYellow").gameObject;
        skillObjArr[2] = transform.Find("SkillTrayGreen").gameObject;
        skillObjArr[1] = transform.Find("SkillTrayRed").gameObject;
        skillObjArr[0] = transform.Find("SkillTrayPurple").gameObject;
        //技能 技能类型排序
        List<DataHero> newHeroList = new List<DataHero>();
        // Starts with the shared empty hero in every slot, so slots without a hero keep eDh.
        for (int i=0;i<5;i++)
        {
            newHeroList.Add(eDh);
        }
        int[] heroIdArr = new int[5];
        int heroCount = 0;
        // Reads five entries of heroList, so initLevelData must have added five ids, empty ones
        // included. A hero goes to slot herostyle - 1; two heroes with the same herostyle leave
        // only the later one.
        for (int i = 0; i < 5; i++)
        {
            if (heroList[i].id != -1)
            {
                DataHero curHero = heroList[i];
                heroCount = curHero.herostyle - 1;
                heroIdArr[heroCount] = curHero.id;
                newHeroList[heroCount] = curHero;
            }
        }
        for (int i = 0; i < 5; i++)
        {
            heroArray[i] = new Hero();
            skillArray[i] = new HeroSkill();
            //技能背景干扰视线 干扰背景黑影，所以去掉技能背景1了，设置动画的隐藏
            GameObject usSkillObjReal = skillObjArr[i].transform.Find(skillObjArr[i].name).gameObject;
            //没有英雄时，把技能图标也关掉。
            if (newHeroList[i] == eDh)
            {
                heroObjArr[i].SetActive(false);
                usSkillObjReal.SetActive(false);
                skillArray[i].usHero = heroArray[i];
                skillObjArr[i].GetComponent<FinishAnim>().usHeroskill = skillArray[i];
            }
            else
            {
                heroArray[i].heroId = heroIdArr[i];
                heroArray[i].hero = heroObjArr[i];
                heroArray[i].initHero();
                skillArray[i].usHero = heroArray[i];
                skillArray[i].usSkillObj = skillObjArr[i];
                skillArray[i].usSkillObjReal = usSkillObjReal;
                skillArray[i].initSkill();
                skillObjArr[i].GetComponent<FinishAnim>().usHeroskill = skillArray[i];
            }
        }
    }



    /// <summary>
    /// 固定时间执行方法
    /// </summary>
    private void FixedUpdate()
    {
        // Fixed-step half of the state machine: the falling, boss, skill and refill phases run
        // here, and input is read in Update.
        switch (stage)
        {
            case STAGE.INIT_STAGE:
                firstFalling();
                if (isFirstFallingOver())
                {
                    changeState(STAGE.LOADBOSS_STAGE, 1);
                }
                break;
            case STAGE.LOADBOSS_STAGE:
                loadBoss();
                // The boss blood bar is set up only once the upper scene has finished moving the
                // boss in, so it appears after the boss.
                if (upScene.GetComponent<UpSceneMove>().isMoveEnd())
                {
                    //初始化 bosshp
                    if (currentBoss != null)
                    {
                        //防御色置灰
                        if (currentBoss.defenceColorType > 0)
                        {
                            XYSpineAnimationControler.getInstance().playShieldAnimation(Tools.getHeroName(currentBoss.defenceColorType));
                        }
                        Panel.getInstance().showBloodBar();
                        Panel.getInstance().BloodSum = currentBoss.blood;
                        currentRemainBlood = currentBoss.blood;
                        Panel.getInstance().BloodRemain = currentBoss.blood;

                        Panel.getInstance().BloodRemain2 = currentBoss.blood;

                        Panel.getInstance().showBloodLabel();
                    }
                    // The dungeon level number is turned into a position within its tier: level %
                    // 200 - (tier - 1) * 10. Example: 215 in tier 2 gives 15 - 10 = 5. When that
                    // equals the highest reached position and the level has dramas, the drama is
                    // shown and the state stays TALK_STATE.
                    if (isFB)
                    {
                        changeState(STAGE.TALK_STATE, 1);
                        if (LocalData.getInstance().getCurrentFBLevel() % 200-(XYParameterControler.fbLevel-1)*10 == LocalData.getInstance().getCurrentMaxFBLevel() && DataSource.mapDramas.ContainsKey(currentLevel))
                        {
                            List <DramaData> dramas = DataSource.mapDramas[currentLevel];
                            transform.FindChild("UIDrama").GetComponent<XYUIDramaControler>().init(dramas);
                        }
                        else
                        {
                            changeState(STAGE.TUTORIAL_STAGE, 1);
                        }

                    }
                    else
                    {
                        changeState(STAGE.TUTORIAL_STAGE, 1);
                    }



                }
                break;
            // Runs at the start of every turn. initGuide(true) rebuilds whatever guide step is
            // due, then the drop box flag either pauses for its animation or opens play.
            case STAGE.TUTORIAL_STAGE:
                //新手引导
                initGuide(true);
                if (Panel.getInstance().needDropBox)
                {
                    Panel.getInstance().needDropBox = false;
                    changeState(STAGE.PAUSA_STATG, 1);
                    XYAnimationControler.getInstance().playDropBoxAnimation();
                }
                else
                {
                    changeState(STAGE.PLAY_STAGE, 1);
                }


                break;
            case STAGE.SKILLSHOW_STAGE:
                //播放技能释放动画
                if (heroArray[currentHeroSkillIndex].getHeroExist())
                {
                    skillArray[currentHeroSkillIndex].skillGradientShow();
                }
                else
                {
                    changeState(STAGE.BOSS_STAGE, 1);
                }
                break;
            case STAGE.BOSS_STAGE:
                operateBoss();
                break;
            case STAGE.TALK_STATE:
                break;
            case STAGE.ATTACK_STAGE:
                break;
            case STAGE.RPSKILL_STAGE:
                if (heroArray[currentHeroSkillIndex].getHeroExist())
                {
                    skillObjArr[currentHeroSkillIndex].GetComponent<FinishAnim>().replaceSkillStage();
                }
                else
                {
                    changeState(STAGE.BOSS_HANDLE_STAGE, 3);
                }
                break;
            case STAGE.MONSTER_AI_STAGE:
                // The AI runs when any no-dead monster exists, or when a monster type is present
                // and its counter is a multiple of its nonzero interval. Example: interval 2 with
                // counter 3 is not due for that type.
                if (noDeadMonsterList.Count > 0 || ((arroundEatMonsterList.Count > 0) && (arroundEatStepInterval != 0 && (arroundEatStepRecord % arroundEatStepInterval == 0)) || (multiEatMonsterList.Count > 0) && (multiEatStepInterval != 0 && (multiEatStepRecord % multiEatStepInterval == 0))))
                {

                    changeState(STAGE.ATTACK_STAGE, 1);
                    // monsterAIOperate gets flags for which type is due: both, multi-eat only (its
                    // counter is reset), around-eat only (default flags, its counter reset), or
                    // only no-dead monsters (last flag true).
                    if (multiEatMonsterList.Count > 0 && multiEatStepRecord % multiEatStepInterval == 0 && arroundEatMonsterList.Count > 0 && arroundEatStepRecord % arroundEatStepInterval == 0)
                    {
                        multiEatStepRecord = 0;

                        XYAIControler.getInstance().monsterAIOperate(noDeadMonsterList, multiEatMonsterList, arroundEatMonsterList, true, true);
                    }
                    else if (multiEatMonsterList.Count > 0 && multiEatStepRecord % multiEatStepInterval == 0)
                    {

                        multiEatStepRecord = 0;

                        XYAIControler.getInstance().monsterAIOperate(noDeadMonsterList, multiEatMonsterList, arroundEatMonsterList, false, true);
                    }


                    else if (arroundEatMonsterList.Count > 0 && arroundEatStepRecord % arroundEatStepInterval == 0)
                    {
                        arroundEatStepRecord = 0;
                        XYAIControler.getInstance().monsterAIOperate(noDeadMonsterList, multiEatMonsterList, arroundEatMonsterList);
                    }

                    else
                    {
                        XYAIControler.getInstance().monsterAIOperate(noDeadMonsterList, multiEatMonsterList, arroundEatMonsterList, false, false, true);
                    }
                }
                else
                {
                    changeState(STAGE.PREPAER_STAGE1, 1);
                }
                break;
            case STAGE.PREPAER_STAGE:
                fillThePanel();
                playFalling();
                // checkMoveOver is checked only after this step's refill and falling, so the state
                // changes only once no node can move any further.
                if (checkMoveOver())
                {
                    changeState(STAGE.RPSKILL_STAGE, 1);
                }
                break;
            case STAGE.PREPAER_STAGE1:
                //仅用于Monster场景末尾的空消耗填充，状态切换顺序，BOSS_STAGE执行伤害->保存数据 ->监听上移 —> 通知monsterShrink移动 —> 通知nodeFalling掉落 -> 通知当前geniuneWaitting
                fillThePanel();
                playFalling();
                if (checkMoveOver())
                {
                    // The idle timer is cleared so the hint delay counts from the new board.
                    timedelayValue = 0;
                    changeState(STAGE.TUTORIAL_STAGE, 1);
                }
                break;
            case STAGE.PAUSA_STATG:
                break;
        }
    }


    /// <summary>
    /// Update is called once per frame
    /// </summary>
    void Update()
    {


        // Per-frame half: the boss decision, the play input and the item input run here.
        switch (stage)
        {
            case STAGE.BOSS_HANDLE_STAGE:
                if (bossHandler())
                {
                    changeState(STAGE.ATTACK_STAGE, 1);
                }
                else
                {
                    Panel.getInstance().attackOver();
                    timedelayValue = 0;
                    changeState(STAGE.MONSTER_AI_STAGE, 1);
                }
                break;
            case STAGE.PLAY_STAGE:
                // While a box is opening, the whole PLAY_STAGE branch is skipped, so taps and
                // timers are not handled.
                if (isOpeningBox)
                {
                    return;
                }
                if (isSuccess)
                {
                    changeState(STAGE.PAUSA_STATG);
                    gameOver();
                    return;
                }
                //失败逻辑
                if (Panel.getInstance().Moves_n <= 0)
                {
                    onOverStep();
                }
                //增加用户操作检测判断，超过3s提示
                timedelayValue += RealTime.deltaTime;
                // In guide mode the pointer animation is replayed after 3 seconds of no input.
                // Otherwise the board is first checked for a possible chain; if none exists it is
                // shuffled, and a board that cannot be shuffled fails the level.
                if (isGuider)
                {
                    if (timedelayValue > 3)
                    {
                        showGuide();
                        timedelayValue = 0;
                    }
                }
                else
                {
                    if (!showTips(false))
                    {
                        if (!upsetThePanel())
                        {

                            Debug.LogError("no_connect");
                            changeState(STAGE.PAUSA_STATG);
                            Panel.getInstance().onFail("no_connect");
                        }
                    }
                    // After 3 seconds with no input in normal play, three matching cells are
                    // animated as a hint.
                    if (timedelayValue > 3)
                    {
                        timedelayValue = 0;
                        showTips();
                    }
                }
                onTouchAction();
                break;
            case STAGE.DAOJU_STAGE:
                onDaojuTouchAction();
                break;
            default:

                break;
        }
    }



    /// <summary>
    /// 生成按钮预设体填充按钮数据2d
    /// </summary>
    private void createButton()
    {
        // Button (i, j) sits at local position (j * 90, i * 90), so the first index is the row and
        // grows upward. MyButton keeps x = i and y = j, which index nodeDatas directly. Example:
        // button 2_5 is at (450, 180).
        for (int i = 0; i < buttons.GetLength(0); i++)
        {
            for (int j = 0; j < buttons.GetLength(1); j++)
            {
                buttons[i, j] = (GameObject)UnityEngine.Object.Instantiate(buttonPrefab, Vector3.zero, Quaternion.identity);
                buttons[i, j].transform.parent = layerButton;
                buttons[i, j].transform.name = "Button" + i + "_" + j;
                //重设位置
                buttons[i, j].transform.localEulerAngles = Vector3.zero;
                buttons[i, j].transform.localPosition = new Vector3(j * 90, i * 90, 0f);
                buttons[i, j].transform.localScale = new Vector3(1, 1, 1);
                buttons[i, j].GetComponent<BoxCollider>().enabled = true;
                buttons[i, j].GetComponent<MyButton>().x = i;
                buttons[i, j].GetComponent<MyButton>().y = j;
            }
        }
    }
    /// <summary>
    /// 填充面板数据
    /// </summary>
    private void fillThePanel()
    {
        // New nodes are created only in spawn row 7. Then each row from 7 down to 1 moves every
        // node that can fall one row: straight down if allowed, else down-left, else down-right.
        // Repeated every fixed step until checkMoveOver reports true.
        for (int i = 0; i < nodeDatas.GetLength(1); i++)
        {
            if (nodeDatas[7, i].isEmpty)
            {
                fillTheBlock(-1, -1, 7, i);
            }
        }
        for (int i = nodeDatas.GetLength(0) - 1; i > 0; i--)
        {
            for (int j = 0; j < nodeDatas.GetLength(1); j++)
            {
                //检测是否需要填满numberTray
                if (nodeDatas[i, j].canFalling())
                {
                    //查询正下方是否有墙
                    if (checkCanMove(i, j, _Direct.Down))
                    {
                        fillTheBlock(i, j, i - 1, j);
                    }
                    //检查左下方是否有墙
                    else if (checkCanMove(i, j, _Direct.LeftDown))
                    {
                        fillTheBlock(i, j, i - 1, j - 1);
                    }
                    //检查右下方是否有墙
                    else if (checkCanMove(i, j, _Direct.RightDown))
                    {
                        fillTheBlock(i, j, i - 1, j + 1);
                    }
                }
            }
        }
    }
    /// <summary>
    /// 生成新元素的方法
    /// </summary>
    /// <param name="startx"></param>
    /// <param name="starty"></param>
    /// <param name="destx"></param>
    /// <param name="desty"></param>
    private void fillTheBlock(int startx, int starty, int destx, int desty)
    {
        // The (-1, -1) source means spawn: a random id is created hidden in the destination, as a
        // Monster for ids of 20000 or more and as an Element otherwise.
        if (startx == -1 && starty == -1)
        {
            int _id = Tools.produceRandomElementId(false);
            if (_id >= 20000)
            {
                nodeDatas[destx, desty] = new Monster();
                nodeDatas[destx, desty].initWithData(layerNode, _id, destx, desty, false);
                nodeDatas[destx, desty].node.SetActive(false);
            }
            else
            {
                nodeDatas[destx, desty] = new Element();
                nodeDatas[destx, desty].initWithData(layerNode, _id, destx, desty, false);
                nodeDatas[destx, desty].node.SetActive(false);
            }
        }
        else
        {
            // A move only shows the source node, locks the destination and gives the node the
            // destination coordinates with isMoving set; the nodeDatas slots are not reassigned in
            // this method.
            if (nodeDatas[startx, starty].node == null)
            {
                return;
            }
            if (!nodeDatas[startx, starty].node.activeSelf)
            {
                nodeDatas[startx, starty].node.SetActive(true);
            }
            nodeDatas[destx, desty].isLocked = true;
            nodeDatas[startx, starty].x = destx;
            nodeDatas[startx, starty].y = desty;
            nodeDatas[startx, starty].isMoving = true;
        }
    }

    /// <summary>
    /// 不同方向检查是否能够掉落
    /// </summary>
    /// <param name="startx">当前元素的X坐标</param>
    /// <param name="starty">当前元素的Y坐标</param>
    /// <param name="direct">检查方向</param>
    /// <returns>返回能否向下掉落</returns>
    private bool checkCanMove(int startx, int starty, _Direct direct)
    {
        // Row 0 can never fall. A straight fall needs no wall below the cell and a destination
        // that canBeFill accepts.
        bool canMove = false;
        if (startx == 0)
        {
            //必须判断下掉值是否越界
            return canMove;
        }
        int x, y;
        x = startx;
        y = starty;
        switch (direct)
        {
            case _Direct.Down:
                if (wallHDatas[x, y].isEmpty)
                {
                    if (nodeDatas[x - 1, y].canBeFill(x - 1, y))
                    {
                        return true;
                    }
                }
                break;
            case _Direct.LeftDown:
                // A diagonal fall needs the source below row 7, a free path around the shared
                // corner (each pair tested must not both be walls) and a destination that accepts
                // a fill.
                if (y > 0 && x < 7)
                {
                    if (wallHDatas[x, y].isEmpty || wallHDatas[x, y - 1].isEmpty)
                    {
                        if (wallHDatas[x, y].isEmpty || wallVDatas[x, y].isEmpty)
                        {
                            if (wallVDatas[x, y].isEmpty || wallVDatas[x - 1, y].isEmpty)
                            {
                                if (wallVDatas[x - 1, y].isEmpty || wallHDatas[x, y - 1].isEmpty)
                                {
                                    if (nodeDatas[x - 1, y - 1].canBeFill(x - 1, y - 1))
                                    {
                                        //检测左侧上面是否有墙；
                                        int my = y - 1, mx = x;
                                        // Walks up the destination column from the source row. A
                                        // fixed node or a wall above means nothing can drop
                                        // straight in, so the diagonal move is allowed. A locked
                                        // empty cell or a movable node means the column will fill
                                        // itself, so it is refused. Example: for target (2, 2)
                                        // from (3, 3), a fixed stone at (3, 2) allows the move.
                                        for (mx = x; mx < nodeDatas.GetLength(0); mx++)
                                        {
                                            if (!nodeDatas[mx, my].isEmpty && !nodeDatas[mx, my].canMove || !wallHDatas[mx, my].isEmpty)
                                            {
                                                return true;
                                            }
                                            else if ((nodeDatas[mx, my].isEmpty && nodeDatas[mx, my].isLocked) || (!nodeDatas[mx, my].isEmpty && nodeDatas[mx, my].canMove))
                                            {
                                                return false;
                                            }
                                        }
                                        if (mx == nodeDatas.GetLength(0))
                                        {
                                            return false;
                                        }

                                        return true;
                                    }
                                }
                            }
                        }
                    }
                }
                break;
            case _Direct.RightDown:
                if (y < 6 && x < 7)
                {
                    if (wallHDatas[x, y].isEmpty || wallHDatas[x, y + 1].isEmpty)
                    {
                        if (wallHDatas[x, y].isEmpty || wallVDatas[x, y + 1].isEmpty)
                        {
                            if (wallVDatas[x, y + 1].isEmpty || wallVDatas[x - 1, y + 1].isEmpty)
                            {
                                if (wallHDatas[x, y + 1].isEmpty || wallVDatas[x - 1, y + 1].isEmpty)
                                {
                                    if (nodeDatas[x - 1, y + 1].canBeFill(x - 1, y + 1))
                                    {
                                        int my = y + 1, mx = x;
                                        for (mx = x; mx < nodeDatas.GetLength(0); mx++)
                                        {
                                            //检测右侧上面是否有墙；
                                            if (!nodeDatas[mx, my].isEmpty && !nodeDatas[mx, my].canMove || !wallHDatas[mx, my].isEmpty)
                                            {
                                                return true;
                                            }
                                            else if ((nodeDatas[mx, my].isEmpty && nodeDatas[mx, my].isLocked) || (!nodeDatas[mx, my].isEmpty && nodeDatas[mx, my].canMove))
                                            {
                                                return false;
                                            }
                                        }
                                        if (mx == nodeDatas.GetLength(0))
                                        {
                                            return false;
                                        }
                                        return true;
                                    }
                                }
                            }
                        }
                    }
                }
                break;
            default:
                break;
        }
        return canMove;
    }

    /// <summary>
    /// 面板下落，全部初始动画为为FULL_X/Y * DepositionX原值，所以setDefault设定值距离为7，故下落值 = 当前值 + 7 ；
    /// </summary>
    private void playFalling()
    {
        // Every node, spawn row included, is asked to fall toward its own current row and column,
        // using GameConst.baseCoor as origin.
        for (int i = 0; i < nodeDatas.GetLength(1); i++)
        {
            for (int j = 0; j < nodeDatas.GetLength(0); j++)
            {
                nodeDatas[j, i].falling(j, i, GameConst.baseCoor.x, GameConst.baseCoor.y);
            }
        }
    }


    /// <summary>
    /// 检测掉落是否完成，为所有Node对象调用
    /// </summary>
    /// <returns>返回是否完成</returns>
    public bool checkMoveOver()
    {
        // Scans rows 6 down to 0. Any locked cell means a move is still running. Any empty cell
        // that could still be filled from above, from the up-left or from the up-right means the
        // refill has not finished. True only when the scan finds neither.
        bool isMoveOver = false;
        int i = 0, j = 0;
        for (i = nodeDatas.GetLength(0) - 2; i >= 0; i--)
        {
            for (j = 0; j < nodeDatas.GetLength(1); j++)
            {
                if (nodeDatas[i, j].isLocked)
                {
                    return false;
                }
                if (nodeDatas[i, j].isEmpty)
                {
                    if (nodeDatas[i + 1, j].canFalling() && checkCanMove(i + 1, j, _Direct.Down))
                    {
                        return false;
                    }
                    if (j > 0 && nodeDatas[i + 1, j - 1].canFalling() && checkCanMove(i + 1, j - 1, _Direct.RightDown))
                    {
                        return false;
                    }
                    if (j < 6 && nodeDatas[i + 1, j + 1].canFalling() && checkCanMove(i + 1, j + 1, _Direct.LeftDown))
                    {
                        return false;
                    }
                }
            }
        }
        if (i == -1 && j == nodeDatas.GetLength(1))
        {
            isMoveOver = true;
        }
        return isMoveOver;
    }
    /// <summary>
    /// editor事件设置
    /// </summary>
    private void onTouchAction()
    {
        // While the button is held, the idle timer restarts and the shield follows the pointer. A
        // raycast is made only when the pointer has moved more than 10 pixels in total since the
        // last button hit, or when the chain is empty. Example: a move from (100, 100) to (104,
        // 107) is 4 + 7 = 11, so it raycasts.
        if (Input.GetMouseButton(0))
        {
            timedelayValue = 0;
            now_posx = Input.mousePosition.x;
            now_posy = Input.mousePosition.y;
            moveShield(m2DCamera.ScreenToWorldPoint(new Vector3(now_posx, now_posy, 0)));
            float moveDistance = Mathf.Abs(now_posx - last_posx) + Mathf.Abs(now_posy - last_posy);
            if (moveDistance > 10 || ClickRecordTop == 0)
            {
                Ray ray = m2DCamera.ScreenPointToRay(Input.mousePosition); // 屏幕坐标转换到射线
                RaycastHit hitinfo;
                if (Physics.Raycast(ray, out hitinfo))
                {
                    if (hitinfo.collider.gameObject.CompareTag("Button"))
                    {
                        last_posx = Input.mousePosition.x;
                        last_posy = Input.mousePosition.y;
                        // onClickDown runs only when the pointer enters a different cell, so
                        // holding still over one cell does not add it again.
                        if (now_x != hitinfo.collider.gameObject.GetComponent<MyButton>().x || now_y != hitinfo.collider.gameObject.GetComponent<MyButton>().y)
                        {
                            now_x = hitinfo.collider.gameObject.GetComponent<MyButton>().x;
                            now_y = hitinfo.collider.gameObject.GetComponent<MyButton>().y;
                            onClickDown(now_x, now_y);
                        }
                    }
                    else if (hitinfo.collider.gameObject.CompareTag("HeroTray"))
                    {
                        setDoUIOperate(true);
                    }
                }
            }
        }
        // On release the boss is hit-tested with the upper-layer camera to play its sound. A
        // pending hero-tray press is used up here and the chain is kept as it is.
        if (Input.GetMouseButtonUp(0))
        {
            Ray ray = m3DCamera.ScreenPointToRay(Input.mousePosition);
            RaycastHit hitinfo;
            if (Physics.Raycast(ray, out hitinfo))
            {
                if (hitinfo.collider.gameObject.CompareTag("Monster"))
                {
                    playBossSound(null);
                }
            }
            if (getDoUIOperate())
            {
                setDoUIOperate(false);
                return;
            }

            // The last cell is forgotten, so the next press on the same cell counts as new.
            now_x = now_y = -1;

            onClickUp();


        }

        
    }

    /// <summary>
    /// 道具点击响应函数
    /// </summary>
    private void onDaojuTouchAction()
    {
        // Linglongta takes no board tap here; its colour is applied through
        // onDaojuLinglongtaClick.
        if (currentDaojuId == DaojuID.Linglongta)
        {
            return;
        }
        if (Input.GetMouseButtonUp(0))
        {
            Ray ray = m2DCamera.ScreenPointToRay(Input.mousePosition);

            RaycastHit hitinfo;

            if (Physics.Raycast(ray, out hitinfo))
            {
                if (hitinfo.collider.gameObject.CompareTag("Button"))
                {
                    int x = hitinfo.collider.gameObject.GetComponent<MyButton>().x;
                    int y = hitinfo.collider.gameObject.GetComponent<MyButton>().y;
                    // Only non-empty cells holding a plain Element can be targeted.
                    if (nodeDatas[x, y].isEmpty || nodeDatas[x, y].GetType() != typeof(Element) || !nodeDatas[x, y].isElement())
                    {
                        return;
                    }
                    if (currentDaojuId == DaojuID.Hulu || currentDaojuId == DaojuID.Yinyangping)
                    {
                        if (daojuNode.Count == 0)
                        {
                            // In guide mode only the cell stored in guideCoor[0] is accepted. The
                            // guide is hidden, which turns isGuider off, so the second guide check
                            // in the Yinyangping branch does not run after this one passes.
                            if (isGuider)
                            {
                                if (guideCoor[0].x == x && guideCoor[0].y == y)
                                {
                                    hideGuide();
                                    guideStage++;
                                }
                                else
                                {
                                    return;
                                }
                            }
                            // The first tapped element becomes the item's target and is lit;
                            // daojuNode is emptied again once the item has been applied.
                            daojuNode.Add(nodeDatas[x, y]);
                            nodeDatas[x, y].light(true);
                            //=以下为点击成功事件
                            if (currentDaojuId == DaojuID.Hulu)
                            {
                                // Hulu uses one from stock, counts toward its mission and
                                // usedDaojuA, pauses the game, and sets the hero slot from the
                                // target's colour so the later explosion callbacks find the right
                                // skill.
                                TDGAItem.OnUse("紫金红葫芦", 1);
                                //mission fulfil need
                                Tools.fulfilMission(MissionType.UseHulu, 1);
                                layerDaoju.GetComponentInChildren<XYUIDaojuTips>().hideTips();
                                LocalData.getInstance().addDaojuHuluNum(-1);

                                usedDaojuA++;
                                XYSoundEffectControler.getInstance().playSound("hulu");

                                changeState(STAGE.PAUSA_STATG);
                                currentHeroSkillIndex = (int)Tools.getHeroColor(daojuNode[0].colorType) - 1;
                                daojuNode[0].onDaojuClick(DaojuID.Hulu, null);
                                daojuNode.Clear();


                            }
                            else if (currentDaojuId == DaojuID.Yinyangping)
                            {
                                
                                if (isGuider)
                                {
                                    if (guideCoor[0].x == x && guideCoor[0].y == y)
                                    {
                                        hideGuide();
                                        guideStage++;
                                        initGuide();
                                    }
                                    else
                                    {
                                        return;
                                    }
                                }
                                // Yinyangping follows the same order as Hulu: analytics, mission,
                                // one from stock, usedDaojuB, pause, then the node applies the
                                // effect.
                                TDGAItem.OnUse("阴阳二气瓶", 1);
                                //mission fulfil need
                                Tools.fulfilMission(MissionType.UsePingzi, 1);
                                layerDaoju.GetComponentInChildren<XYUIDaojuTips>().hideTips();
                                LocalData.getInstance().addDaojuYinyangping(-1);

                                usedDaojuB++;
                                XYSoundEffectControler.getInstance().playSound("yinyangping");

                                changeState(STAGE.PAUSA_STATG);
                                daojuNode[0].onDaojuClick(DaojuID.Yinyangping, null);
                                daojuNode.Clear();
       
                            }

                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// 用户行为
    /// </summary>
    /// <param name="worldPoint">点击的世界坐标</param>
    private void moveShield(Vector3 worldPoint)
    {
        // The shield follows the pointer only while showShield has made it visible.
        if (ShieldNode.gameObject.activeSelf)
        {
            ShieldNode.position = worldPoint;
        }
    }
    /// <summary>
    /// 当前英雄与Boss匹配则显示
    /// </summary>
    /// <param name="x">x坐标</param>
    /// <param name="y">y坐标</param>
    private void showShield(int x, int y)
    {
        // Shown when the chain starts on the boss's defence colour, 45 units above the cell, as a
        // sign that this colour does no damage.
        if (currentBoss != null && currentBoss.defenceColorType != 0 && currentBoss.defenceColorType == nodeDatas[x, y].colorType)
        {
            ShieldNode.gameObject.SetActive(true);
            ShieldNode.localPosition = nodeDatas[x, y].node.transform.localPosition + new Vector3(0, 45, 0);
        }
    }

    /// <summary>
    /// 按下并拖动到某个按钮时的处理
    /// </summary>
    /// <param name="x">当前坐标x</param>
    /// <param name="y">当前坐标y</param>
    private void onClickDown(int x, int y)
    {
        // Cells that are empty, not current, not selectable or without a colour are never added.
        if (nodeDatas[x, y].isEmpty || !nodeDatas[x, y].isCurrent || !nodeDatas[x, y].canBeSelected || nodeDatas[x, y].colorType <= 0)
        {
            return;
        }

        if (isGuider)
        {
            // In guide mode the next cell must be the guideCoor entry at the chain's current
            // length; once the chain is longer than the path, any cell is taken.
            if (guideCoor.Count == 0 || (clickRecordTop < guideCoor.Count && (guideCoor[clickRecordTop].x != x || guideCoor[clickRecordTop].y != y)))
            {
                return;
            }
        }

        // Starting a chain clears last turn's skill records, and the node's own onClick must
        // accept it. The cell is then pushed and charged, the shield check runs, and every node is
        // told the chain colour.
        if (ClickRecordTop == 0)
        {
            //清除数据
            clearHeroSkillData();
            debugX = x;
            debugY = y;
            if (nodeDatas[x, y].onClick())
            {
                currentId = nodeDatas[x, y].id;
                clickRecord[ClickRecordTop].x = x;
                clickRecord[ClickRecordTop].y = y;
                clickRecord[ClickRecordTop].id = nodeDatas[x, y].id;
                ClickRecordTop++;
                clickCallback(nodeDatas[x, y].id, true);
                showShield(x, y);
                XYSoundEffectControler.getInstance().playSound("element_");

                responseToUserAction(OperatorStep.OperatorFirst, nodeDatas[x, y], nodeDatas[x, y]);
                //元素的拖曳变色
                for (int i = 0; i < nodeDatas.GetLength(0); i++)
                {
                    for (int j = 0; j < nodeDatas.GetLength(1); j++)
                    {

                        nodeDatas[i, j].someoneOnClick(nodeDatas[x, y].colorType);
                    }
                }
            }
        }
        // Also runs right after the first cell is pushed. The pointer cell then equals the last
        // recorded cell, judgeDirect gives Center, and isBlocked returns true, so the first cell
        // is not added twice.
        if (ClickRecordTop > 0)
        {
            int operatorX = clickRecord[ClickRecordTop - 1].x;
            int operatorY = clickRecord[ClickRecordTop - 1].y;
            // A wall between the last cell and the new cell, or any non-neighbour, stops the step.
            // A style-2 cell cannot be followed by a style-1 cell.
            if (isBlocked(operatorX, operatorY, x, y))
            {
                return;
            }
            if (nodeDatas[operatorX, operatorY].skillStyle == 2 && nodeDatas[x, y].skillStyle == 1)
            {
                return;
            }
            // The cell before the last is passed along, so onDrag can tell stepping back onto it
            // from extending the chain.
            int operatorPrevX = -1;
            int operatorPrevY = -1;
            if (ClickRecordTop > 1)
            {
                operatorPrevX = clickRecord[ClickRecordTop - 2].x;
                operatorPrevY = clickRecord[ClickRecordTop - 2].y;
            }
            int resultInt = nodeDatas[x, y].onDrag(operatorX, operatorY, operatorPrevX, operatorPrevY);

            switch (resultInt)
            {
                //连上变色
                case 1:
                    currentId = nodeDatas[x, y].id;
                    for (int i = 0; i < nodeDatas.GetLength(0); i++)
                    {
                        for (int j = 0; j < nodeDatas.GetLength(1); j++)
                        {
                            nodeDatas[i, j].someoneOnClick(nodeDatas[x, y].colorType);
                        }
                    }

                    // The line is drawn on the previous cell's button toward the new one before
                    // the push. The sound is given the new length, so its pitch rises as the chain
                    // grows.
                    buttons[operatorX, operatorY].GetComponent<MyButton>().ShowConnectLine(x, y);
                    clickRecord[ClickRecordTop].x = x;
                    clickRecord[ClickRecordTop].y = y;
                    clickRecord[ClickRecordTop].id = nodeDatas[x, y].id;
                    ClickRecordTop++;
                    clickCallback(nodeDatas[x, y].id, true);
               
                    XYSoundEffectControler.getInstance().playSound("element_", clickRecordTop);
                    //不是英雄键，是否显示技能值，是否偏移大小。是否高亮
                    responseToUserAction(OperatorStep.OperatorAdd, nodeDatas[x, y], nodeDatas[operatorX, operatorY]);
                    break;

                //连上删除
                case 2:
                    // Backtracking pops the last cell. Its damage was already undone by the cell's
                    // onDrag, before it returned 2.
                    ClickRecordTop--;
                    if (ClickRecordTop > 0)
                    {
                        int lastX = clickRecord[ClickRecordTop - 1].x;
                        int lastY = clickRecord[ClickRecordTop - 1].y;
                        currentId = nodeDatas[lastX, lastY].id;

                        // Hides the outgoing line of the cell that is now last, the one that
                        // pointed at the popped cell.
                        buttons[lastX, lastY].GetComponent<MyButton>().HideConnectLine();

                    }
                    for (int i = 0; i < nodeDatas.GetLength(0); i++)
                    {
                        for (int j = 0; j < nodeDatas.GetLength(1); j++)
                        {
                            nodeDatas[i, j].someoneOnClick(nodeDatas[x, y].colorType);
                        }
                    }
                    XYSoundEffectControler.getInstance().playSound("element_", clickRecordTop);
                    // For a step back, firstNode is the cell returned to and secondNode is the
                    // popped cell, which responseToUserAction needs in order to undo its bomb and
                    // skill effects.
                    responseToUserAction(OperatorStep.OperatorMin, nodeDatas[x, y], nodeDatas[operatorX, operatorY]);
                    break;
                case -1:
                    break;
                default:
                    Debug.LogError("wrong element onDrag() result:" + resultInt);
                    break;
            }

        }

    }

    /// <summary>
    /// 从事件差，规则为点击之后处理，如果直接进行下之后就跳过检查，如果存在点击则继续进行，故检查次数2次因为多加初始一个数据。
    /// </summary>
    private void onClickUp()
    {
        //停止連線動畫
        XYAnimationControler.getInstance().stopComboAnimation(transform.FindChild("GuidePanel").FindChild("combo").gameObject);
        // In guide mode a chain that covers the whole path moves the guide on. A shorter one is
        // dropped by setting the field to 0 and the same step is replayed with clear false, which
        // keeps the current path.
        ShieldNode.gameObject.SetActive(false);
        if (isGuider)
        {
            if (clickRecordTop >= guideCoor.Count)
            {
                guideStage++;
                hideGuide();
            }
            else
            {
                clickRecordTop = 0;
                initGuide(false);
                return;
            }
        }
        //改到消除之后显示tag
        if (ClickRecordTop > 2)
        {
            if(ClickRecordTop >=6 && ClickRecordTop <= 7)
            {
                XYSoundEffectControler.getInstance().playSound("good");
                XYUIEventControler.getInstance().showTips("good");
            }
            else if(ClickRecordTop >=8 && ClickRecordTop <= 9)
            {
                XYSoundEffectControler.getInstance().playSound("great");
                XYUIEventControler.getInstance().showTips("great");    
            }
            else if(ClickRecordTop >=10 && ClickRecordTop<= 12)
            {
                XYSoundEffectControler.getInstance().playSound("excellent");
                XYUIEventControler.getInstance().showTips("excellent");    
            }
            else if(ClickRecordTop >=13 && ClickRecordTop <= 15)
            {
                XYSoundEffectControler.getInstance().playSound("amazing");
                XYUIEventControler.getInstance().showTips("amazing");
            }else if(ClickRecordTop >=16)
            {
                XYSoundEffectControler.getInstance().playSound("unbelievable");
                XYUIEventControler.getInstance().showTips("unbelievable");
            }
            
            // Cells a triggered bomb has encircled are appended to the chain record, so the loop
            // below explodes them with the chain. clickRecord has room for 49 cells, one per board
            // cell.
            for (int i = 0; i < GameConst.bombArr.Count; i++)
            {
                Node bobmItem = GameConst.bombArr[i] as Node;
                if (!bobmItem.isEmpty && bobmItem.isEncircle)
                {
                    clickRecord[ClickRecordTop] = new ButtonCoor(bobmItem.x, bobmItem.y);
                    ClickRecordTop++;
                }
            }
            if (heroArray[currentHeroSkillIndex].getHeroExist())
            {
                // The hero's skill progress is read back from the fill amount of its skill bar.
                skillArray[currentHeroSkillIndex].currentExp = skillArray[currentHeroSkillIndex].usSkillObjReal.transform.Find("SkillBG1").GetComponent<UI2DSprite>().fillAmount;
            }
            ClearBombJust(false);
        }
        else
        {
            // A chain of one or two cells plays a short sound, and ClearBombJust(true) cancels the
            // damage and skill progress of any bomb it had set off.
            if(clickRecordTop <3 && clickRecordTop != 0)
            {
                XYSoundEffectControler.getInstance().playSound("element_", 6f);
            }
            ClearBombJust(true);
        }
        //----这样设计是获取到经验值后-炸弹与钻石计算加经后Boss图标宽度确定，如果初始后会有位置变动。
       
        for (int i = 0; i < ClickRecordTop; i++)
        {
            int x = clickRecord[i].x;
            int y = clickRecord[i].y;
            buttons[x, y].GetComponent<MyButton>().HideConnectLine();
            responseToUserAction(OperatorStep.OperatorUp, nodeDatas[x, y], nodeDatas[x, y]);
            if (ClickRecordTop > 2)
            {
                if (nodeDatas[x,y].GetType() == typeof(Element))
                {
                    selectedQueue.Enqueue(nodeDatas[x, y]);
                }
                nodeDatas[x, y].explosion();
            }
        }

        //消除结束后执行爆炸效果
        if (selectedQueue.Count > 0)
        {
            // Sets the countdown that animationExplosionEndCallback uses to spot the last
            // explosion.
            selectedQueueCount = selectedQueue.Count;

            //播放血条动画
            XYAnimationControler.getInstance().playBloodBarAnimation(selectedQueueCount, false);
            
            
            XYAnimationControler.getInstance().playExploreAnimation(1);
        }

        clearThePanel();
        // A valid chain uses one move, advances the AI counters and saves the blood left as the
        // new remainder. If it went to zero or below, the boss's blood is set to it so operateBoss
        // sees the death. With no elements queued there is nothing to animate, so the state goes
        // straight to BOSS_STAGE.
        if (ClickRecordTop > 2)
        {
            Panel.getInstance().Moves_n--;

            //ct operate
            if (arroundEatStepInterval != 0)
            {
                arroundEatStepRecord++;
            }
            if (multiEatStepInterval != 0)
            {
                multiEatStepRecord++;
            }
            

            ClickRecordTop = 0;
            int sumRemain = Panel.getInstance().BloodRemain;
            //没有大于的话
            if (sumRemain > 0)
            {
                currentRemainBlood = Panel.getInstance().BloodRemain;
                currentSumHurt = 0;
            }
            else
            {
                if (currentBoss != null)
                {
                    currentBoss.blood = sumRemain;
                }
                currentRemainBlood = sumRemain;
                currentSumHurt = 0;
            }
            
            if (selectedQueue.Count == 0)
            {
                changeState(STAGE.BOSS_STAGE);
            }
            else
            {
                changeState(STAGE.ATTACK_STAGE);
            }
        }
        else
        {
            // A short chain is undone from its top down: each undo runs before the length drops,
            // so it takes back the same tiered value its cell added. The blood bar is then set
            // back to the saved remainder, and lock animations are stopped.
            int _clickRecordTop = clickRecordTop;
            for (int i = 0; i < _clickRecordTop; i++)
            {
                undoClickCallback();
                ClickRecordTop--;
            }
            Panel.getInstance().BloodRemain = currentRemainBlood;
            ClickRecordTop = 0;
            currentRemainBlood = Panel.getInstance().BloodRemain;
            currentSumHurt = 0;
            //动画隐藏
            for (int i=0;i<skillColorRecord.Count;i++)
            {
                XYSpineAnimationControler.getInstance().stopLockAnimation(Tools.getHeroName(skillColorRecord[i]));
            }
            skillColorRecord.Clear();
            
            changeState(STAGE.PLAY_STAGE);
        }

    }

    /// <summary>
    /// 清扫面板，主要用于消除结束后执行
    /// </summary>
    public void clearThePanel()
    {
        // Resets the selection, encircle and skill-used flags and the full white tint on every
        // non-empty node and on wrapped inner nodes. A node without a GameObject is logged by its
        // coordinates.
        for (int i = 0; i < nodeDatas.GetLength(0); i++)
        {
            for (int j = 0; j < nodeDatas.GetLength(1); j++)
            {
                if (!nodeDatas[i, j].isEmpty)
                {
                    if (nodeDatas[i, j].isSelected)
                    {
                        nodeDatas[i, j].unLight(false);
                    }
                    if (nodeDatas[i, j].innerNode != null)
                    {
                        nodeDatas[i, j].innerNode.isCurrent = true;
                        nodeDatas[i, j].innerNode.isSelected = false;
                        nodeDatas[i, j].innerNode.unLight(false);
                        nodeDatas[i, j].innerNode.node.GetComponent<UI2DSprite>().color = new Color(1f, 1f, 1f, 1f);
                    }
                    nodeDatas[i, j].isCurrent = true;
                    nodeDatas[i, j].isSelected = false;
                    
                    nodeDatas[i, j].isEncircle = false;
                    nodeDatas[i, j].isSkillUsed = false;
           
                    if (nodeDatas[i, j].node != null)
                    {
                        nodeDatas[i, j].node.GetComponent<UI2DSprite>().color = new Color(1f, 1f, 1f, 1f);
                    }
                    else
                    {
                        Debug.LogError(nodeDatas[i, j].x + "" + nodeDatas[i, j].y);
                    }
                }
            }
        }
    }
    /// <summary>
    /// 爆炸计算，通过X和Y此方法市通过寻找相邻位置进行计算，与传入方法不同
    /// </summary>
    /// <param name="x"></param>
    /// <param name="y"></param>
    public void explosion(int x, int y, int hurt)
    {
        // Hits the four straight neighbours, or the wall between, in the order below, above, left
        // and right. A neighbour outside the board is skipped, except on the right side where y ==
        // 6 sends the hit to the wallVDatas[x, 7] slot.
        if (wallHDatas[x, y].isEmpty)
        {
            if (x > 0)
            {
                nodeDatas[x - 1, y].hurt(hurt);
            }
        }
        else
        {
            wallHDatas[x, y].hurt(hurt);
        }
        if (wallHDatas[x + 1, y].isEmpty)
        {
            if (x < 6)
            {
                nodeDatas[x + 1, y].hurt(hurt);
            }
        }
        else
        {
            wallHDatas[x + 1, y].hurt(hurt);
        }
        if (wallVDatas[x, y].isEmpty)
        {
            if (y > 0)
            {
                nodeDatas[x, y - 1].hurt(hurt);
            }
        }
        else
        {
            wallVDatas[x, y].hurt(hurt);
        }
        if (y < 6 && wallVDatas[x, y + 1].isEmpty)
        {
            nodeDatas[x, y + 1].hurt(hurt);
        }
        else
        {
            wallVDatas[x, y + 1].hurt(hurt);
        }
    }



    #region-new guide

    /// <summary>
    /// Click handler of the full-screen guide card: clears the board tint, removes the card and
    /// moves to the next guide step.
    /// </summary>
    private void goal_Guide(GameObject obj)
    {

        clearThePanel();

        Destroy(obj);
        guideStage++;
        hideGuide();
        initGuide(true);

    }
    /// <summary>
    /// 初始化引导的路径
    /// </summary>
    private void initGuide(bool clear = true)
    {
        // Each block below applies only when the saved guide stage and the level number match;
        // guideStage counts steps within the level, and a default case closes the guide. With
        // clear true a step rebuilds its path and pointer; with false it only re-tints the board
        // and replays the pointer.
        if (LocalData.getInstance().getCurrentGuideStage() == 1 && currentLevel == 1)
        {
            switch (guideStage)
            {
                case 0:
                    // Step 0 shows the goal card near the top. Its (-1, -1) entry is a
                    // placeholder, so guideCoor is not empty while the card is up and onClickDown
                    // accepts no cell.
                    isGuider = true;
                    //添加的提式信息，包括第一步引导图
                    if (clear)
                    {
                        transform.root.FindChild("GuidePanel").FindChild("GuideCover").GetComponent<UI2DSprite>().sprite2D = ResControler.getInstance().getSprite("guider/guide_goal", "guide_goal");
                        guidePrefab = Resources.Load("Prefab/XYUI_Guider", typeof(GameObject)) as GameObject;
                        guidePrefab.GetComponent<BoxCollider>().size = new Vector3(300, 100, 0f);
                        guiderObj = Instantiate(guidePrefab) as GameObject;
                        guiderObj.transform.parent = transform.root.FindChild("GuidePanel");
                        guiderObj.transform.localPosition = new Vector3(0f, 530, 0f);

                        guidePath.Add(new Vector3(0f, 530, 0f));
                        guiderObj.transform.localScale = Vector3.one;
                        guideCoor.Add(new ButtonCoor(-1, -1));
                        XYAnimationControler.getInstance().guidePointAnimation(guiderObj);
                        UIEventListener.Get(guiderObj).onClick = goal_Guide;
                    }
                    break;
                case 1:
                    isGuider = true;
                    // Every board cell except the three on the path is dimmed to 0.6 grey at 0.65
                    // alpha; the path cells get their lines hidden and are unlit.
                    for (int i=0;i<7;i++)
                    {
                        for (int j=0;j<7;j++)
                        {
                            if (i==4 && (j==2 ||j==3||j==4))
                            {
                                continue;
                            }
                            nodeDatas[i, j].node.GetComponent<UI2DSprite>().color = new Color(0.6f, 0.6f, 0.6f, 0.65f);  
                        }
                    }
                    //--new guide
                    buttons[4, 2].GetComponent<MyButton>().HideConnectLine();
                    buttons[4, 3].GetComponent<MyButton>().HideConnectLine();
                    buttons[4, 4].GetComponent<MyButton>().HideConnectLine();

                    nodeDatas[4, 2].unLight(false);
                    nodeDatas[4, 3].unLight(false);
                    nodeDatas[4, 4].unLight(false);
                    // The path is the row-4 cells (4,2), (4,3), (4,4), in the order onClickDown
                    // demands; the pointer walks along them.
                    if (clear)
                    {
                        guidePath.Clear();
                        guideCoor.Clear();
                        guidePath.Add(nodeDatas[4, 2].node.transform.localPosition);
                        guidePath.Add(nodeDatas[4, 3].node.transform.localPosition);
                        guidePath.Add(nodeDatas[4, 4].node.transform.localPosition);
                        guideCoor.Add(new ButtonCoor(4, 2));
                        guideCoor.Add(new ButtonCoor(4, 3));
                        guideCoor.Add(new ButtonCoor(4, 4));
                        
                        guidePrefab = Resources.Load("Prefab/XYUI_Guider2", typeof(GameObject)) as GameObject;
                        guiderObj = Instantiate(guidePrefab) as GameObject;
                        guiderObj.transform.parent = layerNode;
                        guiderObj.GetComponent<UI2DSprite>().depth = 1000;
                        guiderObj.transform.localScale = Vector3.one;
                    }
                    guiderObj.transform.localPosition = guidePath[0];

                      XYAnimationControler.getInstance().guideMoveAnimation(guiderObj, guidePath.ToArray());
                    break;
                case 2:
                    isGuider = true;
                    for (int i = 0; i < 7; i++)
                    {
                        for (int j = 0; j < 7; j++)
                        {
                            if (i == 3 && (j == 1 || j == 2))
                            {
                                continue;
                            }
                            if (i == 4 && (j == 3 || j == 4))
                            {
                                continue;
                            }
                            nodeDatas[i, j].node.GetComponent<UI2DSprite>().color = new Color(0.6f, 0.6f, 0.6f, 0.65f);
                        }
                    }
                    //--new guide
                    buttons[3, 1].GetComponent<MyButton>().HideConnectLine();
                    buttons[3, 2].GetComponent<MyButton>().HideConnectLine();
                    buttons[4, 3].GetComponent<MyButton>().HideConnectLine();
                    buttons[4, 4].GetComponent<MyButton>().HideConnectLine();

                    nodeDatas[3, 1].unLight(false);
                    nodeDatas[3, 2].unLight(false);
                    nodeDatas[4, 3].unLight(false);
                    nodeDatas[4, 4].unLight(false);
                    if (clear)
                    {
                        guidePath.Clear();
                        guideCoor.Clear();
                        guidePath.Add(nodeDatas[3, 1].node.transform.localPosition);
                        guidePath.Add(nodeDatas[3, 2].node.transform.localPosition);
                        guidePath.Add(nodeDatas[4, 3].node.transform.localPosition);
                        guidePath.Add(nodeDatas[4, 4].node.transform.localPosition);
                        guideCoor.Add(new ButtonCoor(3, 1));
                        guideCoor.Add(new ButtonCoor(3, 2));
                        guideCoor.Add(new ButtonCoor(4, 3));
                        guideCoor.Add(new ButtonCoor(4, 4));
                        // Reuses the second pointer prefab loaded in step 1. The earlier pointer
                        // was destroyed by hideGuide when step 1 finished.
                        guiderObj = Instantiate(guidePrefab) as GameObject;
                        guiderObj.transform.parent = layerNode;
                        guiderObj.GetComponent<UI2DSprite>().depth = 1000;
                        guiderObj.transform.localScale = Vector3.one;
                    }
                    guiderObj.transform.localPosition = guidePath[0];
                    XYAnimationControler.getInstance().guideMoveAnimation(guiderObj, guidePath.ToArray());
                    break; 
                default:
                    // Passing the last step records the level-6 progress for analytics and saves
                    // the next guide stage, so the guide is not shown again.
                    XYTalkingData.getInstance().updateLevel(6);
                    LocalData.getInstance().addCurrentGuideStage();
                    clearThePanel();
                    hideGuide();
                    break;
            }
              return;
        }

            

         if (LocalData.getInstance().getCurrentGuideStage() == 3 && currentLevel == 2)
        {
            switch (guideStage)
            {
                //点击葫芦
                case 0:
                    // Level 2 points at the Hulu item button. The pointer is placed by the
                    // button's world position and moved 50 units down in local space. The (0, 0)
                    // entry is a placeholder, so the path is not empty.
                    transform.root.FindChild("GuidePanel").FindChild("GuideCover").GetComponent<UI2DSprite>().sprite2D = ResControler.getInstance().getSprite("guider/guide_daojuHulu", "guide_daojuHulu");
                
                    isGuider = true;
				if (clear) {
					for (int i = 0; i < 7; i++) {
						for (int j = 0; j < 7; j++) {
							nodeDatas[i, j].node.GetComponent<UI2DSprite> ().color = new Color (0.6f, 0.6f, 0.6f, 0.65f);
						}
					}
                        guidePath.Clear();
                        guideCoor.Clear();
						guidePrefab = Resources.Load ("Prefab/XYUI_Guider2", typeof(GameObject)) as GameObject;
						guiderObj = Instantiate (guidePrefab) as GameObject;

						guiderObj.transform.parent = transform.root.FindChild ("GuidePanel").FindChild ("GuideCover");
						guideCoor.Add (new ButtonCoor (0, 0));


						guiderObj.GetComponent<UI2DSprite> ().depth = 1000;
						guiderObj.transform.localScale = Vector3.one;

						//层级关系
						guiderObj.transform.position = layerDaoju.FindChild ("hulu").position;
						guiderObj.transform.localPosition += new Vector3 (0, -50, 0);
						guidePath.Add (guiderObj.transform.position);
						isLocalPath = false;
						XYAnimationControler.getInstance ().guidePointAnimation (guiderObj);
					}
                    break;
                case 1:  
                    // After the item is picked, only cell (2, 3) is shown at full colour and it
                    // becomes the one cell onDaojuTouchAction accepts.
                    transform.root.FindChild("GuidePanel").FindChild("GuideCover").GetComponent<UI2DSprite>().sprite2D = null;
                    isGuider = true;
                    nodeDatas[2, 3].node.GetComponent<UI2DSprite>().color = new Color(1f, 1f, 1f, 1f);
                    if (clear)
                    { 
                        guidePath.Clear();
                        guideCoor.Clear();

                        guidePath.Add(nodeDatas[2, 3].node.transform.localPosition);
                        guideCoor.Add(new ButtonCoor(2, 3));
                        guiderObj = Instantiate(guidePrefab) as GameObject;
                        guiderObj.transform.parent = layerNode;
                        guiderObj.GetComponent<UI2DSprite>().depth = 1000;
                        guiderObj.transform.localScale = Vector3.one;
                    }
                    guiderObj.transform.localPosition = guidePath[0];
                    isLocalPath = true;
                    XYAnimationControler.getInstance().guidePointAnimation(guiderObj);
                    break; 
                default:
                    clearThePanel();
                    hideGuide();
                    LocalData.getInstance().addCurrentGuideStage();
                    break;
            }
              return;
        }


         if (LocalData.getInstance().getCurrentGuideStage() == 4 && currentLevel == 4)
         {
             switch (guideStage)
             {
                 case 0:
                     isGuider = true;
                     // Column 3, rows 6, 5 and 4, stay lit and form the path, traced from the top
                     // row downward.
                     for (int i=0;i<7;i++)
                     {
                         for (int j=0;j<7;j++)
                         {
                             if (j == 3)
                             {
                                 if (i == 6 || i == 5 || i == 4)
                                 {
                                     nodeDatas[i, j].node.GetComponent<UI2DSprite>().color = new Color(1f, 1f, 1f, 1f);
                                     continue;
                                 }
                             }
                             nodeDatas[i, j].node.GetComponent<UI2DSprite>().color = new Color(0.6f, 0.6f, 0.6f, 0.65f);  
                         }   
                     }
                     buttons[6, 3].GetComponent<MyButton>().HideConnectLine();
                     buttons[5, 3].GetComponent<MyButton>().HideConnectLine();
                     buttons[4, 3].GetComponent<MyButton>().HideConnectLine();

                     nodeDatas[6, 3].unLight(false);
                     nodeDatas[5, 3].unLight(false);
                     nodeDatas[4, 3].unLight(false);
                     if (clear)
                     {
                         guidePath.Clear();
                         guideCoor.Clear();
                         guidePath.Add(nodeDatas[6, 3].node.transform.localPosition);
                         guidePath.Add(nodeDatas[5, 3].node.transform.localPosition);
                         guidePath.Add(nodeDatas[4, 3].node.transform.localPosition);
                         guideCoor.Add(new ButtonCoor(6, 3));
                         guideCoor.Add(new ButtonCoor(5, 3));
                         guideCoor.Add(new ButtonCoor(4, 3));
                         guidePrefab = Resources.Load("Prefab/XYUI_Guider2", typeof(GameObject)) as GameObject;
                         guiderObj = Instantiate(guidePrefab) as GameObject;
                         guiderObj.transform.parent = layerNode;
                         guiderObj.GetComponent<UI2DSprite>().depth = 1000;
                         guiderObj.transform.localScale = Vector3.one;
                     }
                     guiderObj.transform.localPosition = guidePath[0];
                     XYAnimationControler.getInstance().guideMoveAnimation(guiderObj, guidePath.ToArray());
                     break; 
                 default:
                     clearThePanel();
                     hideGuide();
                     LocalData.getInstance().addCurrentGuideStage();
                     break;
             }
              return;
        }


         if (LocalData.getInstance().getCurrentGuideStage() == 6 && currentLevel == 6)
         {
                switch (guideStage)
                {
                    case 0:
                        isGuider = true;
                        // Step 0 shows the skill-change card near the bottom of the screen at
                        // depth 10, closed through goal_Guide.
                        if (clear)
                        {
                            transform.root.FindChild("GuidePanel").FindChild("GuideCover").GetComponent<UI2DSprite>().sprite2D = ResControler.getInstance().getSprite("guider/changeSkillGuide", "changeSkillGuide");
                            guidePrefab = Resources.Load("Prefab/XYUI_Guider", typeof(GameObject)) as GameObject;
                            guiderObj = Instantiate(guidePrefab) as GameObject;

                            guiderObj.transform.parent = transform.root.FindChild("GuidePanel");
                         
                            guiderObj.transform.localPosition = new Vector3(0, -515, 0);
                            guiderObj.GetComponent<UI2DSprite>().depth = 10;
                            guidePath.Add(new Vector3(0, -515, 0));
                            guiderObj.transform.localScale = Vector3.one;
                            guideCoor.Add(new ButtonCoor(-1, -1));
                            XYAnimationControler.getInstance().guidePointAnimation(guiderObj);
                            UIEventListener.Get(guiderObj).onClick = goal_Guide;
                        }
                        break;
                    case 1:
                        isGuider = true;
                        // Only cells (2, 3) and (3, 3) are set to full colour here; the other
                        // cells keep their current tint.
                        for (int i = 0; i < 7; i++)
                        {
                            for (int j = 0; j < 7; j++)
                            {
                                if (j == 3)
                                {
                                    if (i == 2 || i == 3)
                                    {
                                        nodeDatas[i, j].node.GetComponent<UI2DSprite>().color = new Color(1f, 1f, 1f, 1f);
                                        continue;
                                    }
                                }
                            }
                        }
                        //--new guide
                        buttons[3, 3].GetComponent<MyButton>().HideConnectLine();
                        buttons[2, 3].GetComponent<MyButton>().HideConnectLine();

                        nodeDatas[3, 3].unLight(false);
                        nodeDatas[2, 3].unLight(false);
                        if (clear)
                        {
                            guidePath.Clear();
                            guideCoor.Clear();
                            guidePath.Add(nodeDatas[2, 3].node.transform.localPosition);
                            guidePath.Add(nodeDatas[3, 3].node.transform.localPosition);
                            guideCoor.Add(new ButtonCoor(2, 3));
                            guideCoor.Add(new ButtonCoor(3, 3));
                            guidePrefab = Resources.Load("Prefab/XYUI_Guider2", typeof(GameObject)) as GameObject;
                            guiderObj = Instantiate(guidePrefab) as GameObject;
                            guiderObj.transform.parent = layerNode;
                            guiderObj.GetComponent<UI2DSprite>().depth = 1000;
                            guiderObj.transform.localScale = Vector3.one;
                        }
                        guiderObj.transform.localPosition = guidePath[0];
                        XYAnimationControler.getInstance().guideMoveAnimation(guiderObj, guidePath.ToArray());
                        break; 
                    default:
                        hideGuide();
                        LocalData.getInstance().addCurrentGuideStage();
                        break;
                }
              return;
        }

        if (LocalData.getInstance().getCurrentGuideStage() == 8 && currentLevel == 15)
         {
             switch (guideStage)
             {
                 case 0:
                     isGuider = true;
                     transform.root.FindChild("GuidePanel").FindChild("GuideCover").GetComponent<UI2DSprite>().sprite2D = ResControler.getInstance().getSprite("guider/guide_daoju_yinyangping", "guide_daoju_yinyangping");
                     if (clear)
                     {
                         for (int i = 0; i < 7; i++)
                         {
                             for (int j = 0; j < 7; j++)
                             {
                                 if (!nodeDatas[i, j].isEmpty)
                                 {
                                     nodeDatas[i, j].node.GetComponent<UI2DSprite>().color = new Color(0.6f, 0.6f, 0.6f, 0.65f);
                                 }
                             }
                         }
                         guidePath.Clear();
                         guideCoor.Clear();
                         guidePrefab = Resources.Load("Prefab/XYUI_Guider2", typeof(GameObject)) as GameObject;
                         // An existing pointer is reused and only moved onto the Yinyangping
                         // button.
                         if (guiderObj == null)
                         {
                             guiderObj = Instantiate(guidePrefab) as GameObject;
                             guiderObj.transform.parent = transform.root.FindChild("GuidePanel");
                             guiderObj.GetComponent<UI2DSprite>().depth = 1000;
                             guiderObj.transform.localScale = Vector3.one;
                         }
                         guideCoor.Add(new ButtonCoor(0, 0));
                         //层级关系
                         guiderObj.transform.position = layerDaoju.FindChild("yinyangping").position;
                         guiderObj.transform.localPosition += new Vector3(0, -50, 0);
                         guidePath.Add(guiderObj.transform.position);
                         isLocalPath = false;
                         XYAnimationControler.getInstance().guidePointAnimation(guiderObj);

                     }
                     break;
                 case 1:
                     isGuider = true;
                     isLocalPath = true;
                     transform.root.FindChild("GuidePanel").FindChild("GuideCover").GetComponent<UI2DSprite>().sprite2D = null;
                     nodeDatas[4, 4].node.GetComponent<UI2DSprite>().color = new Color(1f, 1f, 1f, 1f);
                     if (clear)
                     {
                         guidePath.Clear();
                         guideCoor.Clear();
                         guidePath.Add(nodeDatas[4, 4].node.transform.localPosition);
                         guideCoor.Add(new ButtonCoor(4, 4));
                        
                         // The item pointer is replaced by a new one placed on board cell (4, 4).
                         if (guiderObj != null)
                         {
                             Destroy(guiderObj);
                         }
                         guiderObj = Instantiate(guidePrefab) as GameObject;
                         guiderObj.transform.parent = layerNode;
                         guiderObj.GetComponent<UI2DSprite>().depth = 1000;
                         guiderObj.transform.localScale = Vector3.one;
                     }
                     guiderObj.transform.localPosition = guidePath[0];
                     XYAnimationControler.getInstance().guidePointAnimation(guiderObj);
                     break; 
                 default:
                     clearThePanel();
                     hideGuide();
                     LocalData.getInstance().addCurrentGuideStage();
                     break;
             }
              return;
        }
         if (LocalData.getInstance().getCurrentGuideStage() == 9 && currentLevel == 18)
         {
             switch (guideStage)
             {
                 case 0:
                     isGuider = true;
                     // Level 18 points at the Linglongta button the same way the other item steps
                     // do.
                     transform.root.FindChild("GuidePanel").FindChild("GuideCover").GetComponent<UI2DSprite>().sprite2D = ResControler.getInstance().getSprite("guider/guide_daoju_linglongta", "guide_daoju_linglongta");
                     if (clear)
                     {
                         for (int i = 0; i < 7; i++)
                         {
                             for (int j = 0; j < 7; j++)
                             {
                                 if (!nodeDatas[i, j].isEmpty)
                                 {
                                     nodeDatas[i, j].node.GetComponent<UI2DSprite>().color = new Color(0.6f, 0.6f, 0.6f, 0.65f);
                                 }
                             }
                         }
                         guidePath.Clear();
                         guideCoor.Clear();
                         guidePrefab = Resources.Load("Prefab/XYUI_Guider2", typeof(GameObject)) as GameObject;
                         if (guiderObj == null)
                         {
                             guiderObj = Instantiate(guidePrefab) as GameObject;
                             guiderObj.transform.parent = transform.root.FindChild("GuidePanel");
                             guiderObj.GetComponent<UI2DSprite>().depth = 1000;
                             guiderObj.transform.localScale = Vector3.one;
                         }
                         guideCoor.Add(new ButtonCoor(0, 0));
                         //层级关系
                         guiderObj.transform.position = layerDaoju.FindChild("linglongta").position;
                         guiderObj.transform.localPosition += new Vector3(0, -50, 0);
                         guidePath.Add(guiderObj.transform.position);
                         isLocalPath = false;
                         XYAnimationControler.getInstance().guidePointAnimation(guiderObj);

                     }
                     break;
                 default:
                         clearThePanel();
                         hideGuide();
                     break;
             }
              return;
        }

         if (LocalData.getInstance().getCurrentGuideStage() == 10 && currentLevel == 20)
         {
             switch (guideStage)
             {
                 case 0:
                     isGuider = true;
                     transform.root.FindChild("GuidePanel").FindChild("GuideCover").GetComponent<UI2DSprite>().sprite2D = ResControler.getInstance().getSprite("guider/guide_daoju_huangjinsheng", "guide_daoju_huangjinsheng");
                     if (clear)
                     {
                         for (int i = 0; i < 7; i++)
                         {
                             for (int j = 0; j < 7; j++)
                             {
                                 if (!nodeDatas[i, j].isEmpty)
                                 {
                                     nodeDatas[i, j].node.GetComponent<UI2DSprite>().color = new Color(0.6f, 0.6f, 0.6f, 0.65f);
                                 }
                             }
                         }
                         guidePath.Clear();
                         guideCoor.Clear();
                         guidePrefab = Resources.Load("Prefab/XYUI_Guider2", typeof(GameObject)) as GameObject;
                         if (guiderObj == null)
                         {
                             guiderObj = Instantiate(guidePrefab) as GameObject;
                             guiderObj.transform.parent = transform.root.FindChild("GuidePanel");
                             guiderObj.GetComponent<UI2DSprite>().depth = 1000;
                             guiderObj.transform.localScale = Vector3.one;
                         }
                         guideCoor.Add(new ButtonCoor(0, 0));
                         //层级关系
                         guiderObj.transform.position = layerDaoju.FindChild("huangjinsheng").position;
                         guiderObj.transform.localPosition += new Vector3(0, -50, 0);
                         guidePath.Add(guiderObj.transform.position);
                         isLocalPath = false;
                         XYAnimationControler.getInstance().guidePointAnimation(guiderObj);

                     }
                     break;
                 default:
                     // Closing this guide restores every non-empty cell to full colour before
                     // clearing the board state.
                     for (int i = 0; i < 7; i++)
                     {
                         for (int j = 0; j < 7; j++)
                         {
                             if (!nodeDatas[i, j].isEmpty)
                             {
                                 nodeDatas[i, j].node.GetComponent<UI2DSprite>().color = new Color(1f, 1f, 1f, 1f);
                             }
                         }
                     }
                     clearThePanel();
                     hideGuide();
                     LocalData.getInstance().addCurrentGuideStage();
                     break;
             }
              return;
        }

         if (LocalData.getInstance().getCurrentGuideStage() == 11 && currentLevel == 22)
         {
             switch (guideStage)
             {
                 case 0:
                     isGuider = true;
                     transform.root.FindChild("GuidePanel").FindChild("GuideCover").GetComponent<UI2DSprite>().sprite2D = ResControler.getInstance().getSprite("guider/guide_daoju_bajiaoshan", "guide_daoju_bajiaoshan");
                     if (clear)
                     {
                         for (int i = 0; i < 7; i++)
                         {
                             for (int j = 0; j < 7; j++)
                             {
                                 if (!nodeDatas[i, j].isEmpty)
                                 {
                                     nodeDatas[i, j].node.GetComponent<UI2DSprite>().color = new Color(0.6f, 0.6f, 0.6f, 0.65f);
                                 }
                             }
                         }
                         guidePath.Clear();
                         guideCoor.Clear();
                         guidePrefab = Resources.Load("Prefab/XYUI_Guider2", typeof(GameObject)) as GameObject;
                         if (guiderObj == null)
                         {
                             guiderObj = Instantiate(guidePrefab) as GameObject;
                             // This pointer is parented to the item layer instead of the guide
                             // panel.
                             guiderObj.transform.parent = layerDaoju;
                             guiderObj.GetComponent<UI2DSprite>().depth = 1000;
                             guiderObj.transform.localScale = Vector3.one;
                         }
                         guideCoor.Add(new ButtonCoor(0, 0));
                         //层级关系
                         guiderObj.transform.position = layerDaoju.FindChild("bajiaoshan").position;
                         guiderObj.transform.localPosition += new Vector3(0, -50, 0);
                         guidePath.Add(guiderObj.transform.position);
                         isLocalPath = false;
                         XYAnimationControler.getInstance().guidePointAnimation(guiderObj);
                     }
                     break;
                     default:
                         clearThePanel();
                         hideGuide();
                         LocalData.getInstance().addCurrentGuideStage();
                     break;
             }
              return;
        }
    }
    /// <summary>
    /// Called after 3 idle seconds in guide mode: the pointer goes back to the start of the path
    /// and walks it again if the path has more than one point.
    /// </summary>
    private void showGuide()
    {
        if (isLocalPath)
        {
            guiderObj.transform.localPosition = guidePath[0];
        }
        else
        {
            guiderObj.transform.position = guidePath[0];
        }
        if (guidePath.Count > 1)
        {
            XYAnimationControler.getInstance().guideMoveAnimation(guiderObj, guidePath.ToArray());
        }
    }
    /// <summary>
    /// Ends guide mode and removes the pointer. With isGuider false, Update goes back to the normal
    /// hint and shuffle checks until initGuide sets it again.
    /// </summary>
    private void hideGuide()
    {
        transform.root.FindChild("GuidePanel").FindChild("GuideCover").GetComponent<UI2DSprite>().sprite2D = null;
        isGuider = false;
        if (guiderObj != null)
        {
            Destroy(guiderObj);
        }
        
    }
    /// <summary>
    /// XYAIControler.getTipsNode finds a playable group; three or more nodes mean a move exists.
    /// With isTips false it only answers that question, as Update uses it. A wrapping monster
    /// animates its inner node.
    /// </summary>
    protected bool showTips(bool isTips = true)
    {
        List<Node> tipsList = XYAIControler.getInstance().getTipsNode(nodeDatas);
        if (tipsList.Count >= 3)
        {
            if (isTips)
            {
            for (int i = 0; i < 3; i++)
            {
                if (tipsList[i].GetType() == typeof(Element))
                {
                    tipsList[i].PlayAnimation("Tips", false);
                }
                else
                {
                    tipsList[i].innerNode.PlayAnimation("Tips", false);
                }
            }
            }
            return true;
        }
        return false;
    }
    #endregion



    #region-new skill
    //不但处理了英雄技能图标效果，也处理战斗过程土地置灰效果，已整合
    /// <summary>
    /// 通过当前要进行的步骤执行不同的指令
    /// </summary>
    /// <param name="operateType">操作事件</param>
    /// <param name="firstNode">当前坐标</param>
    /// <param name="secondNode">相邻坐标</param>
    public void responseToUserAction(OperatorStep operateType, Node firstNode, Node secondNode)
    {
        // The hero slot comes from the first node's colour through Tools.getHeroColor minus one.
        // firstNode is the cell just touched and secondNode the cell it joins or leaves.
        int heroSkillIndex = (int)Tools.getHeroColor(firstNode.colorType) - 1;

        switch (operateType)
        {
            case OperatorStep.OperatorFirst:
                //设置元素钻高亮起点
                bool isHeroExist = Tools.getElementHeroExist(firstNode);
                setElementHeroExist(isHeroExist);
                currentHeroSkillIndex = heroSkillIndex;
                foreach (SkillTray skillTray in skillTrays.ToArray())
                {
                    if (skillTray.heroData.colorType == firstNode.colorType)
                    {
                        skillTray.skillUndoCold(1, true, firstNode.oneExp);
                    }
                }
                if (isHeroExist) 
                {
                    skillArray[heroSkillIndex].skillUndoCold(1, true, firstNode.oneExp);
                }
                //判断组合技
                if (firstNode.skillStyle == 2)
                {
                    trigerSkillRecord(firstNode.colorType, true);
                    startBombPosition = 0;
                    SkillControler.getInstance().StartSkillChangeElement(SkillOperateType.bombTriger, firstNode, firstNode, heroArray[heroSkillIndex], skillArray[heroSkillIndex], true);
                }
                break;
            case OperatorStep.OperatorAdd:

                // Every added cell moves the bomb position when the new cell is itself a bomb.
                // When the previous cell is a bomb and the new one is a plain element, the bomb
                // moves onto the new element and is triggered there.
                SkillControler.getInstance().PrizeDiamondFoeElement(true, ClickRecordTop);
                //——————判断组合技和没有英雄时候的技能增加

                if (firstNode.skillStyle == 2)//firstNode
                {
                    startBombPosition++;
                    trigerSkillRecord(firstNode.colorType, true);
                    SkillControler.getInstance().StartSkillChangeElement(SkillOperateType.bombTriger, firstNode, null, heroArray[heroSkillIndex], skillArray[heroSkillIndex], true);
                }              
                if (secondNode.skillStyle == 2 && firstNode.skillStyle == 0)//secondNode
                {
                    if (firstNode.GetType() == typeof(Element))
                    {
                        SkillControler.getInstance().StartSkillChangeElement(SkillOperateType.bombMove, secondNode, firstNode, heroArray[heroSkillIndex], skillArray[heroSkillIndex], true);
                        
                    }
                    SkillControler.getInstance().StartSkillChangeElement(SkillOperateType.bombTriger, secondNode, firstNode, heroArray[heroSkillIndex], skillArray[heroSkillIndex], true);
                    startBombPosition++;
                }
                // A style-1 cell records its colour and applies the change-skill effect.
                if (firstNode.skillStyle == 1)//firstNode
                {
                    trigerSkillRecord(firstNode.colorType, true);
                    SkillControler.getInstance().StartSkillChangeElement(SkillOperateType.changeSkillAdd, firstNode, firstNode, heroArray[heroSkillIndex], skillArray[heroSkillIndex], true);
                }                  
                //设置进度条前进
                if (getElementHeroExist())
                {
                    skillArray[heroSkillIndex].skillUndoCold(1, true, firstNode.oneExp);
                }
                break;
            case OperatorStep.OperatorMin:
                // Stepping back reverses what the add did. While startBombPosition is above 0 the
                // bomb moves back one cell. At 0 the bomb leaves the chain, its colour record is
                // dropped and its damage is cancelled through ClearBombJust(true).
                SkillControler.getInstance().PrizeDiamondFoeElement(false, ClickRecordTop);
                if (secondNode.skillStyle == 2 && firstNode.skillStyle == 0)
                {
                    if (startBombPosition > 0)
                    {
                        SkillControler.getInstance().StartSkillChangeElement(SkillOperateType.bombMove, secondNode, firstNode, heroArray[heroSkillIndex], skillArray[heroSkillIndex], false);
                        SkillControler.getInstance().StartSkillChangeElement(SkillOperateType.bombTriger, secondNode, firstNode, heroArray[heroSkillIndex], skillArray[heroSkillIndex], true);
                        startBombPosition--;
                    }
                    else if (startBombPosition == 0)
                    {
                        trigerSkillRecord(secondNode.colorType, false);
                        startBombPosition--;
                        ClearBombJust(true);
                    }
                }
                if (secondNode.skillStyle == 2 && firstNode.skillStyle == 2 )
                {
                    if (startBombPosition >= 0)
                    {
                        startBombPosition--;
                    }
                    SkillControler.getInstance().StartSkillChangeElement(SkillOperateType.bombTriger, firstNode, secondNode, heroArray[heroSkillIndex], skillArray[heroSkillIndex], true);
                }
                //长按点击之后首个的变色，默认是现在的那个颜色
                //直接变暗显示
                if (firstNode.skillStyle == 1)
                {
                    firstNode.light(true);
                }
                //出现技能加成之后消失,并处理状态
                if (secondNode.skillStyle == 1)
                {
                    trigerSkillRecord(secondNode.colorType);
                    SkillControler.getInstance().StartSkillChangeElement(SkillOperateType.changeSkillMin, secondNode, secondNode, heroArray[heroSkillIndex], skillArray[heroSkillIndex], true);
                }
                //设置血条后退
                if (getElementHeroExist())
                {
                    skillArray[heroSkillIndex].skillUndoCold(1, false, firstNode.oneExp);
                }

                break;
            case OperatorStep.OperatorUp:
                //消除的数量小于3个时才有这个连续动画效果
                //在点击的外部动画才会连续。
                if (getElementHeroExist() && ClickRecordTop < 3)
                {
                    skillArray[heroSkillIndex].skillUndoCold(1, false, firstNode.oneExp);
                    skillArray[heroSkillIndex].setHideSkillObjStateKeepCoroutInActive(false);
                    skillObjArr[heroSkillIndex].GetComponent<HeroAttackMonster>().AttackMonsterAnimationChange(1);
                }
                // A two-cell chain that had moved a bomb onto its first cell moves it back.
                if (ClickRecordTop == 2)
                {
                    Node fNode = nodeDatas[clickRecord[0].x, clickRecord[0].y];
                    Node sNode = nodeDatas[clickRecord[1].x, clickRecord[1].y];
                    if (sNode.skillStyle == 2 && fNode.skillStyle == 0 && startBombPosition > 0)
                    {
                        SkillControler.getInstance().StartSkillChangeElement(SkillOperateType.bombMove, sNode, fNode, heroArray[heroSkillIndex], skillArray[heroSkillIndex], true);
                    }
                }
                //出现技能加成之后消失,并处理状态
                if (ClickRecordTop <= 2 && firstNode.skillStyle == 1)
                {
                    SkillControler.getInstance().StartSkillChangeElement(SkillOperateType.changeSkillMin, firstNode, firstNode, heroArray[heroSkillIndex], skillArray[heroSkillIndex], true);
                }

                //统计填充经验的数据
            
                if (ClickRecordTop > 2 && firstNode.isSelected)
                {
                    HeroColor tempColorType = Tools.getElementHeroIndex(firstNode);
                    GameConst.expDictpos.Add((int)tempColorType - 1);
                    GameConst.expArr.Add(firstNode.oneExp);
                }
                break;
            default:
                Debug.LogError("no skill,make mistake!!!!");
                break;
        }
    }
    /// <summary>
    /// 对炸弹的点击和炸完之后的处理
    /// </summary>
    /// <param name="isClear">点击值是否要进行消除操作</param>
    public void ClearBombJust(bool isClear)
    {
        // With isClear true this cancels bomb effects after a failed or shortened chain: encircle
        // flags are reset and damage and skill progress from bomb-marked elements are undone. With
        // false it only cleans up after a counted chain. In both cases circle markers are
        // destroyed and bombArr is emptied.
        Node[,] nodes = nodeDatas;
        {
            Node node;
            for (int i = 0; i < 7; i++)
                for (int j = 0; j < 7; j++)
                {
                    node = nodes[i, j];
                    if (node.isEmpty)
                    {
                        continue;
                    }
                    if (isClear)
                    {
                        node.isEncircle = false;
                        node.isSkillUsed = false;
                    }
                }
        }

        GameObject[] tipsCircle = GameObject.FindGameObjectsWithTag("CircleSprite");
        for (int i = 0; i < tipsCircle.Length; i++)
        {
            Destroy(tipsCircle[i]);
        }
        for (int i = 0; i < GameConst.bombArr.Count; i++)
        {
      
            Node _node = (Node)GameConst.bombArr[i];
            if (_node.GetType() == typeof(Element))
            {
                _node.isEncircle = false;
                if (isClear)
                {
                    undoClickCallback(_node.id);
                }
                HeroColor tempColorType = Tools.getHeroColor(_node.colorType);
                int heroSkillIndex = (int)tempColorType - 1;
                if (isClear)
                {
                    skillArray[heroSkillIndex].skillUndoCold(1, false, _node.oneExp);
                    //战斗回调修改
                    if (!_node.isSelected)
                    {
                        // An unselected element marked by a column or row bomb gets its bomb cover
                        // changed back.
                        if (_node.skillDistValue == (int)SkillDistValue.BombCol) //选中边块不播放divo与div1动画
                        {
                            _node.changeBombSkillCover(SkillDistValue.BombCol);
                        }
                        else if (_node.skillDistValue == (int)SkillDistValue.BombRow)//选中边块不播放div0与div1动画
                        {
                            _node.changeBombSkillCover(SkillDistValue.BombRow);
                        }
                    }
                    // Another hero's skill object is reset only when it differs from the current
                    // chain's hero.
                    if (currentHeroSkillIndex != -1 && skillArray[heroSkillIndex] != skillArray[currentHeroSkillIndex])
                    {
                        skillArray[heroSkillIndex].setHideSkillObjStateKeepCoroutInActive(false);
                    }
                }
            }
        }
        if(isClear)
        {
            GameConst.expArr.Clear();
            GameConst.expDictpos.Clear();
        }

        //选取后准备清空数组
        GameConst.bombArr.Clear();
    }

    /// <summary>
    /// 清楚记录数据的本质方法
    /// </summary>
    public void clearHeroSkillData()
    {
        // Called when a chain starts, so no skill, bomb, diamond or experience record carries over
        // from the previous chain.
        skillColorRecord.Clear();
        GameConst.expArr.Clear();
        GameConst.expDictpos.Clear();
        GameConst.diamondArr.Clear();
        GameConst.bombArr.Clear();
        for (int i = 0; i < 5; i++)
        {
            skillArray[i].setChangeSkill(false);
        }
        startBombPosition = -1;
    }
    //不需要
    public void makeUIOperateAppear(bool isHero)
    {
    }



    #endregion





    #region AI_Code
    /// <summary>
    /// 判断某个柏矿方向
    /// </summary>
    /// <param name="startx">当前柏矿X</param>
    /// <param name="starty">当前柏矿Y</param>
    /// <param name="destx">目标柏矿X</param>
    /// <param name="desty">目标柏矿Y</param>
    /// <returns>返回当前柏矿的方向枚举</returns>
    public _Direct judgeDirect(int startx, int starty, int destx, int desty)
    {
        // Direction from start to destination, where a larger first index is up and a larger
        // second index is right. Example: (3, 3) to (4, 2) gives +1 and -1, so LeftUp. Any pair
        // that is not a neighbour, or the same cell, returns Center.
        int x = destx - startx;
        int y = desty - starty;
        if (x == 1)
        {
            if (y == 1)
            {
                return _Direct.RightUp;
            }
            else if (y == 0)
            {
                return _Direct.Up;
            }
            else if (y == -1)
            {
                return _Direct.LeftUp;
            }
        }
        else if (x == 0)
        {
            if (y == 1)
            {
                return _Direct.Right;
            }
            else if (y == 0)
            {
                return _Direct.Center;
            }
            else if (y == -1)
            {
                return _Direct.Left;
            }
        }
        else if (x == -1)
        {
            if (y == 1)
            {
                return _Direct.RightDown;
            }
            else if (y == 0)
            {
                return _Direct.Down;
            }
            else if (y == -1)
            {
                return _Direct.LeftDown;
            }
        }
        return _Direct.Center;
    }
    /// <summary>
    /// 判断是否四面环墙
    /// </summary>
    /// <param name="centerNode">中心柏矿</param>
    /// <returns></returns>
    private bool isSurrendByWall(Node centerNode)
    {
        // Checks the eight neighbours and the monster's own cell, which isBlocked always rejects.
        // Returns false as soon as a reachable in-board neighbour is empty or a plain element;
        // true when none is.
        for (int i = -1; i < 2; i++)
        {
            for (int j = -1; j < 2; j++)
            {
                int x = centerNode.x + i;
                int y = centerNode.y + j;
                if (x >= 0 && x <= 6 && y >= 0 && y <= 6 && !isBlocked(centerNode.x, centerNode.y, x, y))
                {
                    if (nodeDatas[x, y].isEmpty || nodeDatas[x, y].isElement() && nodeDatas[x, y].GetType() == typeof(Element))
                    {
                        return false;
                    }
                }
            }
        }
        return true;
    }



    /// <summary>
    /// 判断柏矿之间是否存再墙隔断
    /// </summary>
    /// <param name="startx">起始点X</param>
    /// <param name="starty">起始点Y</param>
    /// <param name="destx">目标点X</param>
    /// <param name="desty">目标点Y</param>
    /// <returns>是否发生隔断</returns>
    public bool isBlocked(int startx, int starty, int destx, int desty)
    {
        // A straight step is blocked by the one wall between the cells. A diagonal step is blocked
        // when two of the four walls around the shared corner close it off. Center, which covers
        // any non-neighbour, always counts as blocked, so chains move only between neighbours.
        _Direct dir = judgeDirect(startx, starty, destx, desty);
        int x = startx;
        int y = starty;
        switch (dir)
        {
            case _Direct.Left:
                if (!wallVDatas[x, y].isEmpty)
                {
                    return true;
                }
                break;
            case _Direct.LeftUp:
                if (!wallHDatas[x + 1, y - 1].isEmpty && !wallHDatas[x + 1, y].isEmpty ||
                    !wallVDatas[x + 1, y].isEmpty && !wallVDatas[x, y].isEmpty ||
                        !wallHDatas[x + 1, y - 1].isEmpty && !wallVDatas[x + 1, y].isEmpty ||
                            !wallVDatas[x, y].isEmpty && !wallHDatas[x + 1, y].isEmpty)
                {
                    return true;
                }

                break;
            case _Direct.Up:
                if (!wallHDatas[x + 1, y].isEmpty)
                {
                    return true;
                }
                break;
            case _Direct.RightUp:
                if (!wallHDatas[x + 1, y].isEmpty && !wallHDatas[x + 1, y + 1].isEmpty ||
                    !wallVDatas[x, y + 1].isEmpty && !wallVDatas[x + 1, y + 1].isEmpty ||
                        !wallHDatas[x + 1, y + 1].isEmpty && !wallVDatas[x + 1, y + 1].isEmpty ||
                            !wallHDatas[x + 1, y].isEmpty && !wallVDatas[x, y + 1].isEmpty)
                {
                    return true;
                }
                break;
            case _Direct.Right:
                if (!wallVDatas[x, y + 1].isEmpty)
                {
                    return true;
                }
                break;
            case _Direct.RightDown:
                if (!wallHDatas[x, y].isEmpty && !wallHDatas[x, y + 1].isEmpty ||
                    !wallVDatas[x - 1, y + 1].isEmpty && !wallVDatas[x, y + 1].isEmpty ||
                        !wallHDatas[x, y].isEmpty && !wallVDatas[x, y + 1].isEmpty ||
                            !wallHDatas[x, y + 1].isEmpty && !wallVDatas[x - 1, y + 1].isEmpty)
                {
                    return true;
                }

                break;
            case _Direct.Down:
                if (!wallHDatas[x, y].isEmpty)
                {
                    return true;
                }
                break;
            case _Direct.LeftDown:
                if (!wallHDatas[x, y].isEmpty && !wallHDatas[x, y - 1].isEmpty ||
                    !wallVDatas[x, y].isEmpty && !wallVDatas[x - 1, y].isEmpty ||
                        !wallHDatas[x, y].isEmpty && !wallVDatas[x, y].isEmpty ||
                            !wallHDatas[x, y - 1].isEmpty && !wallVDatas[x - 1, y].isEmpty)
                {
                    return true;
                }

                break;
            case _Direct.Center:
                return true;
            default:
                return true;
        }
        return false;
    }
    /// <summary>
    /// 震荡面板，通过一定循序将面板相邻元素做交互置灰提醒用户继续做检查
    /// </summary>
    /// <returns>是否新面板数据已矛盾</returns>
    public bool upsetThePanel()
    {
        //Find all cell
        List<Node> cellList = new List<Node>();
        //inner
        List<Node> tempList = new List<Node>();
        // Counts plain elements in rows 0 to 6 by colour 1 to 5, indexed colorType - 1. Returns
        // false when no colour has three cells; Update then fails the level with no_connect.
        int[] colorCounts = new int[5];
        int tempColorType = 0;
        int selectedColor = 0;


        for (int i = 0; i < nodeDatas.GetLength(0) - 1; i++)
        {
            for (int j = 0; j < nodeDatas.GetLength(1); j++)
            {
                if (!nodeDatas[i, j].isEmpty && nodeDatas[i, j].isElement() && nodeDatas[i, j].GetType() == typeof(Element))
                {
                    cellList.Insert(cellList.Count, nodeDatas[i, j]);
                    colorCounts[nodeDatas[i, j].colorType - 1]++;
                }
            }
        }
        int selectableColorCount = 0;
        for (int i = 0; i < colorCounts.Length + 1; i++)
        {
            if (i == colorCounts.Length)
            {
                if (selectableColorCount == 0)
                {
                    return false;
                }
                break;
            }
            if (colorCounts[i] >= 3)
            {
                selectableColorCount++;
            }
        }
        tempColorType = 0;
        // The code treats getRandom(n) as returning 1 to n, subtracting 1 where it needs an index.
        // Example: counts [2, 4, 0, 3, 5] give three colours with three or more; a draw of 2 picks
        // the second of them, index 3, colour 4.
        int currentRandom = Tools.getRandom(selectableColorCount);
        for (int i = 0; i < colorCounts.Length; i++)
        {
            if (colorCounts[i] >= 3)
            {
                tempColorType++;
                if (tempColorType == currentRandom)
                {
                    selectedColor = i + 1;
                    break;
                }
            }
        }
        //with out xy means : 1is top,2 is center,3 is bottom

        List<Node> TempNodes = XYAIControler.getInstance().getElementList(nodeDatas);
        for (int i = 0; i < TempNodes.Count; i++)
        {
            tempList.Insert(i, TempNodes[i]);
        }
        for (int i = 0; i < cellList.Count; i++)
        {
            if (!tempList.Contains(cellList[i]))
            {
                tempList.Add(cellList[i]);
            }
        }
        List<int> secondList = new List<int>();
        tempColorType = 0;
        for (int i = 0; i < tempList.Count; i++)
        {
            if (selectedColor == tempList[i].colorType)
            {
                tempColorType++;
                secondList.Insert(secondList.Count, i);
            }
            if (tempColorType == 3)
            {
                break;
            }
        }


        // The 2nd and 3rd cells of the chosen colour swap places with the nodes listed right after
        // the first one, so the three follow each other in the list order.
        switchNodes(tempList[secondList[1]], tempList[secondList[0] + 1]);
        switchNodes(tempList[secondList[2]], tempList[secondList[0] + 2]);
        // Every other node swaps with a random node that is not one of the three, using a bound
        // that shrinks by one each time; the loop stops once the bound reaches the current index.
        tempColorType = tempList.Count;
        for (int i = 0; i < tempList.Count; i++)
        {
            if (secondList.Contains(i))
            {
                continue;
            }
            int rol = Tools.getRandom(tempColorType) - 1;
            while (secondList.Contains(rol) || rol == i)
            {
                rol = Tools.getRandom(tempColorType) - 1;
            }
            switchNodes(tempList[i], tempList[rol]);
            tempColorType--;
            if (tempColorType <= i)
            {
                break;
            }
        }
        // Swaps change only coordinates and grid slots, so each plain element is moved to its new
        // position here.
        for (int i = 0; i < nodeDatas.GetLength(0) - 1; i++)
        {
            for (int j = 0; j < nodeDatas.GetLength(1); j++)
            {
                if (!nodeDatas[i, j].isEmpty && nodeDatas[i, j].isElement() && typeof(Element) == nodeDatas[i, j].GetType())
                {
                    nodeDatas[i, j].reSetPosition(false);
                }
            }
        }

        return true;
    }
    public Node getRandomUnLockedElement()
    {
        // Returns null when no unlocked plain element is on the board; callers must check.
        List<Node> tempList = new List<Node>();
        for (int i = 0; i < 7; i++)
        {
            for (int j = 0; j < 7; j++)
            {
                if (!nodeDatas[i, j].isEmpty && nodeDatas[i, j].isElement() && !nodeDatas[i, j].isLocked && typeof(Element) == nodeDatas[i, j].GetType())
                {
                    tempList.Add(nodeDatas[i, j]);
                }
            }
        }
        if (tempList.Count == 0)
        {
            return null;
        }
        int tId = Tools.getRandom(tempList.Count) - 1;
        return tempList[tId];
    }
    public void switchNodes(Node left, Node right)
    {
        // Swaps the two nodes' coordinates and writes each into its new slot. Nothing is moved on
        // screen until reSetPosition or falling runs.
        int tempx, tempy;
        tempx = left.x;
        tempy = left.y;
        left.x = right.x;
        left.y = right.y;
        right.x = tempx;
        right.y = tempy;
        nodeDatas[left.x, left.y] = left;
        nodeDatas[right.x, right.y] = right;
    }




    #endregion




    #region-new UIOpertate

    /// <summary>
    /// 暂停游戏逻辑操作
    /// </summary>
    public void onPause()
    {
        // Does nothing when already paused, so lastStage keeps the state that was running before.
        if (stage != STAGE.PAUSA_STATG)
        {
            changeState(STAGE.PAUSA_STATG);
            XYUIEventControler.getInstance().UIPauseShow();
        }
    }
    public void onOverStep()
    {
        // After three extra-move purchases the level fails; before that the offer is shown with
        // the number used so far.
        changeState(STAGE.PAUSA_STATG);
        if (overStepTimes >= 3)
        {
            Panel.getInstance().onFail(string.Empty);
        }
        else
        {
            XYUIEventControler.getInstance().UIOverStepShow(overStepTimes);
        }
    }
    /// <summary>
    /// 从开始重新载入当前场景并减去对应的 体力值
    /// </summary>
    public void onRestart()
    {
        // Restarting a dungeon level costs its key count; a normal level costs its energy in
        // baozi. If the stock is short, a popup or the energy shop opens instead, and nothing is
        // reloaded or spent.
        if (isFB)
        {
            int keyNum = DataSource.mapFbLevel[currentLevel].keyNum;
            //弹出tips
            if (LocalData.getInstance().getKeyNum() < keyNum)
            {
                XYAnimationControler.getInstance().showPopAnimation("当前钥匙不足！");
            }
            else
            {
                
                LocalData.getInstance().addKeyNum(keyNum * -1);
                Application.LoadLevel("PlayScene");

            }
        }
        else
        {
            int tempTili = DataSource.levelMap[currentLevel].energy;
            if (LocalData.getInstance().getBaoziNum() < tempTili)
            {
                transform.root.FindChild("ParticalPanel").FindChild("XYUI_BuyTili").GetComponent<XYUIBuyTIliControler>().init();
            }
            else
            {
                LocalData.getInstance().addBaoziNum(tempTili * -1);
                XYUIEventControler.getInstance().UIPauseHide();
                XYUIEventControler.getInstance().UIFailHide();
                XYSpineAnimationControler.getInstance().hideFailAnimation();
                HideThePanel();
                Application.LoadLevel("PlayScene");
            }
        }
    }
    public void onAddFiveStep()
    {
        // Adds five moves and returns to the state saved by onOverStep, which is normally
        // PLAY_STAGE.
        Panel.getInstance().Moves_n += 5;
        ShowThePanel();
        overStepTimes ++;
        changeState(lastStage);
    }
    /// <summary>
    /// 继续当前的游戏进程
    /// </summary>
    public void onContinue()
    {
        ShowThePanel();
        XYUIEventControler.getInstance().UIPauseHide();
        changeState(lastStage);
    }
    /// <summary>
    /// 退出，跳转场景到主场景
    /// </summary>
    public void onBackMainScene()
    {
        Application.LoadLevel("MainScene");
    }

    /// <summary>
    /// 点击道具后的响应操作
    /// </summary>
    /// <param name="_id">当前道具的Id</param>
    public void onDaojuClick(int _id)
    {
        // Tapping any item while one is armed cancels it, except in guide mode. From PLAY_STAGE
        // the tapped item is armed if in stock; otherwise the buy panel opens with that item's
        // product id.
        GameObject particle = layerDaoju.FindChild("DaojuParticle").gameObject;
        if (stage == STAGE.DAOJU_STAGE)
        {
            if (isGuider)
            {
                return;
            }
            particle.SetActive(false);
            changeState(STAGE.PLAY_STAGE);
            layerDaoju.FindChild("XYUIDaojuTips").GetComponent<XYUIDaojuTips>().hideTips();
            unlightThePanel();
        }
        else if (stage == STAGE.PLAY_STAGE)
        {
            DaojuID _type = (DaojuID)_id;
            currentDaojuId = _type;
            switch (_type)
            {

                case DaojuID.Hulu:
                    unlightThePanel();
                    // Hulu needs a target cell, so the board is lit for selection and DAOJU_STAGE
                    // is entered. In guide mode only the level-2 guide step 0 may go on; any other
                    // use returns after the tip is shown.
                    daojuNode.Clear();
                    if (LocalData.getInstance().getDaojuHuluNum() > 0)
                    {
                        layerDaoju.FindChild("XYUIDaojuTips").GetComponent<XYUIDaojuTips>().showTips(DaojuID.Hulu);
                        if (isGuider)
                        {
                            if (LocalData.getInstance().getCurrentGuideStage() == 3 && currentLevel == 2 && guideStage == 0)
                            {
                                guideStage++;
                                hideGuide();
                                initGuide();
                            }
                            else
                            {
                                return;
                            }
                        }
                        particle.transform.localPosition = layerDaoju.FindChild("hulu").localPosition;
                        particle.SetActive(true);
                        changeState(STAGE.DAOJU_STAGE);
                        lightThePanel();
                    }
                    else
                    {
                        if (isGuider && LocalData.getInstance().getCurrentGuideStage() == 3 && currentLevel == 2 && guideStage == 0)
                        {
                            transform.FindChild("ParticalPanel").FindChild("XYUI_BuyDaoju").GetComponent<XYUIBuyDaojuControler>().init(InformType.BuyDaoju, "511", "2", string.Empty, true);  
                        }
                        else
                        {
                            transform.FindChild("ParticalPanel").FindChild("XYUI_BuyDaoju").GetComponent<XYUIBuyDaojuControler>().init(InformType.BuyDaoju, "511", "2");  
                        }
                    }
                    break;
                case DaojuID.Bajiaoshan:
                    unlightThePanel();
                    if (LocalData.getInstance().getDaojuBajiaoshan() > 0)
                    {
                        layerDaoju.FindChild("XYUIDaojuTips").GetComponent<XYUIDaojuTips>().showTips(DaojuID.Bajiaoshan);
                        if (isGuider)
                        {
                            if (LocalData.getInstance().getCurrentGuideStage() == 11 && currentLevel == 22 && guideStage == 0)
                            {
                                guideStage++;
                                hideGuide();
                                initGuide();
                            }
                            else
                            {
                                return;
                            }
                        }
                        particle.transform.localPosition = layerDaoju.FindChild("bajiaoshan").localPosition;
                        particle.SetActive(true);
                        changeState(STAGE.DAOJU_STAGE);
                    }
                    else
                    {
                        if (isGuider && LocalData.getInstance().getCurrentGuideStage() == 11 && currentLevel == 22 && guideStage == 0)
                        {
                            transform.FindChild("ParticalPanel").FindChild("XYUI_BuyDaoju").GetComponent<XYUIBuyDaojuControler>().init(InformType.BuyDaoju, "509", "2", string.Empty, true);  
                        }else
                        {
                            transform.FindChild("ParticalPanel").FindChild("XYUI_BuyDaoju").GetComponent<XYUIBuyDaojuControler>().init(InformType.BuyDaoju, "509", "2");  
                        }
                    }
                    break;
                // Huangjinsheng needs a boss and is refused while the boss is still locked.
                case DaojuID.Huangjinsheng:
                    if (currentBoss == null)
                    {
                        XYAnimationControler.getInstance().showPopAnimation("不存在怪物，无法使用！");
                        return;
                    }
                    if (bossLockTime > 0)
                    {
                        XYAnimationControler.getInstance().showPopAnimation("怪物已被束缚，无须再使用！");
                        return;
                    }
                    unlightThePanel();
                    if (LocalData.getInstance().getDaojuHuangjinsheng() > 0)
                    {
                        layerDaoju.FindChild("XYUIDaojuTips").GetComponent<XYUIDaojuTips>().showTips(DaojuID.Huangjinsheng);
                        if (isGuider)
                        {
                            if (LocalData.getInstance().getCurrentGuideStage() == 10 && currentLevel == 20 && guideStage == 0)
                            {
                                guideStage++;
                                hideGuide();
                                initGuide();
                            }
                            else
                            {
                                return;
                            }
                        }
                        particle.transform.localPosition = layerDaoju.FindChild("huangjinsheng").localPosition;
                        particle.SetActive(true);
                        changeState(STAGE.DAOJU_STAGE);
                    }
                    else
                    {
                        if (isGuider && LocalData.getInstance().getCurrentGuideStage() == 10 && currentLevel == 20 && guideStage == 0)
                        {
                            transform.FindChild("ParticalPanel").FindChild("XYUI_BuyDaoju").GetComponent<XYUIBuyDaojuControler>().init(InformType.BuyDaoju, "507", "2", string.Empty, true);  
                        }else
                        {
                            transform.FindChild("ParticalPanel").FindChild("XYUI_BuyDaoju").GetComponent<XYUIBuyDaojuControler>().init(InformType.BuyDaoju, "507", "2");
                        }
                    }
                    break;
                // Linglongta arms the item and tells the tips panel whether the guide is active;
                // the colour choice arrives later through onDaojuLinglongtaClick.
                case DaojuID.Linglongta:
                    unlightThePanel();
                    if (LocalData.getInstance().getDaojuLinglongta() > 0)
                    {
                        bool isGuide = false;
                        if (isGuider)
                        {
                            if (LocalData.getInstance().getCurrentGuideStage() == 9 && currentLevel == 18 && guideStage == 0)
                            {
                                isGuide = true;
                                guideStage++;
                                hideGuide();
                                initGuide();
                            }
                            else
                            {
                                return;
                            }
                        }
                        layerDaoju.FindChild("XYUIDaojuTips").GetComponent<XYUIDaojuTips>().showTips(DaojuID.Linglongta, isGuide);
                        changeState(STAGE.DAOJU_STAGE);
                        particle.transform.localPosition = layerDaoju.FindChild("linglongta").localPosition;
                        particle.SetActive(true);
                    }
                    else
                    {
                        if (isGuider && LocalData.getInstance().getCurrentGuideStage() == 9 && currentLevel == 18 && guideStage == 0)
                        {
                            transform.FindChild("ParticalPanel").FindChild("XYUI_BuyDaoju").GetComponent<XYUIBuyDaojuControler>().init(InformType.BuyDaoju, "506", "2", string.Empty, true);  
                        }
                        else
                        {
                            transform.FindChild("ParticalPanel").FindChild("XYUI_BuyDaoju").GetComponent<XYUIBuyDaojuControler>().init(InformType.BuyDaoju, "506", "2");
                        }
                        
                    }
                    break;
                case DaojuID.Yinyangping:
                    unlightThePanel();
                    daojuNode.Clear();
                    if (LocalData.getInstance().getDaojuYinyangping() > 0)
                    {
                        layerDaoju.FindChild("XYUIDaojuTips").GetComponent<XYUIDaojuTips>().showTips(DaojuID.Yinyangping);
                        if (isGuider)
                        {
                            if (LocalData.getInstance().getCurrentGuideStage() == 8 && currentLevel == 15 && guideStage == 0)
                            {
                                // Clearing isGuider here lets initGuide build the next step, which
                                // turns guide mode back on.
                                guideStage++;
                                isGuider = false;
                                initGuide();
                            }
                            else
                            {
                                return;
                            }
                        }
                        particle.transform.localPosition = layerDaoju.FindChild("yinyangping").localPosition;
                        particle.SetActive(true);
                        changeState(STAGE.DAOJU_STAGE);
                        lightThePanel();
                    }
                    else
                    {
                        if (isGuider && LocalData.getInstance().getCurrentGuideStage() == 8 && currentLevel == 15 && guideStage == 0)
                        {
                            transform.FindChild("ParticalPanel").FindChild("XYUI_BuyDaoju").GetComponent<XYUIBuyDaojuControler>().init(InformType.BuyDaoju, "508", "2", string.Empty, true);  
                        }else
                        {
                            transform.FindChild("ParticalPanel").FindChild("XYUI_BuyDaoju").GetComponent<XYUIBuyDaojuControler>().init(InformType.BuyDaoju, "508", "2");  
                        }
                        // Out of stock, the current guide step is rebuilt behind the buy panel.
                        initGuide();
                    }
                    break; 
                case DaojuID.None:
                    Debug.Log("当前道具不可用");
                    break;
                default:
                    currentDaojuId = DaojuID.None;
                    Debug.LogError("wrong daoju id:" + _id);
                    break;
            }
        }
    }
    /// <summary>
    /// 高亮面板
    /// </summary>
    public void lightThePanel()
    {
        // Lights only nodes whose type name is exactly Element, in rows 0 to 6; unlightThePanel
        // dims the same set.
        for(int i=0;i<7;i++)
        {
            for (int j = 0; j < 7; j++)
            {
                if (nodeDatas[i, j].GetType().ToString() == typeof(Element).ToString())
                {
                    nodeDatas[i, j].light(false);
                }
            }
        }
    }
    /// <summary>
    /// 置灰面板
    /// </summary>
    public void unlightThePanel()
    {
        for (int i = 0; i < 7; i++)
        {
            for (int j = 0; j < 7; j++)
            {
                if (nodeDatas[i, j].GetType().ToString() == typeof(Element).ToString())
                {
                    nodeDatas[i, j].unLight(true);
                }
            }
        }
    }
    /// <summary>
    /// 隐藏面板
    /// </summary>
    /// <param name="isClear">是否销毁预设体，主要用于场景转换，父类中的对象也销毁(销毁的对象为Node对象)</param>
    public void HideThePanel(bool isClear = false)
    {
        // With isClear the node, inner-node and wall GameObjects are destroyed as well; in both
        // cases the node, item and button layers are hidden.
        if (isClear)
        {
            for (int i = 0; i < nodeDatas.GetLength(0); i++)
            {
                for (int j = 0; j < nodeDatas.GetLength(1); j++)
                {
                    if (nodeDatas[i, j].node != null)
                    {
                        Destroy(nodeDatas[i, j].node);
                    }
                    if (nodeDatas[i, j].innerNode != null && nodeDatas[i, j].innerNode.node != null)
                    {
                        Destroy(nodeDatas[i, j].innerNode.node);
                    }
                }
            }
            for (int i = 0; i < wallHDatas.GetLength(0); i++)
            {
                for (int j = 0; j < wallHDatas.GetLength(1); j++)
                {
                    Destroy(wallHDatas[i, j].wall);
                }
            }
            for (int i = 0; i < wallVDatas.GetLength(0); i++)
            {
                for (int j = 0; j < wallVDatas.GetLength(1); j++)
                {
                    Destroy(wallVDatas[i, j].wall);
                }
            }
        }
        layerNode.gameObject.SetActive(false);
        layerDaoju.gameObject.SetActive(false);
        layerButton.gameObject.SetActive(false);
    }
    /// <summary>
    /// 显示面板
    /// </summary>
    public void ShowThePanel()
    {
        // Each direct child of the node layer gets its scale and rotation reset as the layer is
        // shown again.
        layerNode.gameObject.SetActive(true);
        for (int i = 0; i < layerNode.childCount; i++)
        {
            layerNode.GetChild(i).localScale = Vector3.one;
            layerNode.GetChild(i).localEulerAngles = Vector3.zero;
        }
        layerDaoju.gameObject.SetActive(true);
        layerButton.gameObject.SetActive(true);
    }

    public void Success()
    {
        // Only sets the flag; the next PLAY_STAGE frame in Update pauses and calls gameOver.
        isSuccess = true;
    }
    public void gameOver()
    {
        // A win is handled once because isAllOver is set. Leftover moves become pantao, and the
        // success screen waits 2 s plus 0.6 s per move. Example: 5 moves give a 5 s delay. Invoke
        // finds showSuccess by name.
        if (isSuccess)
        {
            if (isAllOver)
            {
                return;
            }
            isAllOver = true;
            Debug.LogError("moves:" + Panel.getInstance().Moves_n + "Stage:" + stage);
            //爆炸计算

            float delay = 2.0f + Panel.getInstance().Moves_n * 0.6f;
            LocalData.getInstance().addPantaoNum(Panel.getInstance().Moves_n);
            currentRewardPantao += Panel.getInstance().Moves_n;
            XYAnimationControler.getInstance().playGameOverExplosionAnimation(Panel.getInstance().Moves_n,nodeDatas);
            //spine动画
            XYSpineAnimationControler.getInstance().playGameOverAnimation();
            Invoke("showSuccess", delay);

        }
        else
        {
            changeState(STAGE.PAUSA_STATG);
            XYUIEventControler.getInstance().UIFailShow();
        }
    }

    public void showSuccess()
    {
        showSuccessUI(false);
    }

    public void showSuccessUI(bool  showUI)
    {
        if (showUI)
        {
            XYUIEventControler.getInstance().UISuccessShow(currentRewardXiandan, currentRewardYuanbao, currentRewardChuizi, currentRewardPantao, currentRewardKey);
        }
        else
        {
            // The first atlas entry that appears at this level is shown instead of the success
            // screen, but only when this is the newest level reached, with the dungeon level
            // worked out as in FixedUpdate.
            int nowLevel = LocalData.getInstance().getCurrentLevel(false);
            bool isShowTujian = false;
            DataAtlas tempAtlas = null;
            if (XYParameterControler.isFB)
            {
                if (LocalData.getInstance().getCurrentFBLevel() % 200-(XYParameterControler.fbLevel-1)*10 == LocalData.getInstance().getCurrentMaxFBLevel())
                {

                    foreach (DataAtlas items in DataSource.mapAtlas.Values)
                    {
                        if (items.levelappear == nowLevel)
                        {
                            isShowTujian = true;
                            tempAtlas = items;
                            break;
                        }
                    }
                }
            }
            else
            {
                if (LocalData.getInstance().getCurrentMaxLevel() == LocalData.getInstance().getCurrentLevel(false))
                {

                    foreach (DataAtlas items in DataSource.mapAtlas.Values)
                    {
                        if (items.levelappear == nowLevel)
                        {
                            isShowTujian = true;
                            tempAtlas = items;
                            break;
                        }
                    }
                }
            }
            if (isShowTujian)
            {
                XYAnimationControler.getInstance().shwoTujianAnimation(tempAtlas);
            }
            else
            {
                XYUIEventControler.getInstance().UISuccessShow(currentRewardXiandan, currentRewardYuanbao, currentRewardChuizi, currentRewardPantao, currentRewardKey);
            }
        }
    }
    #endregion

    #region-extension method

    /// <summary>
    /// 计算奖励对应的id添加到统计数据中
    /// </summary>
    /// <param name="id">对应的id</param>
    /// <param name="num">奖励数量</param>
    public void addRewardWithId(int _id, int num)
    {
        // Currency rewards add to the totals shown on the success screen; item rewards add nothing
        // there. Every known id is also saved through LocalData.addGoods; unknown ids are only
        // logged.
        if (DataSource.propMap.ContainsKey(_id))
        {
            PropsType _type = (PropsType)DataSource.propMap[_id].type;
            switch (_type)
            {
                case PropsType.BAOZI:
                    break;
                case PropsType.CHUIZI:
                    currentRewardChuizi += num;
                    break;
                case PropsType.PANTAO:
                    currentRewardPantao += num;
                    break;
                case PropsType.XIANDAN:
                    currentRewardXiandan += num;
                    break;
                case PropsType.KEY:
                    currentRewardKey += num;
                    break;
                case PropsType.YUANBAO:
                    currentRewardYuanbao += num;
                    break;
                case PropsType.LINLONGTA:
                    break;
                case PropsType.BAJIAOSHAN:
                    break;
                case PropsType.HUANGJINSHEN:
                    break;
                case PropsType.HULU:
                    break;
                case PropsType.YINYANGERQIPING:
                    break;
            }
            LocalData.getInstance().addGoods(_id, num);
        }
        else
        {
            Debug.LogError("DataProps not contains id:" + _id);
        }
    }

    /// <summary>
    /// 添加颜色技能记录
    /// </summary>
    /// <param name="colorType">英雄颜色类型</param>
    public void trigerNodeRecord(int colorType)
    {
        // Only colours 1 to 5 are recorded, each at most once.
        if (colorType > 0 && colorType < 6)
        {
            if (!nodeColorRecord.Contains(colorType))
            {
                nodeColorRecord.Add(colorType);
            }
        }
    }
    /// <summary>
    /// 用来记录统计流程数据，用来进行Boos技能和hero技能的播放
    /// </summary>
    /// <param name="colorType">英雄颜色类型</param>
    /// <param name="isAdd">是添加还是删除，与点击和长按绑定</param>
    public void trigerSkillRecord(int colorType, bool isAdd = true)
    {
        // Adds a colour that is missing, with the lock animation when a boss exists. A present
        // colour is removed only when isAdd is false; a repeated add does nothing.
        if (colorType > 0 && colorType < 6)
        {
            if (!skillColorRecord.Contains(colorType))
            {
                skillColorRecord.Add(colorType);
                if (currentBoss != null)
                {
                    XYSpineAnimationControler.getInstance().playLockAnimation(Tools.getHeroName(colorType));
                }
            }
            else if (!isAdd)
            {
                if (currentBoss != null)
                {
                    XYSpineAnimationControler.getInstance().stopLockAnimation(Tools.getHeroName(colorType));
                }
                skillColorRecord.Remove(colorType);
            }
        }
        else
        {
            Debug.LogError("skillColorRecord,wrong color type" + colorType);
        }
    }
    #endregion

    /// <summary>
    /// 设置连接按钮的显示类型
    /// </summary>
    /// <param name="texture">图片名称</param>
    private static void setLinerenderTexture(string texture)
    {
        // Static because the ClickRecordTop setter calls it. A texture is loaded from Resources
        // only for buttons whose current texture name differs.
        for (int i = 0; i < ClickRecordTop; i++)
        {
            int x = clickRecord[i].x;
            int y = clickRecord[i].y;
            if (buttons[x, y].gameObject.GetComponent<LineRenderer>().materials[0].GetTexture("_MainTex").name != texture)
            {
                buttons[x, y].gameObject.GetComponent<LineRenderer>().materials[0].SetTexture("_MainTex", Resources.Load(texture) as Texture);
            }
        }
    }

    /// <summary>
    /// 道具八焦扇的实现
    /// </summary>
    public void onDaojuBajiaoshanClick()
    {
        // Uses one fan from stock and counts it in usedDaojuE. Every Monster in rows 0 to 6 whose
        // aiType is not "empty" is first collected and then exploded.
        layerDaoju.FindChild("DaojuParticle").gameObject.SetActive(false);
        TDGAItem.OnUse("芭蕉扇", 1);

        //mission fulfil need
        Tools.fulfilMission(MissionType.UseShan, 1);
        LocalData.getInstance().addDaojuBajiaoshan(-1);

        usedDaojuE++;
        XYSoundEffectControler.getInstance().playSound("bajiaoshan");

        //单片消除动画
        XYAnimationControler.getInstance().playDaojuBajiaoshanAnimation();

        List<Monster> monsterList = new List<Monster>();
        for (int i = 0; i < 7; i++)
        {
            for (int j = 0; j < 7; j++)
            {
                if (nodeDatas[i, j].GetType() == typeof(Monster) && nodeDatas[i, j].aiType != "empty")
                {
                    monsterList.Add((Monster)nodeDatas[i, j]);
                }
            }
        }
        foreach (Monster item in monsterList)
        {
            item.explosion();
        }
    }
    /// <summary>
    /// 道具幌金绳的实现
    /// </summary>
    public void onDaojuHuangjinshengClick()
    {
        layerDaoju.FindChild("DaojuParticle").gameObject.SetActive(false);
        // Boss turns are skipped six times while this lock lasts (see bossHandler), and play
        // continues right away.
        bossLockTime = 6;
        TDGAItem.OnUse("幌金绳", 1);

        //mission fulfil need
        Tools.fulfilMission(MissionType.UseSheng, 1);
        LocalData.getInstance().addDaojuHuangjinsheng(-1);

        usedDaojuD++;
        XYSoundEffectControler.getInstance().playSound("huangjinsheng");


        XYAnimationControler.getInstance().playDaojuHuangjinshengAnimation();


        changeState(STAGE.PLAY_STAGE);
    }

    /// <summary>
    /// 道具黄金玲珑塔的实现
    /// </summary>
    public void onDaojuLinglongtaClick(int color)
    {
        // Every plain element of the chosen colour is collected. Bombs among them are triggered,
        // and the rest are queued once each and charged at plain attack through clickCallback.
        layerDaoju.FindChild("DaojuParticle").gameObject.SetActive(false);
        List<Node> currentNodeList = new List<Node>();
        for (int i = 0; i < 7; i++)
        {
            for (int j = 0; j < 7; j++)
            {
                if (!nodeDatas[i, j].isEmpty && nodeDatas[i, j].GetType() == typeof(Element) && nodeDatas[i, j].colorType == color)
                {
                    currentNodeList.Add(nodeDatas[i, j]);
                }
            }
        }

        // The hero slot follows the chosen colour, so the explosion callbacks update the right
        // skill.
        currentHeroSkillIndex = (int)Tools.getHeroColor(color) - 1;

        selectedQueue.Clear();
        selectedMonster.Clear();
        GameConst.bombArr.Clear();

        foreach (Element item in currentNodeList)
        {
            if (item.skillStyle == 2)
            {
                SkillControler.getInstance().trigerBomb((SkillDistValue)item.skillDistValue, item);
            }
            else
            {
                if (!item.isEncircle)
                {
                    selectedQueue.Enqueue(item);
                    item.isEncircle = true;

                    //元素和怪物在次集中处理的逻辑
                    clickCallback(item.id);
                }
            }
        }

        // Nodes the triggered bombs encircled join the attack: elements go to the queue and
        // monsters to selectedMonster. Empty or unmarked entries are skipped.
        for (int i = 0; i < GameConst.bombArr.Count; i++)
        {
            Node node = (Node)GameConst.bombArr[i];
            if (node.isEmpty || !node.isEncircle)
            {
                continue;
            }
            if (node.GetType() == typeof(Element))
            {
                selectedQueue.Enqueue(node);
            }
            else
            {
                selectedMonster.Add(node);
            }
        }

        layerDaoju.FindChild("DaojuParticle").gameObject.SetActive(false);
        TDGAItem.OnUse("黄金玲珑塔", 1);

        //mission fulfil need
        Tools.fulfilMission(MissionType.UseTa, 1);
        LocalData.getInstance().addDaojuLinglongta(-1);

        usedDaojuC++;



        XYSoundEffectControler.getInstance().playSound("huangjinta");

        XYAnimationControler.getInstance().onPlayDaojulinglongtaAnimation(selectedQueue.ToArray());
    }


    /// <summary>
    /// 点击道具之后的操作
    /// </summary>
    public void onDaojuLinglongtaClick2()
    {
        // Runs after the item animation. Encircled monsters lose their circle marker, then every
        // collected monster and element explodes, and the queue size becomes the countdown for
        // animationExplosionEndCallback.
        foreach (Monster mItem in selectedMonster)
        {
            if (mItem.isEncircle)
            {
                mItem.isEncircle = false;
                Destroy(mItem.node.transform.FindChild("CircleSprite").gameObject);
            }
            mItem.explosion();
        }
        foreach (Element eItem in selectedQueue.ToArray())
        {
            eItem.explosion();
        }
        int selectqueuecount = getInstance().selectedQueue.Count;

        //播放血条动画
        selectedQueueCount = selectqueuecount;
        XYAnimationControler.getInstance().playBloodBarAnimation(selectqueuecount, true);

        XYAnimationControler.getInstance().playExploreAnimation(1);
    }





    /// <summary>
    /// 地图中的数据
    /// </summary>
    private class MapData
    {
        /// <summary>
        /// 获取或设置理想的Id
        /// </summary>
        public int id { get; set; }

        /// <summary>
        /// 获取或设置？理性的怪物位置
        /// </summary>
        public int loc { get; set; }

        /// <summary>
        /// 获取或设置理性的类型
        /// </summary>
        public string type { get; set; }

        /// <summary>
        /// 获取或设置理性的floor的id
        /// </summary>
        public int floor { get; set; }

        /// <summary>
        /// 获取或设置理想的x坐标
        /// </summary>
        public int x { get; set; }

        /// <summary>
        /// 获取或设置理想的y坐标
        /// </summary>
        public int y { get; set; }
    }


}
