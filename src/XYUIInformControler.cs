/*
 * Runs a purchase dialog for materials or props that are paid in yuanbao. init loads the item
 * prefabs, totals the cost and rounds it up to whole hundreds. It then subtracts the local balance
 * into DiffYuanbao. If that is positive, it picks a charging pack to offer. The Sure button calls
 * sure. On a shortfall sure starts an RMB payment, and payRMBCallback grants the pack and calls
 * sure again. With no shortfall sure grants the props, deducts the yuanbao, calls clickCallback
 * and closes the dialog.
 */
using UnityEngine;

public class XYUIInformControler : MonoBehaviour {

	public string[] propIds;
	public string[] propNums;
	public int DiffYuanbao;
	public int ChargeYuanbao;
	public int PayRMB;
	public int PayYuanbao;
	/// <summary>
	/// The charging pack chosen by init when yuanbao are short. sure and payRMBCallback read it.
	/// </summary>
	public DataCharging dataCharge;
	/// <summary>
	/// The rounded cost from the last init, deducted by sure.
	/// </summary>
	private int yuanbaoNum;
	/// <summary>
	/// x and y give the first material icon's position, and z is the horizontal spacing between
	/// icons.
	/// </summary>
	public Vector3 materialBaseCoor = new Vector3 (-170, 75, 240);
	public Vector3 propBaseCoor = new Vector3(-50, 50, 0);
	public ClickCallbackDelegate clickCallback;
	

	void Start () {
		UIEventListener.Get (transform.FindChild ("close").gameObject).onClick = close;
	}
	
	private void close(GameObject obj){
		// Unity's Destroy is deferred to the end of the frame, so childCount and the indices stay
		// valid while this loop runs.
		for (int i=0; i<transform.childCount; i++) {
						Transform child = transform.GetChild (i);
						if (child.name == "materialPrefab") {
								Destroy (child.gameObject);
				}
        }

		gameObject.SetActive (false);
	}
	 
	private void sure(GameObject obj){



		// DiffYuanbao comes from init, and a successful payment sets it to 0 before calling sure
		// again.
		if (DiffYuanbao > 0) {

						if (dataCharge != null) {
			
				
								Debug.Log ("onclick 购买");


				// The pack's ChargingID is cast to a pay type, and payRMBCallback receives the
				// result.
				XYPayControler.payRMB ((PayImmediateType)dataCharge.ChargingID, payRMBCallback,false);

			
		

						}
				} else {

			// The props are granted and the yuanbao deducted only when a callback was supplied.
			// Either way the dialog closes.
			if(clickCallback != null){
				// propIds and propNums are parallel arrays read by the same index.
				for (int i=0; i<propIds.Length; i++) {
					
					int propID = int.Parse (propIds [i]);
					Tools.addRewardWithId(propID, int.Parse (propNums [i]));
				}
				LocalData.getInstance().addYuanbaoNum(yuanbaoNum * -1);
				
				clickCallback(null);
			}
						Debug.Log ("购买成功");
						close (obj);

				}
	}
	
