/*
 * Level unlock check panel. It scales in, shows the level's map and two unlock conditions with
 * check marks, and counts the player's progress. It then points ButtonOpen at one of three
 * actions. Too few unlocked skills leads to the lottery. Enough skills but too few at the required
 * level leads to the level-up panel. Both conditions met opens the level select panel.
 */
using UnityEngine;
using System.Collections.Generic;

public class XYUILevelCheckControler : MonoBehaviour {
	private DataLevel data;
	public void initWithData(DataLevel dataLevel){
		XYSoundEffectControler.getInstance().playSound("menuopen", 0);

		data = dataLevel;
		TweenScale ts = GetComponent<TweenScale>();
		transform.localScale=Vector3.zero;
		ts.ResetToBeginning();
		ts.PlayForward();
		transform.gameObject.SetActive(true);
		string mapPrefix="P_map0";
		// There are twenty levels per map: ids 1 to 20 give P_map01, and id 21 gives P_map02.
		int num=(data.id-1)/20+1;
		string map=mapPrefix+num.ToString();
		transform.FindChild ("Map").GetComponent<UI2DSprite> ().sprite2D = ResControler.getInstance ().getSprite ("UI/" + map, map);
		Transform checkValue=transform.FindChild("CheckValue");
		checkValue.FindChild("Tips1").GetComponent<UILabel>().text="拥有至少"+data.openlimit1.ToString()+"种技能";
		// openlimit2 splits into a skill count at index 0 and a required level at index 1.
		string[] splitStr=Tools.splitString(data.openlimit2);
		checkValue.FindChild("Tips2").GetComponent<UILabel>().text="至少"+splitStr[0]+"种技能达到"+splitStr[1]+"级";
		int limit1=data.openlimit1;
		int limit2=int.Parse(splitStr[0]);
		int limit3=int.Parse(splitStr[1]);

		List<long> skillList = LocalData.getInstance().getUnlockedSkillsWithLevel();
		int skillLevel2Num=0;
		int unlockSkillNum=0;
		// The marks are reset each call because the panel object is reused.
		checkValue.FindChild("Tips1").FindChild("check_ok").gameObject.SetActive(false);
		checkValue.FindChild("Tips1").FindChild("check").gameObject.SetActive(true);
		checkValue.FindChild("Tips2").FindChild("check_ok").gameObject.SetActive(false);
		checkValue.FindChild("Tips2").FindChild("check").gameObject.SetActive(true);
				// The level condition is checked only once enough skills are unlocked; otherwise
				// skillLevel2Num stays 0.
				if(skillList.ToArray().Length >= limit1){
			unlockSkillNum=limit1;

						checkValue.FindChild("Tips1").FindChild("check_ok").gameObject.SetActive(true);
						checkValue.FindChild("Tips1").FindChild("check").gameObject.SetActive(false);
						long[] levelArray = skillList.ToArray ();
						
						// Each list entry is treated as one skill's level. With limit3 = 2, levels
						// {1,2,3} count 2.
						for(int i=0; i< levelArray.Length; i++){
							int level = (int)levelArray[i];
				if(level >= limit3){
					skillLevel2Num++;

				}
			}
					if(skillLevel2Num>= limit2){
				// Both shown counts are capped at their limits, so a progress label never reads,
				// for example, 5/3.
				skillLevel2Num = limit2;
						checkValue.FindChild("Tips2").FindChild("check_ok").gameObject.SetActive(true);
						checkValue.FindChild("Tips2").FindChild("check").gameObject.SetActive(false);
				UIEventListener.Get(transform.FindChild("ButtonOpen").gameObject).onClick = open;
				// Returning here leaves both tip labels without the "(x/y)" suffix.
				return;

			}else{
				UIEventListener.Get(transform.FindChild("ButtonOpen").gameObject).onClick = levelUp;
			}

				}else{
			unlockSkillNum=skillList.ToArray().Length;
			UIEventListener.Get(transform.FindChild("ButtonOpen").gameObject).onClick = choujiang;
				}
		// The suffix is added to text set earlier in this call, so it does not pile up across
		// calls.
		UILabel text = checkValue.FindChild("Tips1").GetComponent<UILabel>();
						
						string str1 =text.text;
						
						
							text.text = str1 + "(" + unlockSkillNum.ToString() +"/" +  data.openlimit1.ToString() + ")";
				
				
		
		
		UILabel text2= checkValue.FindChild("Tips2").GetComponent<UILabel>();
		
						string str2 =text2.text;
						

						text2.text = str2 + "(" + skillLevel2Num.ToString() +"/" +  splitStr[0] + ")";
				

	}
	public void levelUp(GameObject obj){
		XYSoundEffectControler.getInstance().playSound("button", 0);
		gameObject.SetActive (false);
		InitUIPrefab.getInstance().mInstantiate("UpPanel").GetComponent<XYUILevelUpControler>().init(false);
	}
	public void choujiang(GameObject obj){
		XYSoundEffectControler.getInstance().playSound("button", 0);
		gameObject.SetActive (false);
		InitUIPrefab.getInstance ().mInstantiate ("UIchoujiang").FindChild("choujiang").GetComponent<XYUILottery> ().init (false);
	}
	public void open(GameObject obj){
		XYSoundEffectControler.getInstance().playSound("button", 0);
		gameObject.SetActive (false);
		// The level select panel gets both the level id and its data.
		InitUIPrefab.getInstance().mInstantiate("UILevelSelectPanel").GetComponent<XYUILevelSelectControler>().showLevelSelectPanel(data.id,data);
	}
		// Use this for initialization
	void Start () {
	
	}
	

}
