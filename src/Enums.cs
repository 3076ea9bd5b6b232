/// <summary>
/// The game's own enums that the scripts use. Values marked by the code (casts from table ids,
/// `(int)x - 1` indices) are written out; the rest keep their declaration order.
/// </summary>

/// <summary>
/// Charging codes; each value is a DataCharging.ChargingID (3 digits, 100 to 299).
/// </summary>
public enum PayImmediateType
{
	Null = 0,
	Yuanbao_10 = 100,
	Tili_All = 102,
	Tili_Max = 103,
	Yuanbao_50 = 104,
	Yuanbao_100 = 105,
	Yuanbao_150 = 106,
	Yuanbao_190 = 107,
	Daoju_Hulu = 108,
	Daoju_Bajiaoshan = 109,
	Daoju_Huangjinsheng = 110,
	Daoju_Linglongta = 111,
	Daoju_Yinyangping = 112,
	Gift_New = 113,
	OneKeyUp = 114,
	Gift_1mao = 115,
	Gift_Youhui = 116,
	Gift_hammer = 117,
	Gift_associate = 118,
	Gift_growup = 119,
	Gift_luck = 120,
	Gift_rich = 121,
	Gift_timer = 122,
	Gift_unlock = 123,
}

public enum SkillDistValue
{
	BombZero = 0,
	BombRow = 1,
	BombCol = 2,
	BombNine = 3,
	BombRect = 4,
	BombTen = 5,
	BombBen = 6,
	BombKill = 7,
}

public enum SkillStyle
{
	SkillZero = -1,
	None = 0,
	Single = 1,
	SkillBomb = 2,
}

/// <summary>
/// The board monsters' monstyle numbers (Monster.cs); no member is named by the code.
/// </summary>
public enum MonsterStyle
{
}

public enum DaojuID
{
	None = 0,
	Hulu = 1,
	Yinyangping = 2,
	Linglongta = 3,
	Bajiaoshan = 4,
	Huangjinsheng = 5,
}

public enum XYAlertBehaviour
{
	WILL_SHOW,
	DID_SHOW,
	WILL_HIDE,
	DID_HIDE,
	CLICK_OK,
	CLICK_CANCLE,
	CLICK_BACKGROUND,
}

/// <summary>
/// The element colour of the tables' colorType; 6 matches every colour.
/// </summary>
public enum ColorType
{
	Blue = 1,
	Purple = 2,
	Red = 3,
	Green = 4,
	Yellow = 5,
	Universal = 6,
}

public enum InformType
{
	BuyMaterial,
	BuyProp,
	BuyDaoju,
}

public enum GiftType
{
	AssociateGift,
	GrowUpGift,
	LukcGift,
	RichGift,
	TimerGift,
	UnlockFubenGift,
}

public enum _Direct
{
	Center,
	Up,
	Down,
	Left,
	Right,
	LeftUp,
	LeftDown,
	RightUp,
	RightDown,
}

/// <summary>
/// The screens of the main scene; a mission's gowhere holds the value.
/// </summary>
public enum UITypes
{
	None = 0,
	Sign = 1,
	Fuli = 2,
	Lottery = 3,
	Up = 4,
	HardLevel = 5,
	IngotStore = 6,
	SimpleLevel = 7,
	PowerStore = 8,
	PropStore = 9,
}

public enum ReplaceSkillState
{
	skillState,
	elementState,
}

/// <summary>
/// The carrier the Android host reports (MsgNotifyMgr), and the baidu channel.
/// </summary>
public enum DNOType
{
	cm,
	ct,
	uni,
	other,
	baidu,
}

/// <summary>
/// The encyclopedia tabs; the value is DataAtlas.style.
/// </summary>
public enum TuJianType
{
	Hero = 1,
	Skill = 2,
	Monster = 3,
	Obstale = 4,
}

public enum SkillOperateType
{
	bombTriger,
	bombMove,
	changeSkillAdd,
	changeSkillMin,
}

public enum ShopType
{
	Cuxiao,
	Daoju,
	Chongzhi,
}

public enum OperatorStep
{
	OperatorFirst,
	OperatorAdd,
	OperatorMin,
	OperatorUp,
}

/// <summary>
/// The daily missions' kinds; the value is DataMission.missionTarget, else missionType.
/// </summary>
public enum MissionType
{
	EaseLevel = 1,
	HardLevel = 2,
	KillMonster = 3,
	UseHammer = 4,
	UseBaoxiang = 5,
	UseHulu = 6,
	UsePingzi = 7,
	UseTa = 8,
	UseShan = 9,
	UseSheng = 10,
	UpGrad = 11,
	PurchaItem = 12,
	PurchaseIngot = 13,
	PurchasePower = 14,
	PurchasePowerForEver = 15,
}

/// <summary>
/// The monsters' ai; only the names are used, compared with DataMonster.aiType.
/// </summary>
public enum AIType
{
	empty,
	surround,
	nodead,
	arroundEat,
	multiEat,
	onceEat,
	attach,
}

/// <summary>
/// The heroes' prefab and spine object names.
/// </summary>
public enum HeroName
{
	xiaobailong,
	shaseng,
	tangseng,
	bajie,
	wukong,
}

public enum AnimationType
{
	Down,
	ParticleSystem,
	baozha_xiao,
}

/// <summary>
/// The hero of each element colour (ColorType's numbers).
/// </summary>
public enum NewHeroColor
{
	xiaobailong = 1,
	shaseng = 2,
	tangseng = 3,
	bajie = 4,
	wukong = 5,
}
