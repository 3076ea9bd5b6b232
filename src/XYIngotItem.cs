/*
 * Sets up one recharge button. The last digit of the object's name picks one of five pay codes,
 * and the button label shows that code's price. A click logs an analytics event and starts
 * payment.
 */
using UnityEngine;

public class XYIngotItem : MonoBehaviour {
	private int index;
	public bool is360 = false;
	private PayImmediateType payCode;

	// Use this for initialization
	void Start () {
		this.init ();
	}

	void init(){
		this.index = int.Parse (this.transform.name.Substring (this.transform.name.Length - 1));
		// Any other digit keeps the Yuanbao_10 default.
		this.payCode = PayImmediateType.Yuanbao_10;
		switch (this.index) {
		case 1:
			this.payCode = PayImmediateType.Yuanbao_10;
			break;
		case 2:
			this.payCode = PayImmediateType.Yuanbao_50;
			break;
		case 3:
			this.payCode = PayImmediateType.Yuanbao_100;
			break;
		case 4:
			this.payCode = PayImmediateType.Yuanbao_150;
			break;
		case 5:
			this.payCode = PayImmediateType.Yuanbao_190;
			break;
		default:
			break;
		}

		DataCharging charge = DataSource.mapCharging [(int)this.payCode];
		
		Transform btnTran = this.transform.FindChild ("Button");

		// Integer division drops the remainder: a price of 600 shows "￥6.00", and so would 650.
		string price = charge.price / 100 + "";
		btnTran.FindChild ("Label").GetComponent<UILabel> ().text = "￥" + price + ".00";
		UIEventListener.Get (btnTran.gameObject).onClick = this.onBuy;
	}

	void onBuy(GameObject obj){
		string eventId = "UI_chongzhi_B" + index.ToString();
		XYTalkingData.getInstance ().XYCustomEvent (eventId);
		// No callback is passed, so nothing here reacts to the payment result.
		XYPayControler.payRMB (this.payCode, null,is360);
	}
}
