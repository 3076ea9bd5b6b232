/*
 * Turns a shop slot into a buy button. The object's name picks a shop entry, and a click opens the
 * shared purchase popup with that entry. On success, the popup's callback grants each listed
 * reward and flies its icon to the bag.
 */
using UnityEngine;

public class XYCuxiaoItem : MonoBehaviour {
	private DataShop data;
	private int index;
	void Start () {
		this.init ();
	}

	void init(){
		// Only the last character of the name counts, so a slot named "Item3" maps to shop key 10;
		// the event id in buy subtracts the same offset again.
		this.index = int.Parse (this.transform.name.Substring (this.transform.name.Length - 1)) + 7;

		data = DataSource.mapShop [this.index];

		UIEventListener.Get (this.gameObject).onClick = buy;
	}

	void buy(GameObject sender){
		string eventId = "UI_Cuxiao_" + (this.index-7).ToString();
		XYTalkingData.getInstance ().XYCustomEvent (eventId);
		this.transform.parent.parent.FindChild ("XYUI_BuyProp").GetComponent<XYPopController> ().initYuanbao (this.data.totalprice,
		                          data.icon, this.data.saleNum, this.data.editName, this.data.description, "促销宝箱", callback);
	}

	void callback(bool isSuccess){
		if (isSuccess) {
			TDGAItem.OnPurchase(data.editName, data.saleNum, data.unitprice);

			Tools.fulfilMission(MissionType.PurchaItem, 1);
			Debug.Log ("获得："+data.editName + data.saleNum);


			// Ids and counts are paired by position, so rewardNum needs at least as many entries
			// as rewardId.
			string[] rewardIds = Tools.splitString(data.rewardId);
			string[] rewardNums = Tools.splitString(data.rewardNum);
			for (int i=0; i<rewardIds.Length; i++) {
				int goodId = int.Parse(rewardIds[i]);
				int goodNum = int.Parse(rewardNums[i]);
				LocalData.getInstance().addGoods(goodId,goodNum);
				GameObject flyObj = this.transform.root.FindChild ("UIPanel").FindChild ("FlyObj"+(i+1)).gameObject;
				string icon = DataSource.propMap[goodId].icon;
				flyObj.GetComponent<UI2DSprite>().sprite2D = ResControler.getInstance().getSprite("UI/"+icon,icon);
				flyObj.transform.position = this.transform.position;
				// Each icon starts on this slot and is spread 100 units apart: reward 0 lands at
				// -200, reward 2 at 0.
				flyObj.transform.localPosition += new Vector3((i - 2)* 100,0 , 0);
				flyObj.SetActive(true);
				flyObj.GetComponent<UI2DSprite>().depth = 100;
				XYAnimationControler.getInstance().PlayFlyToBagAnimation(flyObj);
			}
		}
	}
}
