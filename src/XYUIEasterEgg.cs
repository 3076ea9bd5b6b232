/*
 * Drives one breakable reward egg in the UI: onBreak breaks it, onResult or onResultSkill reveal a
 * reward, and ResetEgg restores it. Each step runs as a coroutine that toggles two sibling
 * particle objects. It also fills sibling Num, Inner and skillTips widgets, found by name under
 * the egg's parent and grandparent. isBreaked is the only guard against breaking twice.
 */
using UnityEngine;
using System.Collections;

public class XYUIEasterEgg : MonoBehaviour {
    
	public bool isBreaked = false;

	public string spriteName;
	
	private const string particleSys1 ="choujiang_1";
	private const string particleSys2 ="choujiang_2";

	void Start () {
		// Builds the sprite name from the object's name after its first three characters; an
		// object named egg2 gives egg02.
		spriteName = "egg0"+transform.name.Substring(3);
	}

	public void ResetEgg(){
		isBreaked = false;
		StartCoroutine(showNewEgg());
	}
	
	/// <summary>
	/// 如果碎了，给玩家礼物
	/// </summary>
	public bool onBreak(){
		// Only the first call after a reset returns true and starts the break effect.
		if(isBreaked){
			return false;
		}
		isBreaked = true;
		StartCoroutine(playParticleAnimation());
		return true;
	}
	
	
	public void onResult(int id,int num ,string pic){
		// A non-positive num only logs. Otherwise the reward appears after 1.1 s (0.8 + 0.3); if
		// started with the break, that is after the egg sprite was hidden at 0.8 s.
		if(num >0){
			StartCoroutine(playInnerAnimation(id,num,pic));
		}else{
			Debug.LogError("获取的物品为空,id："+id);
		}
	}

	public void onResultSkill(int id){
		XYAnimationControler.getInstance().showCoverAnimation(transform.parent.parent.FindChild("skill_appear").gameObject);
		StartCoroutine(playInnerAnimationSkill(id));
	}

	public void playTipsAnimation(){
		transform.GetComponent<Animation>().Play("Tips");
		transform.GetComponent<Animation>().wrapMode = WrapMode.Once;
	}
	
    /// <summary>
    /// Shows the second particle, and after 0.4 s clears the reward label and icon and restores the
    /// egg sprite from UI/ plus spriteName. The particle is hidden 0.2 s later.
    /// </summary>
    public IEnumerator showNewEgg(){
		//粒子特效暗淡一下的同时，缩小egg的UIIcon，运动停止
		Transform particle2 = transform.parent.FindChild(particleSys2);
		particle2.gameObject.SetActive(true);
		yield return new WaitForSeconds(0.4f);
		
		transform.parent.FindChild("Num").GetComponent<UILabel>().text = string.Empty;
		transform.parent.FindChild("Inner").GetComponent<UI2DSprite>().sprite2D = null;
		GetComponent<UI2DSprite>().sprite2D = ResControler.getInstance().getSprite("UI/"+spriteName,spriteName);
		yield return new WaitForSeconds(0.2f);
		
		particle2.gameObject.SetActive(false);
	}

	/// <summary>
	/// Shows the first particle for 0.8 s, then the second one as the egg sprite is cleared; both
	/// are hidden 0.5 s later.
	/// </summary>
	public IEnumerator playParticleAnimation(){
		Transform particle1 = transform.parent.FindChild(particleSys1);
		Transform particle2 = transform.parent.FindChild(particleSys2);
		particle1.gameObject.SetActive(true);
		yield return new WaitForSeconds(0.8f);
		particle2.gameObject.SetActive(true);
		GetComponent<UI2DSprite>().sprite2D = null;
		yield return new WaitForSeconds(0.5f);
		particle1.gameObject.SetActive(false);
		particle2.gameObject.SetActive(false);
	}
	
	public IEnumerator playInnerAnimationSkill(int id){
		yield return new WaitForSeconds(1f);
		XYSoundEffectControler.getInstance().playSound("getskill");
		XYAnimationControler.getInstance().hideCoverAnimation(transform.parent.parent.FindChild("skill_appear").gameObject);
		DataElement data = DataSource.elementMap[id];
		string atlas =data.atlas;
		string sprite = data.icon;
		int skillStyle =data.skillstyle;
		int distValue =data.skillDistValue;
		Transform skillTips =transform.parent.parent.FindChild("skillTips");
		skillTips.FindChild("hero").GetComponent<UI2DSprite>().sprite2D = ResControler.getInstance().getSprite("UI/"+data.heroPic,data.heroPic);
		skillTips.gameObject.SetActive(true);
		Transform inner = skillTips.FindChild("skill");
		inner.GetComponent<UI2DSprite>().sprite2D = ResControler.getInstance().getSprite(atlas,sprite+"l");
		inner.gameObject.SetActive(true);
		// Single-style skills get a child sprite named cover, one depth above the icon, showing
		// the sprite for the distance value. close removes it so repeated tips do not stack
		// covers.
		if(skillStyle == (int)SkillStyle.Single){
			GameObject cover = new GameObject();
			cover.AddComponent(typeof(UI2DSprite).ToString());
			cover.transform.parent = inner;
			cover.transform.localPosition = new Vector3(-5.62f,-11.24f,0);
			cover.transform.localScale = Vector3.one*0.85f;
			cover.layer = inner.gameObject.layer;
			cover.name = "cover";
			cover.GetComponent<UI2DSprite>().depth = inner.GetComponent<UI2DSprite>().depth+1;
			
			cover.GetComponent<UI2DSprite>().sprite2D = ResControler.getInstance().getSprite(atlas,distValue+"");
		}
		skillTips.FindChild("Tips").GetComponent<UILabel>().text = data.ballTips;
		UIEventListener.Get(skillTips.FindChild("close").gameObject).onClick=close;
	}
	/// <summary>
	/// Receives the close button, whose parent is the tips panel, so the cover is removed there
	/// before the panel is hidden.
	/// </summary>
	public void close(GameObject obj){
		if(obj.transform.parent.FindChild("skill").FindChild("cover")!=null){
			Destroy(obj.transform.parent.FindChild("skill").FindChild("cover").gameObject);
		}
		obj.transform.parent.gameObject.SetActive(false);
	}

	public IEnumerator playInnerAnimation(int id,int num ,string pic){
		yield return new WaitForSeconds(.8f);
		XYSoundEffectControler.getInstance().playSound("appear");
		yield return new WaitForSeconds(.3f);
		string icon = pic;
		Transform inner = transform.parent.FindChild("Inner");
		transform.parent.FindChild("Num").GetComponent<UILabel>().text = num+"";
		inner.GetComponent<UI2DSprite>().sprite2D = ResControler.getInstance().getSprite("UI/"+icon,icon);
		inner.gameObject.SetActive(true);
		XYAnimationControler.getInstance().scale_upTweenAnimation(inner.gameObject,false,false);
	}
}
