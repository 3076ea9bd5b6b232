/*
 * Drives one hero card and the shared LevelUpPanel it opens. initWithData resolves the hero's
 * current skill and element rows, draws the card, and reports whether an upgrade is affordable.
 * Clicking the card fills the panel, found four parents up, with art stages, milestone previews,
 * costs and level tips. onClickButtonUp spends pantao and xiandan to raise the level by one, and
 * oneKeyUp raises it to 20 after a payment. Both refresh by calling initWithData and then
 * onClick_SkillUp again. The click handlers read dh, de_skill and de_element, so initWithData must
 * run first.
 */
using UnityEngine;
using System;

public class XYUILevelUpHero : MonoBehaviour {

		/// <summary>
		/// Skill row for the current level, keyed by the hero's skillId plus a level offset.
		/// </summary>
		DataElement de_skill;
		/// <summary>
		/// Element row at the same offset, shown in the panel's HurtTips.
		/// </summary>
		DataElement de_element;
		DataHero dh;
		/* leveup control

		 * initialize
		 * 
		 * */
		public bool initWithData (DataHero dh,bool isGuider=false){
				// Rows sit at consecutive ids per level. A stored level of 3 gives offset 2, so
				// the skill row is elementMap[skillId + 2].
				this.dh = dh;
				int levelTemp = LocalData.getInstance ().getLevelWithID (dh.skillId) - 1;

				// An offset of 20 or more returns false right away and leaves the card as it was.
				if (levelTemp >= 20) {
						return false;
				}
				// A stored level of 0 means the hero is not owned: the card shows only the art and
				// the NotGet marker, and returns false.
				if (levelTemp < 0) {
						de_skill = DataSource.elementMap [dh.skillId];
						transform.FindChild ("Hero").GetComponent<UI2DSprite> ().sprite2D = ResControler.getInstance ().getSprite ("UI/" + de_skill.heroPic, de_skill.heroPic);
						transform.FindChild ("NotGet").gameObject.SetActive (true);
						transform.FindChild ("Skill_bg").gameObject.SetActive (false);

						return false;
				}
				de_skill = DataSource.elementMap [dh.skillId + levelTemp];
				// Restores a full opaque white tint on the hero art.
				transform.FindChild ("Hero").GetComponent<UI2DSprite> ().color = new Color (1, 1, 1, 1);
				transform.FindChild ("Skill_bg").gameObject.SetActive (true);
				// The Up marker appears only when both stock counts cover this level's costs. The
				// check just below hides it again at level 20.
				if (de_skill.pantaoNum <= LocalData.getInstance ().getPantaoNum () && de_skill.xiandanNum <= LocalData.getInstance ().getXiandanNum ())
						transform.FindChild ("Skill_bg").FindChild ("Up").gameObject.SetActive (true);
				else
						transform.FindChild ("Skill_bg").FindChild ("Up").gameObject.SetActive (false);
				if (de_skill.level == 20)
						transform.FindChild ("Skill_bg").FindChild ("Up").gameObject.SetActive (false);
				transform.FindChild ("NotGet").gameObject.SetActive (false);
				de_element = DataSource.elementMap [dh.elementid + levelTemp];
				//load
				Transform root = transform;
				root.FindChild ("Hero").GetComponent<UI2DSprite> ().sprite2D = ResControler.getInstance ().getSprite ("UI/" + de_skill.heroPic, de_skill.heroPic);
				Transform skill = root.FindChild ("Skill_bg");
				skill.FindChild ("Label").GetComponent<UILabel> ().text = "等级："+ de_skill.level.ToString();
				skill.FindChild ("Skill").GetComponent<UI2DSprite> ().sprite2D = ResControler.getInstance ().getSprite (de_skill.atlas, de_skill.icon);
				// Only with isGuider set and this exact skillId does a pointer go 20 units below
				// the skill icon. Tapping the pointer runs onClickGuider, and the icon's own click
				// handler is left unbound on this path.
				if (isGuider && dh.skillId == 10142) {
						GameObject go = Tools.getGuiderObject (skill.parent);
						go.transform.localPosition = skill.localPosition + new Vector3 (0, -20, 0);
						XYAnimationControler.getInstance ().guidePointAnimation (go);
						UIEventListener.Get (go).onClick = onClickGuider;
				} else
						UIEventListener.Get (skill.FindChild ("Skill").gameObject).onClick = onClick_SkillUp;
				// Style 2 skills get a cover sprite named after skillDistValue. Other styles clear
				// it so a reused card shows no stale cover.
				if (de_skill.skillstyle == 2) {
						skill.FindChild ("Skill").FindChild ("Cover").GetComponent<UI2DSprite> ().sprite2D = ResControler.getInstance ().getSprite (de_skill.atlas, de_skill.skillDistValue.ToString ());
				} else {
						skill.FindChild ("Skill").FindChild ("Cover").GetComponent<UI2DSprite> ().sprite2D = null;
				}

				// Same affordability test as the Up marker, plus level below 20, so true means an
				// upgrade can be bought now.
				if (de_skill.pantaoNum <= LocalData.getInstance ().getPantaoNum () && de_skill.xiandanNum <= LocalData.getInstance ().getXiandanNum () && de_skill.level < 20) {
						return true;
				}
				return false;
		}
		/// <summary>
		/// Removes the tapped pointer and opens the panel through the guided variant.
		/// </summary>
		public void onClickGuider (GameObject go)
		{
				XYSoundEffectControler.getInstance ().playSound ("button");
				Destroy (go);
				onClickGuider_skillUp ();
		}
		/// <summary>
		/// go is not read, so the upgrade paths call this with null just to redraw the panel.
		/// </summary>
		public void onClick_SkillUp (GameObject go)
		{
				XYSoundEffectControler.getInstance ().playSound ("button");
				Transform up = transform.parent.parent.parent.parent.FindChild ("LevelUpPanel");
				// At level 20 both upgrade buttons are hidden. Otherwise they are shown and the
				// one-key tip text comes from the OneKeyUp charging entry.
				if (de_skill.level == 20) {
						up.FindChild ("ButtonUp").gameObject.SetActive (false);
						up.FindChild ("ButtonUpOnce").gameObject.SetActive (false);
				} else {
						up.FindChild ("ButtonUp").gameObject.SetActive (true);
						up.FindChild ("ButtonUpOnce").gameObject.SetActive (true);
						UILabel tipsLabel = up.FindChild ("ButtonUpOnce").FindChild ("tips").GetComponent<UILabel>();
						tipsLabel.text = DataSource.mapCharging[(int)PayImmediateType.OneKeyUp].contents;
						Tools.setTipsColor(tipsLabel);
				}
				up.gameObject.SetActive (true);
				// Strips a trailing 2 or 3 to get the base art name, then rebuilds the three
				// stages. For example, "hero2" becomes "hero", "hero2" and "hero3".
				string heroPicTemp = de_skill.heroPic.EndsWith ("2") || de_skill.heroPic.EndsWith ("3") ? de_skill.heroPic.Substring (0, de_skill.heroPic.Length - 1) : de_skill.heroPic;
				string heroPic2 = heroPicTemp + "2";
				string heroPic3 = heroPicTemp + "3";
				// Offsets 4 and 14 are the level 5 and level 15 rows, because a row's level is its
				// offset plus one. These fill the skill5 and skill15 previews.
				DataElement de_l = DataSource.elementMap [dh.skillId + 4];
				DataElement de_bl = DataSource.elementMap [dh.skillId + 14];
				Transform left = up.FindChild ("ShowTips");
				Transform right = up.FindChild ("HurtTips");
				left.FindChild ("hero1").GetComponent<UI2DSprite> ().sprite2D = ResControler.getInstance ().getSprite ("UI/" + heroPicTemp, heroPicTemp);
				left.FindChild ("hero10").GetComponent<UI2DSprite> ().sprite2D = ResControler.getInstance ().getSprite ("UI/" + heroPic2, heroPic2);
				left.FindChild ("hero20").GetComponent<UI2DSprite> ().sprite2D = ResControler.getInstance ().getSprite ("UI/" + heroPic3, heroPic3);
				left.FindChild ("skill5").GetComponent<UI2DSprite> ().sprite2D = ResControler.getInstance ().getSprite (de_l.atlas, de_l.icon);
				left.FindChild ("skill15").GetComponent<UI2DSprite> ().sprite2D = ResControler.getInstance ().getSprite (de_bl.atlas, de_bl.icon);
				// The cover for both previews follows de_l's style alone.
				if (de_l.skillstyle == 2) {
						left.FindChild ("skill5").FindChild ("cover").GetComponent<UI2DSprite> ().sprite2D = ResControler.getInstance ().getSprite (de_l.atlas, de_l.skillDistValue.ToString ());
						left.FindChild ("skill15").FindChild ("cover").GetComponent<UI2DSprite> ().sprite2D = ResControler.getInstance ().getSprite (de_bl.atlas, de_bl.skillDistValue.ToString ());
				} else {
						left.FindChild ("skill5").FindChild ("cover").GetComponent<UI2DSprite> ().sprite2D = null;
						left.FindChild ("skill15").FindChild ("cover").GetComponent<UI2DSprite> ().sprite2D = null;
				}

				right.FindChild ("Element").GetComponent<UI2DSprite> ().sprite2D = ResControler.getInstance ().getSprite (de_element.atlas, de_element.icon);
				right.FindChild ("Hurt").GetComponent<Animation> ().Play ();
				right.FindChild ("Level").GetComponent<Animation> ().Play ();
				right.FindChild ("Hurt").GetComponent<UILabel> ().text = de_element.attack.ToString ();
				right.FindChild ("Level").GetComponent<UILabel> ().text = de_element.level.ToString ();
				right.FindChild ("Skill").GetComponent<UI2DSprite> ().sprite2D = ResControler.getInstance ().getSprite (de_skill.atlas, de_skill.icon);
				if (de_skill.skillstyle == 2) {
						right.FindChild ("Skill").FindChild ("cover").GetComponent<UI2DSprite> ().sprite2D = ResControler.getInstance ().getSprite (de_skill.atlas, de_skill.skillDistValue.ToString ());
				} else {
						right.FindChild ("Skill").FindChild ("cover").GetComponent<UI2DSprite> ().sprite2D = null;
				}


				// Fill fraction of the 20-level cap; for example, level 7 gives 0.35.
				up.FindChild ("Bar").GetComponent<UISlider> ().value = de_skill.level / 20f;
				// Each material is shown as cost over owned.
				up.FindChild ("consume").FindChild ("pantao").FindChild ("Label").GetComponent<UILabel> ().text = de_skill.pantaoNum.ToString () + "/" + LocalData.getInstance ().getPantaoNum ().ToString ();
				up.FindChild ("consume").FindChild ("xiandan").FindChild ("Label").GetComponent<UILabel> ().text = de_skill.xiandanNum.ToString () + "/" + LocalData.getInstance ().getXiandanNum ().ToString ();

				Transform tips = up.FindChild ("Tips");
				initLevelInfo (tips.FindChild ("LevelCur"), false);
				initLevelInfo (tips.FindChild ("LevelNext"), true);
				// Assigning onClick replaces any earlier handler, so opening the panel again does
				// not stack callbacks.
				UIEventListener.Get (up.FindChild ("ButtonUp").gameObject).onClick = onClickButtonUp;
				UIEventListener.Get (up.FindChild ("ButtonUpOnce").gameObject).onClick = oneKeyUp;
				UIEventListener.Get (up.FindChild ("close").gameObject).onClick = onClose;


		}
		/// <summary>
		/// Opens the panel like onClick_SkillUp but without toggling the buttons or binding
		/// one-key. It places a pointer over ButtonUp inside GuidePanel.
		/// </summary>
		void onClickGuider_skillUp ()
		{
				XYSoundEffectControler.getInstance ().playSound ("button");
				Transform up = transform.parent.parent.parent.parent.FindChild ("LevelUpPanel");

				up.gameObject.SetActive (true);

				string heroPicTemp = de_skill.heroPic.EndsWith ("2") || de_skill.heroPic.EndsWith ("3") ? de_skill.heroPic.Substring (0, de_skill.heroPic.Length - 1) : de_skill.heroPic;
				string heroPic2 = heroPicTemp + "2";
				string heroPic3 = heroPicTemp + "3";
				DataElement de_l = DataSource.elementMap [dh.skillId + 4];
				DataElement de_bl = DataSource.elementMap [dh.skillId + 14];
				Transform left = up.FindChild ("ShowTips");
				Transform right = up.FindChild ("HurtTips");
				left.FindChild ("hero1").GetComponent<UI2DSprite> ().sprite2D = ResControler.getInstance ().getSprite ("UI/" + heroPicTemp, heroPicTemp);
				left.FindChild ("hero10").GetComponent<UI2DSprite> ().sprite2D = ResControler.getInstance ().getSprite ("UI/" + heroPic2, heroPic2);
				left.FindChild ("hero20").GetComponent<UI2DSprite> ().sprite2D = ResControler.getInstance ().getSprite ("UI/" + heroPic3, heroPic3);
				left.FindChild ("skill5").GetComponent<UI2DSprite> ().sprite2D = ResControler.getInstance ().getSprite (de_l.atlas, de_l.icon);
				left.FindChild ("skill15").GetComponent<UI2DSprite> ().sprite2D = ResControler.getInstance ().getSprite (de_bl.atlas, de_bl.icon);
				if (de_l.skillstyle == 2) {
						left.FindChild ("skill5").FindChild ("cover").GetComponent<UI2DSprite> ().sprite2D = ResControler.getInstance ().getSprite (de_l.atlas, de_l.skillDistValue.ToString ());
						left.FindChild ("skill15").FindChild ("cover").GetComponent<UI2DSprite> ().sprite2D = ResControler.getInstance ().getSprite (de_bl.atlas, de_bl.skillDistValue.ToString ());
				} else {
						left.FindChild ("skill5").FindChild ("cover").GetComponent<UI2DSprite> ().sprite2D = null;
						left.FindChild ("skill15").FindChild ("cover").GetComponent<UI2DSprite> ().sprite2D = null;
				}

				right.FindChild ("Element").GetComponent<UI2DSprite> ().sprite2D = ResControler.getInstance ().getSprite (de_element.atlas, de_element.icon);
				right.FindChild ("Hurt").GetComponent<Animation> ().Play ();
				right.FindChild ("Level").GetComponent<Animation> ().Play ();
				right.FindChild ("Hurt").GetComponent<UILabel> ().text = de_element.attack.ToString ();
				right.FindChild ("Level").GetComponent<UILabel> ().text = de_element.level.ToString ();
				right.FindChild ("Skill").GetComponent<UI2DSprite> ().sprite2D = ResControler.getInstance ().getSprite (de_skill.atlas, de_skill.icon);
				if (de_skill.skillstyle == 2) {
						right.FindChild ("Skill").FindChild ("cover").GetComponent<UI2DSprite> ().sprite2D = ResControler.getInstance ().getSprite (de_skill.atlas, de_skill.skillDistValue.ToString ());
				} else {
						right.FindChild ("Skill").FindChild ("cover").GetComponent<UI2DSprite> ().sprite2D = null;
				}


				up.FindChild ("Bar").GetComponent<UISlider> ().value = de_skill.level / 20f;
				up.FindChild ("consume").FindChild ("pantao").FindChild ("Label").GetComponent<UILabel> ().text = de_skill.pantaoNum.ToString () + "/" + LocalData.getInstance ().getPantaoNum ().ToString ();
				up.FindChild ("consume").FindChild ("xiandan").FindChild ("Label").GetComponent<UILabel> ().text = de_skill.xiandanNum.ToString () + "/" + LocalData.getInstance ().getXiandanNum ().ToString ();

				Transform tips = up.FindChild ("Tips");
				initLevelInfo (tips.FindChild ("LevelCur"), false);
				initLevelInfo (tips.FindChild ("LevelNext"), true);
				Transform button_up = up.FindChild ("ButtonUp");
				//设置新手引导
				transform.root.FindChild ("GuidePanel").FindChild ("GuideCover").GetComponent<UI2DSprite> ().sprite2D = ResControler.getInstance ().getSprite ("guider/guide_up_upButton", "guide_up_upButton");
				// The pointer is named "guider" so onClickButtonUp can find and destroy it. Its
				// BoxCollider is removed so the pointer does not catch taps meant for the button.
				GameObject go = Tools.getGuiderObject (transform.root.FindChild ("GuidePanel"));
				// Moves the pointer to the button's world position, then 45 units lower in local
				// space.
				go.transform.position = button_up.position;
				go.transform.localPosition += new Vector3 (0, -45, 0);
				go.transform.name = "guider";
				DestroyObject (go.GetComponent (typeof(BoxCollider)));
				XYAnimationControler.getInstance ().guidePointAnimation (go);
				//udpate Guider
				UIEventListener.Get (button_up.gameObject).onClick = onClickButtonUp;
				UIEventListener.Get (up.FindChild ("close").gameObject).onClick = onClose;
		}
		/// <summary>
		/// Clears the guide cover and hides the close button's parent, which is the panel.
		/// </summary>
		void onClose (GameObject obj)
		{
				XYSoundEffectControler.getInstance ().playSound ("menuclose");
				transform.root.FindChild ("GuidePanel").FindChild ("GuideCover").GetComponent<UI2DSprite> ().sprite2D = null;
				obj.transform.parent.gameObject.SetActive (false);
		}
		/// <summary>
		/// The level is raised only in oneKeyUpCallback, after the payment reports back.
		/// </summary>
		public void oneKeyUp (GameObject obj)
		{
				XYPayControler.payRMB (PayImmediateType.OneKeyUp, oneKeyUpCallback);
		}

