/*
 * Shows the player's stock of five items and unlocks them one by one by the highest level reached.
 * Start caches each slot's label and gives every unlocked slot its Overlay sprite. For each slot
 * still locked, Start blanks its label and sets its id field to -1. Update then rewrites each
 * label every frame from LocalData but skips any slot whose id is -1, so the id fields act as the
 * lock flags the two methods share.
 */
using UnityEngine;

public class XYDaojuControler : MonoBehaviour {

	/// <summary>
	/// Count labels, cached in Start from each slot's "Label" child.
	/// </summary>
	private UILabel bajiaoshanNum;
	private UILabel huluNum;
	private UILabel huangjinshengNum;
	private UILabel linglongtaNum;
	private UILabel yinyangpingNum;


	/// <summary>
	/// These ids serve only as unlock markers here: any value other than -1 lets Update refresh
	/// that slot, and Start writes -1 for locked slots.
	/// </summary>
	public int huluId = 1;
	public int yinyangpingId = 2;
	public int linglongtaId = 3;
	public int bajiaoshangId = 4;
	public int huangjinshengId = 5;



	// Use this for initialization
	void Start () {
		Transform bajiaoshan = transform.FindChild("bajiaoshan");
		Transform hulu = transform.FindChild("hulu");
		Transform linglongta = transform.FindChild("linglongta");
		Transform yinyangping = transform.FindChild("yinyangping");
		Transform huangjinsheng = transform.FindChild("huangjinsheng");
		bajiaoshanNum = bajiaoshan.FindChild ("Label").GetComponent (typeof(UILabel)) as UILabel;
		huluNum = hulu.FindChild ("Label").GetComponent (typeof(UILabel)) as UILabel;
		linglongtaNum = linglongta.FindChild ("Label").GetComponent (typeof(UILabel)) as UILabel;
		yinyangpingNum = yinyangping.FindChild ("Label").GetComponent (typeof(UILabel)) as UILabel;
		huangjinshengNum = huangjinsheng.FindChild ("Label").GetComponent (typeof(UILabel)) as UILabel;
		// Thresholds unlock slots cumulatively: below 2 none, from 2 hulu, 15 adds yinyangping, 18
		// adds linglongta, 20 adds huangjinsheng, 22 adds bajiaoshan. For example, level 16 shows
		// hulu and yinyangping and blanks the other three.
		int level = LocalData.getInstance ().getCurrentMaxLevel ();
		if (level < 2) {
			// Setting both the id and the label keeps the slot blank, because Update never touches
			// it again.
			huluId = -1;
			huluNum.text = string.Empty;
			yinyangpingId = -1;
			yinyangpingNum.text = string.Empty;
			linglongtaId = -1;
			linglongtaNum.text = string.Empty;
			bajiaoshangId = -1;
			bajiaoshanNum.text = string.Empty;
			huangjinshengId = -1;
			huangjinshengNum.text = string.Empty;
		} else if (level >= 2 && level < 15) {
			// Locked slots keep whatever Overlay sprite the prefab has; only unlocked ones get
			// their icon loaded here.
			hulu.FindChild("Overlay").GetComponent<UI2DSprite>().sprite2D = ResControler.getInstance().getSprite("UI/"+"hulu","hulu");
			yinyangpingId = -1;
			yinyangpingNum.text = string.Empty;
			linglongtaId = -1;
			linglongtaNum.text = string.Empty;
			bajiaoshangId = -1;
			bajiaoshanNum.text = string.Empty;
			huangjinshengId = -1;
			huangjinshengNum.text = string.Empty;
		} else if (level >= 15 && level < 18) {
			hulu.FindChild("Overlay").GetComponent<UI2DSprite>().sprite2D = ResControler.getInstance().getSprite("UI/"+"hulu","hulu");
			yinyangping.FindChild("Overlay").GetComponent<UI2DSprite>().sprite2D = ResControler.getInstance().getSprite("UI/"+"yinyangping","yinyangping");
			linglongtaId = -1;
			linglongtaNum.text = string.Empty;
			bajiaoshangId = -1;
			bajiaoshanNum.text = string.Empty;
			huangjinshengId = -1;
			huangjinshengNum.text = string.Empty;
		} else if (level >= 18 && level < 20) {
			hulu.FindChild("Overlay").GetComponent<UI2DSprite>().sprite2D = ResControler.getInstance().getSprite("UI/"+"hulu","hulu");
			yinyangping.FindChild("Overlay").GetComponent<UI2DSprite>().sprite2D = ResControler.getInstance().getSprite("UI/"+"yinyangping","yinyangping");
			linglongta.FindChild("Overlay").GetComponent<UI2DSprite>().sprite2D = ResControler.getInstance().getSprite("UI/"+"linlongta","linlongta");
			bajiaoshangId = -1;
			bajiaoshanNum.text = string.Empty;
			huangjinshengId = -1;
			huangjinshengNum.text = string.Empty;
		} else if (level >= 20 && level < 22) {
			hulu.FindChild("Overlay").GetComponent<UI2DSprite>().sprite2D = ResControler.getInstance().getSprite("UI/"+"hulu","hulu");
			yinyangping.FindChild("Overlay").GetComponent<UI2DSprite>().sprite2D = ResControler.getInstance().getSprite("UI/"+"yinyangping","yinyangping");
			linglongta.FindChild("Overlay").GetComponent<UI2DSprite>().sprite2D = ResControler.getInstance().getSprite("UI/"+"linlongta","linlongta");
			huangjinsheng.FindChild("Overlay").GetComponent<UI2DSprite>().sprite2D = ResControler.getInstance().getSprite("UI/"+"huangjinshen","huangjinshen");
			bajiaoshangId = -1;
			bajiaoshanNum.text = string.Empty;
		} else if (level >= 22) {
			hulu.FindChild("Overlay").GetComponent<UI2DSprite>().sprite2D = ResControler.getInstance().getSprite("UI/"+"hulu","hulu");
			yinyangping.FindChild("Overlay").GetComponent<UI2DSprite>().sprite2D = ResControler.getInstance().getSprite("UI/"+"yinyangping","yinyangping");
			linglongta.FindChild("Overlay").GetComponent<UI2DSprite>().sprite2D = ResControler.getInstance().getSprite("UI/"+"linlongta","linlongta");
			huangjinsheng.FindChild("Overlay").GetComponent<UI2DSprite>().sprite2D = ResControler.getInstance().getSprite("UI/"+"huangjinshen","huangjinshen");
			bajiaoshan.FindChild("Overlay").GetComponent<UI2DSprite>().sprite2D = ResControler.getInstance().getSprite("UI/"+"bajiaoshan","bajiaoshan");
		}
	}
	
	// Update is called once per frame
	void Update () {
		// Runs every frame, so counts changed elsewhere through LocalData appear without any
		// event. The slot order differs from Start, but each check is independent.
		if (this.bajiaoshangId != -1) {
			this.bajiaoshanNum.text = LocalData.getInstance().getDaojuBajiaoshan().ToString();
		}
		if (this.huluId != -1) {
			this.huluNum.text = LocalData.getInstance().getDaojuHuluNum().ToString();
		}
		if (this.huangjinshengId != -1) {
			this.huangjinshengNum.text = LocalData.getInstance().getDaojuHuangjinsheng().ToString();
		}
		if (this.linglongtaId != -1) {
			this.linglongtaNum.text = LocalData.getInstance().getDaojuLinglongta().ToString();
		}
		if (this.yinyangpingId != -1) {
			this.yinyangpingNum.text = LocalData.getInstance().getDaojuYinyangping().ToString();
		}
	}
}
