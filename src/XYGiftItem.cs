/*
 * Drives one row of a gift list. init must be called from outside. It derives the row number from
 * the object's name, alternates the background by grid position, fills the tips text and button
 * art, and wires the button. onOperation then either starts a paid purchase or grants a free
 * reward, depending on that row number. Paid purchases come back through callBack, which grants
 * goods per pay code and, for one-time gifts, removes the row from the grid.
 */
using UnityEngine;

public class XYGiftItem : MonoBehaviour {

	public PayImmediateType payCode;
	private int index;

	public void init(){
		// Last digit plus one, so "Gift0" is row 1 and "Gift6" is row 7; the switch in onOperation
		// uses these numbers.
		this.index = int.Parse(
			this.transform.name.Substring(this.transform.name.Length - 1)) + 1;
		int columnIndex = this.transform.parent.GetComponent<UIGrid>().GetIndex(this.transform);
		// Grid indexes 0, 2, 4 get k_bg6 and odd ones get k_bg8; the name check avoids reloading a
		// sprite already in place.
		if (columnIndex%2 == 0) {
			if(this.transform.GetComponent<UI2DSprite>().sprite2D.name != "k_bg6"){
				this.transform.GetComponent<UI2DSprite>().sprite2D = ResControler.getInstance().getSprite("UI/k_bg6","k_bg6");
			}
		} else {
			if(this.transform.GetComponent<UI2DSprite>().sprite2D.name != "k_bg8"){
				this.transform.GetComponent<UI2DSprite>().sprite2D = ResControler.getInstance().getSprite("UI/k_bg8","k_bg8");
			}
		}
		if (this.transform.FindChild ("Tips") != null) {
			// Rows with no pay code keep the prefab text but still get the tips colour.
			if (this.payCode != PayImmediateType.Null) {
				this.transform.FindChild ("Tips").GetComponent<UILabel> ().text = DataSource.mapCharging [(int)this.payCode].contents;
			}
			Tools.setTipsColor(this.transform.FindChild ("Tips").GetComponent<UILabel> ());
		}
		// Row 6 shows a claim button while isFirstChongzhi is true and a recharge button
		// otherwise, matching the two paths in getPantao.
		if (index == 6) {
			if(LocalData.getInstance().isFirstChongzhi()){
				this.transform.FindChild("Button").GetComponent<UI2DSprite>().sprite2D = ResControler.getInstance().getSprite("UI/"+"B_green","B_green");
				this.transform.FindChild("Button").FindChild("Overlay").GetComponent<UI2DSprite>().sprite2D = ResControler.getInstance().getSprite("UI/"+"T_get","T_get");
			}else{
				this.transform.FindChild("Button").GetComponent<UI2DSprite>().sprite2D = ResControler.getInstance().getSprite("UI/"+"B_red","B_red");
				this.transform.FindChild("Button").FindChild("Overlay").GetComponent<UI2DSprite>().sprite2D = ResControler.getInstance().getSprite("UI/"+"T_chongzhi","T_chongzhi");
			}
		}

		// Row 3 turns green above level 20, the same test getShaseng uses before granting.
		if (index == 3) {
			if(LocalData.getInstance().getCurrentMaxLevel() > 20){
				this.transform.FindChild("Button").GetComponent<UI2DSprite>().sprite2D = ResControler.getInstance().getSprite("UI/"+"B_green","B_green");
			}else{
				this.transform.FindChild("Button").GetComponent<UI2DSprite>().sprite2D = ResControler.getInstance().getSprite("UI/"+"B_red","B_red");
			}
		}

		UIEventListener.Get(transform.FindChild ("Button").gameObject).onClick = this.onOperation;
	}

	void remove(){
		this.transform.parent.GetComponent<UIGrid> ().RemoveChild (this.transform);
		this.gameObject.SetActive (false);
	}

	void onOperation(GameObject obj){
		XYSoundEffectControler.getInstance ().playSound ("button");
		string eventId = "UI_Fuli_" + index.ToString();
		XYTalkingData.getInstance ().XYCustomEvent(eventId);
		switch (this.index) {
		case 1:
			XYPayControler.payRMB(PayImmediateType.Gift_New,callBack,false);
			break;
		case 2:
			XYPayControler.payRMB(PayImmediateType.Gift_Youhui,callBack,false);
			break;
		case 3:
			getShaseng();
			break;
		case 4:
			XYPayControler.payRMB(PayImmediateType.Gift_1mao,callBack,false);
			break;
		case 5:
			XYPayControler.payRMB(PayImmediateType.Gift_hammer,callBack,false);
			break;
		case 6:
			getPantao ();
			break;
		case 7:
			getYuanbao ();
			break;
		default:
			break;
		}
	}

	void getShaseng(){
		if(LocalData.getInstance().getCurrentMaxLevel() > 20){
			LocalData.getInstance().skillLevelUp(10202,10);
			LocalData.getInstance().triger20LevelGift();
			this.remove();
		}
	}


	void getPantao() {
		if (LocalData.getInstance().isFirstChongzhi()) {
			LocalData.getInstance().trigerChongzhiGift();
			LocalData.getInstance().addPantaoNum(1000);
			this.remove ();
		} else {
			getYuanbao ();
		}
	}

	/// <summary>
	/// Hides the object three levels up and opens the shop on its Chongzhi page instead of granting
	/// anything.
	/// </summary>
	void getYuanbao() {
		this.transform.parent.parent.parent.gameObject.SetActive (false);
		InitUIPrefab.getInstance ().mInstantiate ("UIPanel").FindChild ("UIShop").GetComponent<XYShopController> ().init (ShopType.Chongzhi, 1);
	}

	void callBack(string payCode,bool isSuccess){
		if (isSuccess) {
			XYTalkingData.getInstance().payRMBSuccess(payCode,false);

			// The pay code arrives as a string and is parsed back to the enum; int.Parse throws on
			// a non-numeric string.
			PayImmediateType codeType = (PayImmediateType)(int.Parse(payCode));
			switch(codeType){
			case PayImmediateType.Gift_New:
				LocalData.getInstance().trigeNewHandGift();
				LocalData.getInstance().skillLevelUp(10442,10);
				LocalData.getInstance().addChuiziNum(6);
				this.remove();
				break;
			// Gift_Youhui grants goods without calling remove, so that row stays in the grid after
			// purchase.
			case PayImmediateType.Gift_Youhui:
				LocalData.getInstance().addXiandanNum(3000);
				LocalData.getInstance().addPantaoNum(3000);
				LocalData.getInstance().addChuiziNum(3);
				break;
			case PayImmediateType.Gift_hammer:
				LocalData.getInstance().trigerHammerGift();
				LocalData.getInstance().addChuiziNum(10);
				this.remove();
				break;
			case PayImmediateType.Gift_1mao:
				LocalData.getInstance().trigeTiliGift();
				LocalData.getInstance().addBaoziMax(10);
				this.remove();
				break;
			default:
				break;
			}



		}
	}
}
