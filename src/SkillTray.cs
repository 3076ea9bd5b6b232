/*
 * Pairs a skill-tray object and its same-named child with a hero and that hero's skill data from
 * DataSource.elementMap. An empty tray skips all lookups and never reports ready to throw.
 */
using UnityEngine;

public class SkillTray  {
	public bool isEmpty;
	public GameObject skillTray;
	public GameObject skillTrayReal;
	public DataHero heroData;
	public DataElement skillData;
	public bool isReadyToThrowSkill{
		get{
			if(this.isEmpty){
				return false;
			}
			return readyToChange;
		}
		set {
			readyToChange = value;
		}
	}
	private bool readyToChange;
	public SkillTray (GameObject _skillTray,DataHero _data,bool _isEmpty=false)
	{
		if(!_isEmpty){
			this.skillTray = _skillTray;
			this.skillTrayReal = skillTray.transform.FindChild(skillTray.name).gameObject;
			this.heroData = _data;
			this.skillData = DataSource.elementMap[heroData.skillId];
		}
		this.isEmpty = _isEmpty;
	}
	
	public void  skillUndoCold(int layer,bool isAdd,float offeredExp)
	{
	
	}
}