	/// <summary>
	/// propsId and propsNum are split by Tools.splitString into matching id and count lists. The
	/// Sure button is bound here, so the dialog responds only after init.
	/// </summary>
	public void init(InformType type, string propsId, string propsNum, string tips, ClickCallbackDelegate _clickCallback = null){
		gameObject.SetActive (true);

		clickCallback = _clickCallback;
		UIEventListener.Get(transform.FindChild("Sure").gameObject).onClick = sure;

		propIds=Tools.splitString(propsId);
		propNums=Tools.splitString(propsNum);
		switch (type) {
				case InformType.BuyMaterial : 
						yuanbaoNum = 0;
						// Each material adds price times count to the cost and gets its own icon.
						for (int i=0; i<propIds.Length; i++) {
								Object myPrefab=Resources.Load("Prefab/XYUIMaterialPrefab",typeof(GameObject));
								GameObject material = myPrefab as GameObject;
							
				
						 
						int pID = int.Parse (propIds [i]);
			
						int pNum = int.Parse (propNums [i]);
						DataProps prop = DataSource.propMap [pID];
						yuanbaoNum = yuanbaoNum + (prop.price * pNum);
						
						GameObject newProp = (GameObject)Instantiate (material);
						newProp.transform.parent = transform;
						// With the default base, icons sit at x = -170, 70, 310 for i = 0, 1, 2.
						newProp.transform.localPosition = new Vector3 (materialBaseCoor.x + i * materialBaseCoor.z, materialBaseCoor.y, 0);
						newProp.transform.localScale = Vector3.one;
						newProp.GetComponent<UI2DSprite>().sprite2D = ResControler.getInstance().getSprite("UI/"+prop.icon,prop.icon);
						newProp.transform.FindChild ("Num").GetComponent<UILabel>().text = propNums [i];
						// The fixed name lets close find and destroy these icons.
						newProp.transform.name = "materialPrefab";
				


				}
					Debug.Log ("所需元宝数量：" + yuanbaoNum);
					// Rounds up to whole hundreds: 250 becomes 2 + 1 = 3, and 200 becomes 2.
					yuanbaoNum = (yuanbaoNum / 100) + (yuanbaoNum % 100 > 0 ? 1 : 0);
					DiffYuanbao = yuanbaoNum - LocalData.getInstance().getYuanbaoNum();
					if (DiffYuanbao > 0) {
							Debug.Log ("元宝不足");
		
							// The charging pack is chosen from the size of the shortfall.
							int code = (int) XYPayControler.getPayImmediateType(DiffYuanbao);
		
							dataCharge = DataSource.mapCharging [code];
							transform.FindChild ("Tips").gameObject.SetActive (true);
							transform.FindChild ("Tips").GetComponent<UILabel> ().text = dataCharge.contents;
		

		
					} else {
							transform.FindChild ("Tips").gameObject.SetActive (false);
		
					}
					transform.FindChild ("material_num").GetComponent<UILabel> ().text = yuanbaoNum.ToString ();
					break;

			// Only the first id and count are used here. The count alone feeds the cost before
			// rounding, so a count of 5 gives 1.
			case InformType.BuyProp :
				
				yuanbaoNum = 0;
				DiffYuanbao =0;
				Object myPrefab2=Resources.Load("Prefab/XYUIPropPrefab",typeof(GameObject));
				GameObject propPrefab = myPrefab2 as GameObject;
				int pID2 = int.Parse (propIds [0]);
				
				int pNum2 = int.Parse (propNums [0]);
				yuanbaoNum = yuanbaoNum + pNum2;
				DataProps propData = DataSource.propMap [pID2];
				
				GameObject newProp2 = (GameObject)Instantiate (propPrefab);
				newProp2.transform.parent = transform;
				newProp2.transform.localPosition = propBaseCoor;
				newProp2.transform.localScale = Vector3.one;
				newProp2.GetComponent<UI2DSprite>().sprite2D = ResControler.getInstance().getSprite("UI/"+propData.icon,propData.icon);
				newProp2.transform.FindChild ("Num").GetComponent<UILabel>().text = "X" + propNums [0];
				yuanbaoNum = (yuanbaoNum / 100) + (yuanbaoNum % 100 > 0 ? 1 : 0);
				DiffYuanbao = yuanbaoNum - LocalData.getInstance().getYuanbaoNum();
if (DiffYuanbao > 0) {
	Debug.Log ("元宝不足");
				}
				transform.FindChild ("material_num").GetComponent<UILabel> ().text = yuanbaoNum.ToString ();
				break;
		// Only the first entry is used; the cost is price times count. On a shortfall the pack is
		// chosen from the prop id, not from the amount.
		case InformType.BuyDaoju :
				
			yuanbaoNum = 0;
			DiffYuanbao =0;
			Object myPrefab4=Resources.Load("Prefab/XYUIPropPrefab",typeof(GameObject));
			GameObject daojuPrefab = myPrefab4 as GameObject;
			int pID4 = int.Parse (propIds [0]);
			
			int pNum4 = int.Parse (propNums [0]);
			DataProps daojuData = DataSource.propMap [pID4];
			yuanbaoNum = yuanbaoNum + pNum4 * daojuData.price;
			
			GameObject newProp4 = (GameObject)Instantiate (daojuPrefab);
			newProp4.transform.parent = transform;
			newProp4.transform.localPosition = propBaseCoor;
			newProp4.transform.localScale = Vector3.one;
			newProp4.GetComponent<UI2DSprite>().sprite2D = ResControler.getInstance().getSprite("UI/"+daojuData.icon, daojuData.icon);
			newProp4.transform.FindChild ("Num").GetComponent<UILabel>().text = "X" + propNums [0];
			yuanbaoNum = (yuanbaoNum / 100) + (yuanbaoNum % 100 > 0 ? 1 : 0);
			DiffYuanbao = yuanbaoNum - LocalData.getInstance().getYuanbaoNum();
			if (DiffYuanbao > 0) {
				Debug.Log ("元宝不足");
				
				int code = (int) XYPayControler.getDaojuImmediateType(propIds[0]);
				
				dataCharge = DataSource.mapCharging [code];
				transform.FindChild ("Tips").gameObject.SetActive (true);
				transform.FindChild ("Tips").GetComponent<UILabel> ().text = dataCharge.contents;
				
				
				
			} else {
				transform.FindChild ("Tips").gameObject.SetActive (false);
				
			}
			transform.FindChild ("material_num").GetComponent<UILabel> ().text = yuanbaoNum.ToString ();
			break;
					

			}

	}

	/// <summary>
	/// On success the pack's rewards go to LocalData first, so the sure call that follows sees
	/// DiffYuanbao at 0 and grants the props.
	/// </summary>
	public void payRMBCallback(string payCode, bool isSuccess){
		if (isSuccess) {
			DiffYuanbao = 0;
			string []rewardId = Tools.splitString(dataCharge.rewardId);
			string []rewardNum = Tools.splitString(dataCharge.rewardNum);
			for (int i=0; i<rewardId.Length; i++) {
				int id = int.Parse(rewardId[i]);
				int num = int.Parse(rewardNum[i]);
				LocalData.getInstance().addGoods(id, num);
			}
			sure(null);
			
		} else {
			Debug.LogError("支付失败：" + payCode);
		}
	}



	
	public void initError(string error){
		transform.FindChild ("Label").GetComponent<UILabel>().text=error;
	}
}