		/// <summary>
		/// A failed payment changes nothing. On success the hero goes straight to level 20 and the
		/// stage 3 animation plays. The card and panel are then redrawn in that order, because
		/// onClick_SkillUp reads the de_skill that initWithData sets.
		/// </summary>
		public void oneKeyUpCallback (string payCode, bool isSuccess)
		{
				if (isSuccess) {
						XYTalkingData.getInstance ().payRMBSuccess (payCode, false);
						LocalData.getInstance ().setHeroLevel (dh.id, 20);
						XYSoundEffectControler.getInstance ().playSound ("heroup");
						Transform body = transform.root.FindChild ("UpPanel");
						GameObject UpAnimationPanel = body.FindChild ("LevelUpPanel").FindChild ("UpAnimationPanel").gameObject; 

						GameObject.Find("SpineCamera").transform.FindChild("XYHero").GetComponent<XYSkillUPAniamtion>().init(UpAnimationPanel,Tools.getHeroName (de_skill.colorType),3);

						body.FindChild ("LevelUpPanel").FindChild ("shengji_yanhua").GetComponent<ParticleAndAnimation> ().PlayOnce ();
						initWithData (dh);
						onClick_SkillUp (null);
				}
		}

		/// <summary>
		/// go is null when called from code rather than a tap. The sound plays only for real taps.
		/// </summary>
		public void onClickButtonUp (GameObject go)
		{
				if (go != null) {
						XYSoundEffectControler.getInstance ().playSound ("button");
				}
				// If the guide pointer is present, a tap advances the guide stage, clears the
				// cover and destroys the pointer.
				if (go != null && transform.root.FindChild("GuidePanel").FindChild("guider") != null) {
						LocalData.getInstance().addCurrentGuideStage();
						transform.root.FindChild ("GuidePanel").FindChild ("GuideCover").GetComponent<UI2DSprite> ().sprite2D = null;
						Destroy (transform.root.FindChild ("GuidePanel").FindChild ("guider").gameObject);
				}
				if (dh == null)
						return;

				// levelTemp is the level before this upgrade and decides which art stage animation
				// plays.
				int levelTemp = LocalData.getInstance().getHeroLevel(dh.id);
				if (levelTemp >= 20)
						return;
				// pt and xd are the stock left after paying; a negative value is the shortfall.
				int pt = LocalData.getInstance ().getPantaoNum () - de_skill.pantaoNum;
				int xd = LocalData.getInstance ().getXiandanNum () - de_skill.xiandanNum;
				if (pt >= 0 && xd >= 0) {
						// The hero list is rebuilt before the materials are spent and the level is
						// raised.
						transform.root.FindChild ("UpPanel").GetComponent<XYUILevelUpControler> ().initHeros (false);

						// Reports the two item amounts as used.
						TDGAItem.OnUse ("蟠桃", de_skill.pantaoNum);
						TDGAItem.OnUse ("人参果", de_skill.xiandanNum);
						XYSoundEffectControler.getInstance ().playSound ("levelup");
						LocalData.getInstance ().addPantaoNum (-de_skill.pantaoNum);
						LocalData.getInstance ().addXiandanNum (-de_skill.xiandanNum);
						Tools.fulfilMission (MissionType.UpGrad, 1);
						LocalData.getInstance ().setHeroLevel (dh.id, LocalData.getInstance ().getHeroLevel (dh.id) + 1);

						Transform body = transform.root.FindChild ("UpPanel");
						
						// Going from 9 to 10 plays the stage 2 animation, and going from 19 to 20
						// plays stage 3. These match the hero10 and hero20 art stages.
						if (levelTemp == 9) {
								XYSoundEffectControler.getInstance ().playSound ("heroup");
								GameObject UpAnimationPanel = body.FindChild ("LevelUpPanel").FindChild ("UpAnimationPanel").gameObject;
								GameObject.Find("SpineCamera").transform.FindChild("XYHero").GetComponent<XYSkillUPAniamtion>().init(UpAnimationPanel,Tools.getHeroName (de_skill.colorType),2);
						} else if (levelTemp == 19) {
								XYSoundEffectControler.getInstance ().playSound ("heroup");
								
								GameObject UpAnimationPanel = body.FindChild ("LevelUpPanel").FindChild ("UpAnimationPanel").gameObject;
								GameObject.Find("SpineCamera").transform.FindChild("XYHero").GetComponent<XYSkillUPAniamtion>().init(UpAnimationPanel,Tools.getHeroName (de_skill.colorType),3);
						}
				
						body.FindChild ("LevelUpPanel").FindChild ("shengji_yanhua").GetComponent<ParticleAndAnimation> ().PlayOnce ();
						// Updates the main panel's material counters with the reduced stock.
						body.FindChild ("pantao").FindChild ("Label").GetComponent<UILabel> ().text = LocalData.getInstance ().getPantaoNum ().ToString ();
						body.FindChild ("xiandan").FindChild ("Label").GetComponent<UILabel> ().text = LocalData.getInstance ().getXiandanNum ().ToString ();

						initWithData (dh);
						onClick_SkillUp (null);

				} else {
						// Builds matching comma lists of missing item ids and amounts. For
						// example, pt -3 and xd -1 give ids "501,502" and nums "3,1". The inform
						// dialog receives onClickButtonUp as its callback.
						string ids = string.Empty;
						string nums = string.Empty;
						if (pt < 0 && xd < 0) {
								ids = "501,502";
								nums += Mathf.Abs (pt).ToString () + "," + Mathf.Abs (xd).ToString ();
						} else if (pt < 0 && xd >= 0) {
								ids = "501";
								nums += Mathf.Abs (pt).ToString ();
						} else if (xd < 0 && pt >= 0) {
								ids = "502";
								nums += Mathf.Abs (xd).ToString ();
						}
						ClickCallbackDelegate callback = onClickButtonUp;
						transform.root.FindChild ("UpPanel").FindChild ("LevelUpPanel").FindChild ("XYUI_Inform").GetComponent<XYUILevelUpInform> ().init (InformType.BuyMaterial, ids, nums, string.Empty, callback);
				}
		}
		//初始化技能信息
		public void initLevelInfo (Transform skillInfo, bool isNext){
				// tmp starts as the current row. For the next-level box it moves to the next
				// milestone row at level 5 or 15.
				DataElement tmp = de_skill;
				// From level 15 on there is no later milestone, so the next box is hidden and the
				// current box is centred. Below 15 the two boxes sit side by side at minus and
				// plus 150.
				if (de_skill.level >= 15)
				{
						if(isNext)
						{
								skillInfo.gameObject.SetActive(false);
								return;
						}
						skillInfo.transform.localPosition = Vector3.zero;
						
				}
				else
				{
						skillInfo.gameObject.SetActive(true);

						if(isNext){
								skillInfo.transform.localPosition = new Vector3(150, 0, 0);
						}
						else{
								skillInfo.transform.localPosition = new Vector3(-150, 0, 0);
						}
				}
				//处理升级之后 需要改变信息
				if (isNext)
				{
						// Offset to the milestone row. For example, level 3 gives temp 2, so
						// de_skill.id + 2 is the level 5 row.
						int temp = 0;
						 if (de_skill.level < 5)
						{
								temp = 5 - de_skill.level;
								skillInfo.FindChild ("Label").GetComponent<UILabel>().text = "升至第5级作用范围";
						}
						else if(de_skill.level < 15)
						{
								skillInfo.FindChild ("Label").GetComponent<UILabel>().text = "升至第15级作用范围";
								temp = 15 - de_skill.level;
						}
						tmp = DataSource.elementMap[de_skill.id + temp] ;
				}
				else
				{
					// The current box plays its animation exactly when a milestone level has just
					// been reached.
					if(de_skill.level == 5 ||  de_skill.level == 15)
					{
							skillInfo.FindChild("skill").GetComponent<Animation>().Play();
					}
				}
				skillInfo.FindChild ("skill").GetComponent<UI2DSprite> ().sprite2D = ResControler.getInstance().getSprite(tmp.atlas ,tmp.icon );
				if (tmp.skillstyle == 2) {
						skillInfo.FindChild ("skill").FindChild ("cover").GetComponent<UI2DSprite> ().sprite2D = ResControler.getInstance().getSprite(tmp.atlas ,tmp.skillDistValue.ToString()) ;
				} else {
						skillInfo.FindChild ("skill").FindChild ("cover").GetComponent<UI2DSprite> ().sprite2D = null;
				}
				// The tip art comes from the "skilltips" atlas, named by the row's tip_pic.
				skillInfo.FindChild ("skill").FindChild ("tip").GetComponent<UI2DSprite> ().sprite2D = ResControler.getInstance().getSprite("skilltips",tmp.tip_pic);
		}
		// Use this for initialization
		void Start ()
		{

		}
}
