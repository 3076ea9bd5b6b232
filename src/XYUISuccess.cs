/*
 * Runs the level-cleared panel. init saves progress and hammers if the furthest level was just
 * cleared, reports a mission, and fills the reward labels. It then wires buttons by guide stage: a
 * guide points at one button, and otherwise both work and Share shows unless shareContent is "0".
 * Both buttons load MainScene; onChoujiang first sets uiType to Lottery.
 */
using UnityEngine;

public class XYUISuccess : MonoBehaviour {

	/// <summary>
	/// The five counts are only displayed here; chuizi may be raised first to include the hammers
	/// paid for a first clear.
	/// </summary>
	public void init(int xiandan,int yuanbao,int chuizi,int pantao,int key)
	{
		XYParameterControler.uiType=UITypes.None;
		XYSpineAnimationControler.getInstance().showSuccessAnimation();
		if(XYParameterControler.isFB)
		{
			// Maps the stored FB level to a value comparable with max FB progress: for example,
			// level 215 with fbLevel 2 gives 215%200 - 10 = 5, which matches a max of 5.
			if(LocalData.getInstance().getCurrentFBLevel()%200-(XYParameterControler.fbLevel-1)*10
				==LocalData.getInstance().getCurrentMaxFBLevel())
			{
				LocalData.getInstance().addCurrentMaxFBLevel();
				LocalData.getInstance().addChuiziNum(1);
				
				// Keeps the shown hammer count in step with the stored one.
				chuizi++;
			}
			Tools.fulfilMission(MissionType.HardLevel,1);
		}
		else
		{
			// Only a clear of the furthest level advances it and pays 2 hammers; replays of
			// earlier levels skip this.
			if(LocalData.getInstance().getCurrentMaxLevel()==LocalData.getInstance().getCurrentLevel(false))
			{
				LocalData.getInstance().addCurrentMaxLevel();
				LocalData.getInstance().addChuiziNum(2);
				
				chuizi+=2;
			}
			Tools.fulfilMission(MissionType.EaseLevel,1);
		}
		Transform tmpTransform=transform;
		tmpTransform.gameObject.SetActive(true);
		Transform tmpJiangli=tmpTransform.FindChild("jiangli").FindChild("jiangli");
		tmpJiangli.FindChild("pantao").GetComponent<UILabel>().text=pantao.ToString();
		tmpJiangli.FindChild("xiandan").GetComponent<UILabel>().text=xiandan.ToString();
		tmpJiangli.FindChild("yuanbao").GetComponent<UILabel>().text=yuanbao.ToString();
		tmpJiangli.FindChild("chuizi").GetComponent<UILabel>().text=chuizi.ToString();
		tmpJiangli.FindChild("key").GetComponent<UILabel>().text=key.ToString();
		// Guide stage 2 on level 1 and stage 5 on level 5 point at the lottery button, and only
		// that button gets a handler here.
		if((LocalData.getInstance().getCurrentGuideStage()==2&&LocalData.getInstance().getCurrentLevel(false)==1)
			||(LocalData.getInstance().getCurrentGuideStage()==5&&LocalData.getInstance().getCurrentLevel(false)==5))
		{
			transform.root.FindChild("GuidePanel").FindChild("GuideCover").GetComponent<UI2DSprite>()
				.sprite2D=ResControler.getInstance().getSprite("guider/guide_choujiangButton","guide_choujiangButton");
			UIEventListener.Get(transform.FindChild("XYButtonChoujiang").gameObject).onClick=onChoujiang;
			GameObject guideclone2;
			GameObject temp=Resources.Load("Prefab/XYUI_Guider2",typeof(GameObject)) as GameObject;
			guideclone2= Instantiate(temp) as GameObject;
			// Parenting first means the 40-unit drop below the button is in GuidePanel's local
			// space.
			guideclone2.transform.parent=transform.root.FindChild("GuidePanel");
			guideclone2.transform.localScale=Vector3.one;
			guideclone2.transform.position=transform.FindChild("XYButtonChoujiang").position;
			guideclone2.transform.localPosition+=new Vector3(0,-40,0);
			guideclone2.GetComponent<UI2DSprite> ().depth=1000;
			XYAnimationControler.getInstance().guidePointAnimation(guideclone2);
		}
		else if(LocalData.getInstance().getCurrentGuideStage()==7&&LocalData.getInstance().getCurrentLevel(false)==6)
		{
			transform.root.FindChild("GuidePanel").FindChild("GuideCover").GetComponent<UI2DSprite>()
				.sprite2D=ResControler.getInstance().getSprite("guider/guide_close","guide_close");
			UIEventListener.Get(transform.FindChild("XYButtonBack").gameObject).onClick=onBack;
			GameObject guideclone2;
			GameObject temp=Resources.Load("Prefab/XYUI_Guider2",typeof(GameObject)) as GameObject;
			guideclone2= Instantiate(temp) as GameObject;
			guideclone2.transform.parent=transform.root.FindChild("GuidePanel");
			guideclone2.transform.localScale=Vector3.one;
			guideclone2.transform.position=transform.FindChild("XYButtonBack").position;
			guideclone2.transform.localPosition+=new Vector3(0,-40,0);
			guideclone2.GetComponent<UI2DSprite> ().depth=1000;
			XYAnimationControler.getInstance().guidePointAnimation(guideclone2);
		}
		else
		{
			UIEventListener.Get(transform.FindChild("XYButtonBack").gameObject).onClick=onBack;
			UIEventListener.Get(transform.FindChild("XYButtonChoujiang").gameObject).onClick=onChoujiang;
			bool isShowShare=false;
			if(XYParameterControler.isFB)
			{
				FbLevel fbLevelObj=DataSource.mapFbLevel[LocalData.getInstance().getCurrentFBLevel()];
				// Any text but "0", even empty text, shows Share; onShare passes that same text
				// on.
				isShowShare=fbLevelObj.shareContent=="0"?false:true;
			}
			else
			{
				DataLevel dataLevel=DataSource.levelMap[LocalData.getInstance().getCurrentLevel(false)];
				isShowShare=dataLevel.shareContent=="0"?false:true;
			}
			if(isShowShare)
			{
				transform.FindChild("XYButtonShare").gameObject.SetActive(true);
				UIEventListener.Get(transform.FindChild("XYButtonShare").gameObject).onClick=onShare;
				if(LocalData.getInstance().isFirstShare())
				{
					transform.FindChild("XYButtonShare").FindChild("Tips").gameObject.SetActive(true);
				}
				else
				{
					transform.FindChild("XYButtonShare").FindChild("Tips").gameObject.SetActive(false);
				}
			}
			else
			{
				transform.FindChild("XYButtonShare").gameObject.SetActive(false);
			}
		}
	}

	public void onShare(GameObject obj)
	{
		// Reads the same table entry init used, so the menu text is the value that enabled the
		// button.
		string shareTips=string.Empty;
		if(XYParameterControler.isFB)
		{
			FbLevel fbLevelObj=DataSource.mapFbLevel[LocalData.getInstance().getCurrentFBLevel()];
			shareTips+=fbLevelObj.shareContent;
		}
		else
		{
			DataLevel dataLevel=DataSource.levelMap[LocalData.getInstance().getCurrentLevel(false)];
			shareTips+=dataLevel.shareContent;
		}
		XYShareControler.getInstance().showShareMenu(shareTips);
	}
	
	public void onBack(GameObject obj)
	{
		XYSoundEffectControler.getInstance().playSound("menuclose",0);
		Application.LoadLevel("MainScene");
	}
	
	public void onChoujiang(GameObject obj)
	{
		XYParameterControler.uiType=UITypes.Lottery;
		Application.LoadLevel("MainScene");
	}
	private void Start () {
	
	}
}
