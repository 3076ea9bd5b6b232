/*
 * Holds global flags as static fields and regenerates baozi over time. initThePowerData runs once:
 * it credits whatever accrued since the last saved time and sets the countdown. Update counts that
 * down each frame, adding one baozi and saving the time whenever it expires; the interval is
 * halved once the timer gift is triggered. Update also opens the RichGift view on Escape, with
 * exitGame as its callback. The object survives scene loads and registers itself as the instance
 * in Awake.
 */
using UnityEngine;

public class XYParameterControler : MonoBehaviour {

	public static bool isFB = false;
	public static int fbLevel = 0;
	public static bool showedSignPanel = false;
	public static bool showedGiftPanel = false;
	public static bool isLogin = false;
	public static UITypes uiType = UITypes.None;
	public static bool hasNewAtlas = false;
	public static int newAtlasId = 1;
	public static bool isRMBTipsClear = false;

	public static bool isTelShow = false;
	public static bool isLuckShow = false;
	public static bool isRichShow = false;
	public static bool isGrowupShow = false;
	public static bool isAssocaiteShow = false;
	public static bool isUnlockShow = false;

	public static DNOType dnoType;
	public static bool isTimerShow = false;

	public float deltaTime = 0;

	private bool showPowerTime = false;
	public void initThePowerData() {
		if (!showPowerTime) {
			showPowerTime = true;
			int time = Tools.getXYMinute();
			int deltatime = time - LocalData.getInstance().getLastGetPowerTime();
			if (deltatime < 0) {
				deltatime = 0;
			}
			if (LocalData.getInstance().isTrigerTimerGift()) {
				// With the timer gift, one baozi accrues per 3 units of getXYMinute. For 7
				// elapsed, 2 are added, the saved time moves back by the leftover 1, and the
				// countdown becomes 180 - 60 = 120.
				deltaTime = (180 - deltatime % 3 * 60);
				if (deltaTime < 0) {
					deltaTime = 180;
					deltatime = 0;
				}
				LocalData.getInstance().addBaoziNum (deltatime / 3);
				LocalData.getInstance ().setLastGetPowerTime (time - deltatime % 3);
			}
			else {
				// Without the timer gift the step is 6: for 7 elapsed, 1 is added, the saved time
				// moves back by 1, and the countdown becomes 360 - 60 = 300.
				deltaTime = (360 - deltatime % 6 * 60);
				if (deltaTime < 0) {
					deltaTime = 360;
					deltatime = 0;
				}
				LocalData.getInstance().addBaoziNum(deltatime / 6);
				LocalData.getInstance().setLastGetPowerTime(time - deltatime % 6);
			}
		}
	}


	private static XYParameterControler _instance;
	void Awake() {
		_instance = this;
	}
	public static XYParameterControler getInstance() {
		if (_instance == null) {
			Debug.LogError("XYParameterControler is null");
		}
		return _instance;
	}
	
	// Use this for initialization
	void Start () {
		Object.DontDestroyOnLoad (this.gameObject);
		MsgNotifyMgr.getTelShow ();
		MsgNotifyMgr.getTipType ();
		MsgNotifyMgr.getMobileCode ();
		MsgNotifyMgr.isLuckShow ();
	}
	
	// Update is called once per frame
	void Update () {
		if (showPowerTime) {
			deltaTime -= Time.deltaTime;
			if (deltaTime <= 0) {
				if(LocalData.getInstance().isTrigerTimerGift()){
					deltaTime = (180);
				}else{
					deltaTime = (360);
				}
				LocalData.getInstance().addBaoziNum(1);
				LocalData.getInstance().setLastGetPowerTime(Tools.getXYMinute());
			}
		}

		if (Input.GetKeyDown (KeyCode.Escape)) {
			GiftController.Instance.showGiftView(GiftType.RichGift, exitGame);
		}
	}

	private void exitGame() {
		MsgNotifyMgr.exitGame ();
	}
}
