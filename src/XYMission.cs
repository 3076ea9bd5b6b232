/*
 * Displays one daily mission row and acts on its button. init loads the mission's data, reward
 * icon, stars and progress, then refresh draws the progress text and a go or collect button. A
 * click either claims the reward or opens another UI. Claiming updates LocalData and
 * GameConst.missionidWithType and asks XYMissionController to drop the row; otherwise the
 * controller receives the mission's gowhere value.
 */
using UnityEngine;

public class XYMission : MonoBehaviour {

	private int completeNum;
	private int currentNum;
	private string tips;

	private Transform root;
	private DataMission data;
	public void init(Transform _root, int missionId,int missionProcess){
		this.root = _root;
		this.data = DataSource.mapMission [missionId];
		UIEventListener.Get (this.transform.FindChild ("Go").gameObject).onClick = onButtonClick;
		this.completeNum = this.data.amount;
		string icon = DataSource.propMap[this.data.rewardId].icon;
		this.transform.FindChild ("RewardIcon").GetComponent<UI2DSprite> ().sprite2D = ResControler.getInstance().getSprite("UI/"+icon,icon);
		this.transform.FindChild ("RewardIcon").FindChild ("Num").GetComponent<UILabel> ().text = this.data.rewardNum.ToString ();
		int star = this.data.starLevel;
		Transform starsTran = this.transform.FindChild ("Stars");
		// Shows starLevel minus one stars: starLevel 3 activates children 0 and 1 and hides the
		// rest.
		for (int i=0; i<starsTran.childCount; i++) {
			if(i < star - 1){
				starsTran.GetChild(i).gameObject.SetActive(true);
			}else{
				starsTran.GetChild(i).gameObject.SetActive(false);
			}
		}
		
		this.currentNum = missionProcess;
		this.tips = this.data.conteng;

		this.refresh ();
	}

	public void refresh(){
		// Progress is capped at the target, so 7 of 5 reads (5/5).
		if (this.currentNum >= this.completeNum) {
			this.currentNum = this.completeNum;
			// The name carries state: "Mission_12" becomes "Mission_02" once done, and the
			// controller looks for both prefixes when it fills slots.
			this.transform.name = "Mission_0" + this.transform.name.Substring(this.transform.name.IndexOf("_1") + 2);
			this.transform.parent.GetComponent<UIGrid>().Reposition();

			this.transform.FindChild("Go").FindChild("Overlay").GetComponent<UI2DSprite>().sprite2D = ResControler.getInstance().getSprite("UI/"+"T_getreward","T_getreward");
			this.transform.FindChild("Go").GetComponent<UI2DSprite>().sprite2D = ResControler.getInstance().getSprite("UI/"+"B_green","B_green");
		}else{
			this.transform.FindChild("Go").FindChild("Overlay").GetComponent<UI2DSprite>().sprite2D = ResControler.getInstance().getSprite("UI/"+"T_go","T_go");
			this.transform.FindChild("Go").GetComponent<UI2DSprite>().sprite2D = ResControler.getInstance().getSprite("UI/"+"B_red","B_red");
		}
		this.transform.FindChild ("Go").GetComponent<UIButton> ().normalSprite2D = this.transform.FindChild ("Go").GetComponent<UI2DSprite> ().sprite2D;
		this.transform.FindChild ("Tips").GetComponent<UILabel> ().text = this.tips + string.Format("({0}/{1})", this.currentNum, this.completeNum);
	}

	void onButtonClick(GameObject obj){
		if (this.completeNum <= this.currentNum) {
			LocalData.getInstance().setMissionClose(this.data.missionId);

			// Same key rule as the controller uses: missionTarget when set, else missionType.
			if (this.data.missionTarget > 0) {
				GameConst.missionidWithType.Remove(this.data.missionTarget);
			} else {
				GameConst.missionidWithType.Remove(this.data.missionType);
			}


			GameObject flyObj = this.transform.root.FindChild("UIPanel").FindChild("FlyObj1").gameObject;
			flyObj.SetActive(true);
			flyObj.transform.GetComponent<UI2DSprite>().sprite2D = this.transform.FindChild("RewardIcon").GetComponent<UI2DSprite>().sprite2D;
			flyObj.transform.position = this.transform.FindChild("RewardIcon").position;
			flyObj.GetComponent<UI2DSprite>().depth = 100;
			flyObj.transform.localScale = Vector3.one;
			// Reward id 503 flies to the ingot counter, 516 to the tili counter, and anything else
			// to the bag.
			if(this.data.rewardId != 503){
				if(this.data.rewardId == 516){
					XYAnimationControler.getInstance().PlayFlyToTiliAnimation(flyObj);
				}else{
					XYAnimationControler.getInstance().PlayFlyToBagAnimation(flyObj);
				}
			}else{
				XYAnimationControler.getInstance().PlayFlyToIngotAnimation(flyObj);
			}

			// Goods are granted here, before the controller hides the row.
			LocalData.getInstance().addGoods(this.data.rewardId,this.data.rewardNum);

			
			this.root.GetComponent<XYMissionController>().submitOneTask(this.gameObject,this.data.missionId);
		}else{
			// Not yet complete: the controller opens the UI whose type is the mission's gowhere
			// value and hides the mission panel.
			this.root.GetComponent<XYMissionController>().goTask(this.gameObject,this.data.gowhere);
		}
	}
}
