/*
 * Drives a loading screen: showTip spins Loading forever, and waitLoadLevel loads a scene
 * asynchronously. init(true) shows a random tip for the current level from DataSource.mapTips and
 * loads PlayScene. init(false), also run by waitInit after 1.5 s, shows a random general tip,
 * hides BG2 and loads MainScene.
 */
using UnityEngine;
using System.Collections;

public class XYUITipsControler : MonoBehaviour {
	
	private AsyncOperation asyncOpe;
	private string[] generalTips=new string[]{
		"抽奖：可迅速获得技能球、大量升级材料、各种极品道具！",
		"技能球升级后可增加元素球的伤害，扩大技能球的作用范围！",
		"技能球升级到10级后主角的外形及攻击特效会变得更加绚丽！",
		"黄金玲珑塔：将玩家指定的同颜色元素球全部炸毁！",
		"幌金绳：束缚住怪物，使其在下6个回合内无法释放技能！",
		"阴阳二气瓶：将指定的元素球或技能球随机变成一种同颜色的技能球！",
		"芭蕉扇：将当前棋盘上已有的障碍（蜘蛛、蜘蛛网、西瓜皮、骷髅）全部消除！",
		"紫金红葫芦：引爆一个指定的元素球或技能球！",
		"关卡内溢出的伤害会对下面的怪物造成伤害！"
		};
	public void waitInit()
	{
		StartCoroutine(wait());
	}
	
	public IEnumerator wait()
	{
		yield return new WaitForSeconds(1.5f);
		init(false);
	}
	
	public void init(bool isPlayField)
	{
		if(isPlayField)
		{
			showTip(isPlayField);
			transform.gameObject.SetActive(true);
			int currentlevel=LocalData.getInstance().getCurrentLevel(XYParameterControler.isFB);
			if(DataSource.mapTips.ContainsKey(currentlevel))
			{
				System.Collections.Generic.List<DataTips> mTipslist=DataSource.mapTips[currentlevel];
				// The index is getRandom(Count) minus one and must fall in 0..Count-1.
				int tipIndex=Tools.getRandom(mTipslist.Count)-1;
				string tipsContents=mTipslist[tipIndex].tipsContents;
				transform.FindChild("tips").GetComponent<UILabel>().text=tipsContents;
			}
			else
			{
				// A level without tips only logs an error; the label keeps its old text and
				// PlayScene still loads.
				Debug.LogError("Level:"+currentlevel+"not contains tips");
			}
			
			StartCoroutine(waitLoadLevel("PlayScene"));
		}
		else
		{
			transform.FindChild("BG2").gameObject.SetActive(false);
			StartCoroutine(waitLoadLevel("MainScene"));
		}
	}

	public void showTip(bool isPlayField=false)
	{
		System.Collections.Hashtable ht=new System.Collections.Hashtable();
		ht.Add("time",0.5f);
		// iTween multiplies RotateBy amounts by 360, so z -1 gives one full turn every 0.5 s,
		// looping linearly.
		ht.Add("looptype",iTween.LoopType.loop);
		ht.Add("z",-1);
		ht.Add("easetype",iTween.EaseType.linear);
		ht.Add("islocal",true);
		iTween.RotateBy(transform.FindChild("Loading").gameObject,ht);
		if(!isPlayField)
		{
			transform.FindChild("tips").GetComponent<UILabel>().text=
				generalTips[Tools.getRandom(generalTips.Length-1)];
		}
	}
	IEnumerator waitLoadLevel(string levelName)
	{
		asyncOpe=Application.LoadLevelAsync(levelName);
		yield return asyncOpe;
	}
}
