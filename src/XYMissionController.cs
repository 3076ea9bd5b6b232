/*
 * Runs the daily mission panel. init pops the panel in, hides every grid slot and fills one slot
 * per mission held in LocalData. onRefresh charges a fee of 10 and closes every unfinished
 * mission. It then draws the same number of new ones by weighted random, with no two sharing a
 * type key, stores them, refills the slots and rebuilds GameConst.missionidWithType. XYMission
 * rows call back into submitOneTask and goTask.
 */
using UnityEngine;
using System.Collections.Generic;

public class XYMissionController : MonoBehaviour {

	public void init(){
		TweenScale tween = this.gameObject.GetComponent<TweenScale>();
		// Scale starts at zero so the TweenScale plays from its beginning.
		this.transform.localScale = Vector3.zero;
		tween.ResetToBeginning();
		tween.PlayForward();
		this.gameObject.SetActive (true);
		Transform gridTran = this.transform.FindChild ("Scroll View").FindChild ("Grid");
		UIEventListener.Get (this.transform.FindChild ("B_close").gameObject).onClick = this.onClose;
		UIEventListener.Get (this.transform.FindChild ("B_refresh").gameObject).onClick = this.onRefresh;

		Dictionary<int,int> trunk = LocalData.getInstance().getMissionsId();

		int i = 0;
		// Slots are reused by position. The i-th mission takes child "Mission_1i", or "Mission_0i"
		// if that slot was renamed on completion, which is then renamed back. The grid needs at
		// least as many such children as missions.
		for (int j = 0; j < gridTran.childCount; j++) {
			gridTran.GetChild(j).gameObject.SetActive(false);
		}
		foreach (int missionId in trunk.Keys) {
			Transform missionTran = gridTran.FindChild("Mission_1" + i.ToString());
			if(missionTran == null){
				missionTran = gridTran.FindChild("Mission_0" + i.ToString());
				missionTran.name = "Mission_1" + i.ToString();
			}
			i++;
			missionTran.gameObject.SetActive(true);
			int missionProcess = trunk[missionId];
			missionTran.GetComponent<XYMission>().init(this.transform,missionId,missionProcess);
			gridTran.GetComponent<UIGrid>().AddChild(missionTran.transform);
		}
	}

	void onRefresh(GameObject obj){
		int amount = 0;
		List<int> previousIds = new List<int> ();
		foreach (int prevoiusId in LocalData.getInstance().getMissionsId().Keys) {
			// Unfinished means progress is below the target amount; only those are replaced, and
			// finished missions stay.
			if (DataSource.mapMission [prevoiusId].amount > LocalData.getInstance().getMissionsId()[prevoiusId]) {	
				previousIds.Add (prevoiusId);
				amount ++;
			}
		}
		if (amount <= 0) {
			XYAnimationControler.getInstance ().showPopAnimation("今日任务已完成！");
			return;
		}
		
		// Checked before anything changes, so a failed payment leaves the missions untouched.
		if (!XYPayControler.payYuanbao (null, 10)) {
			XYAnimationControler.getInstance ().showPopAnimation("元宝不足！");
			return;
		}

		TDGAItem.OnPurchase ("刷新任务", 1, 10);

		foreach (int prevoiusId in previousIds){
			LocalData.getInstance().setMissionClose(prevoiusId);
		}

		// Rebuilt from the remaining missions so the draw below skips their type keys.
		GameConst.missionidWithType.Clear ();
		foreach (int missionId in LocalData.getInstance().getMissionsId().Keys) {
			DataMission missionItem = DataSource.mapMission[missionId];
			int key = missionItem.missionType;
			if(missionItem.missionTarget != 0){
				key = missionItem.missionTarget;
			}
			GameConst.missionidWithType.Add(key,missionItem.missionId);
		}

		Transform gridTran = this.transform.FindChild ("Scroll View").FindChild ("Grid");
		for (int i=0; i<gridTran.childCount; i++) {
			gridTran.GetChild (i).gameObject.SetActive (false);
		}

		List<int> trunkTypes = new List<int> ();
		List<int> trunksDefine = new List<int> ();
		// Entry 999 holds the total weight. Ids 1 to Count-1 are each written probability times;
		// weights 2 and 3 give [1,1,2,2,2] with a total of 5. The ids must be contiguous and the
		// total must match.
		int mapsum = DataSource.mapMission [999].probability;
		int[] trunkId = new int[mapsum];
		int indexTrunk = 0;
		for (int i=0; i<DataSource.mapMission.Count-1; i++) {
			DataMission item = DataSource.mapMission [i + 1];
			for(int k=0;k<item.probability;k++){
				trunkId[indexTrunk] = item.missionId;
				indexTrunk ++;
			}
		}

		Debug.Log ("sum mission:"+indexTrunk);

		// Draws repeat until amount distinct new keys are found, so the table must offer at least
		// that many keys not already in use, or the loop never ends.
		while (trunkTypes.Count < amount) {
			// The index is getRandom minus one, so getRandom must return 1 to mapsum.
			int randomTrunk = Tools.getRandom (mapsum) - 1;
			DataMission missionData = DataSource.mapMission [trunkId [randomTrunk]];
			int id = missionData.missionType;
			if(missionData.missionTarget != 0){
				id = missionData.missionTarget;
			}
			if(GameConst.missionidWithType.ContainsKey(id)){
				continue;
			}
			if (!trunkTypes.Contains (id)) {
				Debug.Log("missionId:" + missionData.missionId);
				trunkTypes.Add(id);
				trunksDefine.Add(missionData.missionId);
			} else {
				continue;
			}
		}

		LocalData.getInstance().addMissionsId(trunksDefine);

		Dictionary<int,int> trunk = LocalData.getInstance().getMissionsId();
		int j = 0;
		foreach (int missionId in trunk.Keys) {
			Transform missionTran = gridTran.FindChild("Mission_1" + j.ToString());
			if(missionTran == null){
				missionTran = gridTran.FindChild("Mission_0" + j.ToString());
				missionTran.name = "Mission_1" + j.ToString();
			}
			j++;
			missionTran.gameObject.SetActive(true);
			int missionProcess = trunk[missionId];
			missionTran.GetComponent<XYMission>().init(this.transform,missionId,missionProcess);
			gridTran.GetComponent<UIGrid>().AddChild(missionTran.transform);
		}

		// Rebuilt again so it also includes the newly added missions.
		GameConst.missionidWithType.Clear();
		foreach (int missionId in LocalData.getInstance().getMissionsId().Keys) {
			DataMission missionItem = DataSource.mapMission[missionId];
			int key = missionItem.missionType;
			if(missionItem.missionTarget != 0){
				key = missionItem.missionTarget;
			}
			GameConst.missionidWithType.Add(key,missionItem.missionId);
		}
		
	}

	void onClose(GameObject obj){
		XYUIMainPanelControler.getInstance().close(this.gameObject);
	}

	public void submitOneTask(object sender,int id){
		GameObject obj = sender as GameObject;
		UIGrid grid = this.transform.FindChild ("Scroll View").FindChild ("Grid").GetComponent<UIGrid> ();
		grid.RemoveChild(obj.transform);
		obj.SetActive(false);
	}
	
	public void goTask(object sender,int uitype){
		XYUIMainPanelControler.getInstance().showUI((UITypes)uitype);
		this.gameObject.SetActive (false);
	}
}
